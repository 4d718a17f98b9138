/*
 * Fills the general tooltip view: an optional header and one pooled text row per description.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipGeneral : TooltipControlBase
{
    public Text header;
    public GameObject descriptionEntries;
    private ResetPool<GameObject> descriptionTextPool;

    private void Awake()
    {
        descriptionTextPool = GuiUtils.CreateUIGameObjectResourcePool(AppMain.gApp.infos().Globals.ASSET_PATH_UI_TOOLTIP_DESCRIPTION_TEXT, descriptionEntries);
    }

    public override void setData(TooltipDataBase baseData)
    {
        TooltipGeneralData data = baseData as TooltipGeneralData;
        bool hasHeader = !string.IsNullOrEmpty(data.header);
        header.gameObject.SetActive(hasHeader);
        // The text is written only when the header is shown, so a hidden header keeps its old
        // text.
        if (hasHeader)
            header.text = data.header;
        descriptionEntries.gameObject.SetActive(data.descriptions.Count > 0);
        descriptionTextPool.Reset();
        // Each entry is cast to TooltipDescTextData, so this view expects text descriptions only.
        foreach (TooltipDescTextData data1 in data.descriptions) {
            TooltipDescriptionText component = descriptionTextPool.Acquire().GetComponent<TooltipDescriptionText>();
            component.setData(data1);
        }
        descriptionTextPool.PostReset();
    }
}
