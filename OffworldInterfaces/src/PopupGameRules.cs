/*
 * build makes every control once, and all of them share one RulesHandler that writes each change
 * straight into settings, a SecondarySettings built from initialSettings. Each control's
 * GuiActionInfo carries what the handler needs. For a toggle, data2 is the option's miType, which
 * is its index into settings.options. For a drop-down entry, data1 is the RulesItem and data2 is
 * the entry's position in its info list, which the handler casts straight to the matching enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OffworldInterfaces;

/// <summary>
/// Edits a copy of the secondary game settings: a checkbox per game option (multiplayer-only
/// options only in multiplayer) and drop-downs for speed, resource minimum, resource presence and
/// latitude. The caller reads settings when the player accepts.
/// </summary>
public class PopupGameRules : PopupDefault
{
    public enum GameOptionsScreenType
    {
        MULTIPLAYER,
        SINGLE_PLAYER
    }

    enum RulesItem
    {
        OPTION,
        SPEED,
        RESOURCE_MINIMUM,
        RESOURCE_PRESENCE,
        LATITUDE
    }

    class RulesHandler : IxretecEventHandlerAdapter
    {
        public PopupGameRules popup;

        public override void OnToggleChange(GuiActionInfo actionInfo, RectTransform rect, bool newValue)
        {
            // data2 is the miType given in build, so the flag written belongs to the option this
            // toggle shows.
            popup.settings.options[actionInfo.data2] = newValue;
        }

        // Drop-down entries: data1 the item, data2 the chosen value.
        public override void OnClick(GuiActionInfo actionInfo, RectTransform rect)
        {
            // OPTION has no case here, so a click that carries it changes nothing; option flags
            // change only through OnToggleChange.
            switch ((RulesItem)actionInfo.data1)
            {
                case RulesItem.SPEED: popup.settings.speed = (GameSpeedType)actionInfo.data2; break;
                case RulesItem.RESOURCE_MINIMUM: popup.settings.resourceMin = (ResourceMinimumType)actionInfo.data2; break;
                case RulesItem.RESOURCE_PRESENCE: popup.settings.resourcePresence = (ResourcePresenceType)actionInfo.data2; break;
                case RulesItem.LATITUDE: popup.settings.latitude = (LatitudeType)actionInfo.data2; break;
            }
        }
    }

    public SecondarySettings settings;

    public void build(GameOptionsScreenType type, bool editable, Action onAccept, Action onCancel, SecondarySettings initialSettings)
    {
        settings = new SecondarySettings(initialSettings);
        IInfos infos = AppMain.gApp.infos();
        RulesHandler handler = new RulesHandler { popup = this };
        // Rows go into the scroll area when the prefab has one, otherwise into the button group.
        GameObject list = (scrollableArea != null) ? scrollableArea : buttonGroup;

        foreach (InfoGameOption option in infos.gameOptions())
        {
            // Outside multiplayer these options get no toggle, so their flags in settings keep the
            // values from initialSettings.
            if (option.mbMultiPlayerOption && type != GameOptionsScreenType.MULTIPLAYER)
            {
                continue;
            }
            IxretecUI.createToggleControl(handler, TEXT(option.meName), new GuiActionInfo((int)RulesItem.OPTION, option.miType), settings.options[option.miType], editable, list);
        }

        // The selected index is the enum value itself, so each info list is taken to be in enum
        // order: a speed of 2 selects the third name.
        addDropdown(handler, list, RulesItem.SPEED, infos.gameSpeeds().ConvertAll(i => i.meName), (int)settings.speed, editable);
        addDropdown(handler, list, RulesItem.RESOURCE_MINIMUM, infos.resourceMinimums().ConvertAll(i => i.meName), (int)settings.resourceMin, editable);
        addDropdown(handler, list, RulesItem.RESOURCE_PRESENCE, infos.resourcePresences().ConvertAll(i => i.meName), (int)settings.resourcePresence, editable);
        addDropdown(handler, list, RulesItem.LATITUDE, infos.latitudes().ConvertAll(i => i.meName), (int)settings.latitude, editable);

        // A read-only screen gets only Cancel, so onAccept can't be triggered from it.
        if (editable)
        {
            addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, TEXT("TEXT_GENERIC_OK"), buttonGroup, true), () => onAccept());
        }
        addButton(IxretecUI.createTextButton(IxretecUI.ButtonType.NORMAL, TEXT("TEXT_OPTIONSSCREEN_CANCEL"), buttonGroup, true), () => onCancel());
        evaluateScrollbar = true;
    }

    void addDropdown(RulesHandler handler, GameObject parent, RulesItem item, List<TextType> names, int selected, bool editable)
    {
        List<DropdownOption> options = new List<DropdownOption>();
        for (int i = 0; i < names.Count; i++)
        {
            // Entry i carries (item, i); OnClick casts i back to that item's enum, so the position
            // of an entry is its value.
            options.Add(new DropdownOption(TEXT(names[i]), new GuiActionInfo((int)item, i)));
        }
        IxretecUI.createDropdownControl(handler, new GuiActionInfo((int)item), options, selected, parent, editable);
    }
}
