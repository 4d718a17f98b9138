/*
 * Builds a feedback popup with a screenshot toggle, report type and category dropdowns, and OK and
 * Cancel buttons. Awake claims a static flag and Build asserts it is set, so Build must run after
 * Awake. Each dropdown option carries its widget id and its enum value as ints in its action info.
 * Both buttons go through ClosePopup, which removes the popup and clears the flag.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Feedback popup; only one may be open at once, tracked by a static flag set in Awake and cleared
/// on close.
/// </summary>
public class PopupBugReport : PopupDefault, IIxretecEventHandler
{
    /// <summary>
    /// Parents for the spawned controls: the toggle goes under controlLayout and the dropdowns
    /// under typeLine and categoryLine; a null line makes createDropdownControl return null, so
    /// that dropdown is not created.
    /// </summary>
    public GameObject controlLayout;
    public GameObject typeLine;
    public GameObject categoryLine;
    public InputField inputField;

    /// <summary>
    /// Cast to int as the first value of each dropdown's action info; SCREENSHOT is 0, REPORT_TYPE
    /// 1 and REPORT_CATEGORY 2.
    /// </summary>
    private enum WidgetID
    {
        SCREENSHOT,
        REPORT_TYPE,
        REPORT_CATEGORY
    }

    /// <summary>
    /// Declaration order sets both the dropdown order and the int stored in each option; COMMENT is
    /// 0 and the default selection.
    /// </summary>
    private enum ReportType
    {
        COMMENT,
        BUG,
        REQUEST
    }

    /// <summary>
    /// Order fixes the list here too; GAMEPLAY, value 3, is the default, so the fourth entry is
    /// shown first.
    /// </summary>
    private enum ReportCategory
    {
        GRAPHICS,
        TEXT,
        UI,
        GAMEPLAY,
        MULTIPLAYER,
        MODDING
    }

    private ReportType reportType = ReportType.COMMENT;
    private ReportCategory reportCategory = ReportCategory.GAMEPLAY;

    /// <summary>
    /// Static, so one flag covers every instance; other code reads it through IsCurrentlyActive.
    /// </summary>
    private static bool isCurrentlyActive = false;
    public static bool IsCurrentlyActive
    {
        get { return isCurrentlyActive; }
    }

    public void Awake()
    {
        // Asserts that no other instance is open before claiming the flag.
        MAssert.IsFalse(isCurrentlyActive, string.Empty);
        isCurrentlyActive = true;
    }

    /// <summary>
    /// Call once per popup: a second call spawns another set of controls and adds two more buttons
    /// to the inherited list.
    /// </summary>
    public void Build()
    {
        MAssert.IsTrue(isCurrentlyActive, string.Empty);

        // The screenshot toggle starts unchecked and interactable, with no action info.
        IxretecUI.createToggleControl(this, HUDPanel.TEXT("TEXT_BUG_REPORT_SCREENSHOT"), null, false, true, controlLayout);

        // Each option carries the widget id and the enum value as ints, and the base control uses
        // -1 in that slot.
        List<DropdownOption> reportTypes = EnumerableUtilities.EnumValues<ReportType>().Select(x => new DropdownOption(ReportTypeString(x), new GuiActionInfo((int)WidgetID.REPORT_TYPE, (int)x, 0))).ToList();
        // The enum value is passed as the selected index, so option order must match enum order.
        IxretecUI.createDropdownControl(this, new GuiActionInfo((int)WidgetID.REPORT_TYPE, -1, 0), reportTypes, (int)reportType, typeLine, true);

        // Example: MULTIPLAYER becomes an option with action values (2, 4, 0).
        List<DropdownOption> reportCategories = EnumerableUtilities.EnumValues<ReportCategory>().Select(x => new DropdownOption(ReportCategoryString(x), new GuiActionInfo((int)WidgetID.REPORT_CATEGORY, (int)x, 0))).ToList();
        IxretecUI.createDropdownControl(this, new GuiActionInfo((int)WidgetID.REPORT_CATEGORY, -1, 0), reportCategories, (int)reportCategory, categoryLine, true);

        // Both buttons go under the inherited buttonGroup, and addButton replaces each button's
        // click action with the given callback.
        addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, HUDPanel.TEXT("TEXT_BUG_REPORT_OK"), buttonGroup, true), OnClickOK);
        addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, HUDPanel.TEXT("TEXT_BUG_REPORT_CANCEL"), buttonGroup, true), OnClickCancel);
    }

    /// <summary>
    /// Closing through any other path leaves the flag set and makes the next Awake assert.
    /// </summary>
    private void ClosePopup()
    {
        // Removes whatever popup is on top of the stack, which is this one when it was opened
        // last; the flag is then checked and cleared so the next Awake passes.
        PopupManager.removeTopPopup();
        MAssert.IsTrue(isCurrentlyActive, string.Empty);
        isCurrentlyActive = false;
    }

    private void OnClickOK()
    {
        ClosePopup();
    }

    private void OnClickCancel()
    {
        ClosePopup();
    }

    #region IIxretecEventHandler

    /// <summary>
    /// The interface members are virtual so subclasses can react; here each does nothing.
    /// </summary>
    public virtual void OnHover(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    public virtual void OnClick(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    public virtual void OnDisabledClick(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    public virtual void OnRightClick(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    public virtual void OnDoubleClick(GuiActionInfo actionInfo, RectTransform rect)
    {
    }

    public virtual void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
    {
    }

    public virtual void OnSliderChange(GuiActionInfo actionInfo, RectTransform rect, float newValue)
    {
    }

    #endregion

    /// <summary>
    /// Unknown values assert and show "Error".
    /// </summary>
    private static string ReportTypeString(ReportType type)
    {
        switch (type)
        {
            case ReportType.COMMENT:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_TYPE_COMMENT");
            case ReportType.BUG:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_TYPE_BUG");
            case ReportType.REQUEST:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_TYPE_REQUEST");
            default:
                MAssert.Unimplemented();
                return "Error";
        }
    }

    /// <summary>
    /// The returned text becomes the option's visible label in the category dropdown.
    /// </summary>
    private static string ReportCategoryString(ReportCategory type)
    {
        switch (type)
        {
            case ReportCategory.GRAPHICS:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_GRAPHICS");
            case ReportCategory.TEXT:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_TEXT");
            case ReportCategory.UI:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_UI");
            case ReportCategory.GAMEPLAY:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_GAMEPLAY");
            case ReportCategory.MULTIPLAYER:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_MULTIPLAYER");
            case ReportCategory.MODDING:
                return HUDPanel.TEXT("TEXT_BUG_REPORT_CATEGORY_MODDING");
            default:
                MAssert.Unimplemented();
                return "Error";
        }
    }
}
