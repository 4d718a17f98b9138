/*
 * A test screen that fills a panel with 48 normal buttons and shows the same long general tooltip
 * whenever one of them is hovered.
 */
using UnityEngine;

public class TooltiptestListener : BaseScreenListener
{
    public GameObject panel;

    public override void Init()
    {
        base.Init();

        for (int i = 0; i < 48; i++)
        {
            // Each button is given its loop index as the first GuiActionInfo value.
            IxretecUI.createButtonControl(IxretecUI.ButtonType.NORMAL, this, "test", new GuiActionInfo((int)i, 1, 1), panel, true);
        }
    }

    public override void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
        // A data1 of -1 suppresses the tooltip.
        if (actionInfo.data1 != -1) {

            TooltipControl.instance.BuildTooltip(rect, new TooltipGeneralData(
            "Test", "test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text test tooltip text"
            ));
        }
    }

}
