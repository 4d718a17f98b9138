/*
 * Builds the options screen's UI data from the current game options, screen modes and audio
 * levels, and applies the player's clicks, toggles and slider moves back onto the shared
 * AppMain.gApp state. Each control carries a GuiActionInfo whose first value is an
 * OptionsScreenUIItem and whose later values are its payload, such as an enum value, a list index
 * or a width and height. CreateOptionScreenData writes that encoding with buildActionInfo, and the
 * handlers decode it. Handlers report follow-up work to the caller through out flags: resolution
 * change, UI reload, exit, graphics refresh or a new language. OK persists options with Serialize,
 * and CANCEL reloads the saved ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LansaNix;
using LansaNix.Binding;
using OffworldInterfaces;

/// <summary>
/// Holds no state of its own; every handler and builder reads or writes the GameOptions,
/// WindowManager, TextManager and KeyBindingManager reached through AppMain.gApp.
/// </summary>
public static class OptionsScreenCommon
{
    /// <summary>
    /// The four TEXT overloads forward to AppMain.TEXT so the code below can localize keys without
    /// qualifying the call.
    /// </summary>
    public static string TEXT(string key)
    {
        return AppMain.TEXT(key);
    }

    public static string TEXT(TextType type)
    {
        return AppMain.TEXT(type);
    }

    public static string TEXT(string key, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(key, arguments);
    }

    public static string TEXT(TextType type, params ITextVariable[] arguments)
    {
        return AppMain.TEXT(type, arguments);
    }

    /// <summary>
    /// The name "NONE" is shown as localized no-mod text. Any other mod name is returned unchanged.
    /// </summary>
    public static string GetModString(string modName)
    {
        if (modName == "NONE")
        {
            return TEXT("TEXT_OPTIONSSCREEN_NO_MOD");
        }

        return modName;
    }

    /// <summary>
    /// Evaluates the language's own name text in that same language, so each entry reads in its own
    /// tongue. TEXT_DEBUG is evaluated as English instead.
    /// </summary>
    public static string GetLanguageString(LanguageType languageType)
    {
        AppMain app = AppMain.gApp;
        InfoLanguage language = app.infos().language(languageType);
        ParsedInfoText parsedInfoText = app.TextManager.GetParsedTextInfo(language.meName);
        string languageText = (languageType == LanguageType.TEXT_DEBUG) ? parsedInfoText.Evaluate(LanguageType.ENGLISH, 0) : parsedInfoText.Evaluate(languageType, 0);

        return languageText;
    }

    /// <summary>
    /// Values without a case fall through to the literal "Error" rather than throwing; the other
    /// label helpers below follow the same rule.
    /// </summary>
    public static string GetGenderString(GenderType gender)
    {
        switch (gender)
        {
            case GenderType.MALE:
                return TEXT("TEXT_OPTIONSSCREEN_GENDER_MALE");
            case GenderType.FEMALE:
                return TEXT("TEXT_OPTIONSSCREEN_GENDER_FEMALE");
            default:
                return "Error";
        }
    }

    /// <summary>
    /// Supplies the labels for the frame-limit pulldown, which is built from every FrameLimit
    /// value. Any value added to the enum without a case here shows as "Error".
    /// </summary>
    public static string GetFrameLimitString(FrameLimit frameLimit)
    {
        switch (frameLimit)
        {
            case FrameLimit.LIMIT_100FPS:
                return TEXT("TEXT_OPTIONSSCREEN_FRAMELIMIT_100FPS");
            case FrameLimit.LIMIT_60FPS:
                return TEXT("TEXT_OPTIONSSCREEN_FRAMELIMIT_60FPS");
            case FrameLimit.LIMIT_30FPS:
                return TEXT("TEXT_OPTIONSSCREEN_FRAMELIMIT_30FPS");
            case FrameLimit.LIMIT_V_SYNC_1:
                return TEXT("TEXT_OPTIONSSCREEN_FRAMELIMIT_V_SYNC_1");
            case FrameLimit.LIMIT_V_SYNC_2:
                return TEXT("TEXT_OPTIONSSCREEN_FRAMELIMIT_V_SYNC_2");
            default:
                return "Error";
        }
    }

    public static string GetUnityQualityLevelString(UnityQualityLevel qualityLevel)
    {
        switch (qualityLevel)
        {
            case UnityQualityLevel.LOW:
                return TEXT("TEXT_OPTIONSSCREEN_RENDERING_LOW");
            case UnityQualityLevel.MEDIUM:
                return TEXT("TEXT_OPTIONSSCREEN_RENDERING_MEDIUM");
            case UnityQualityLevel.HIGH:
                return TEXT("TEXT_OPTIONSSCREEN_RENDERING_HIGH");
            default:
                return "Error";
        }
    }

    /// <summary>
    /// Supplies the labels for the graphics-preset pulldown, which is built from every
    /// GraphicsPreset value in the same way.
    /// </summary>
    public static string GetGraphicsPreset(GraphicsPreset preset)
    {
        switch (preset)
        {
            case GraphicsPreset.LOW:
                return TEXT("TEXT_OPTIONSSCREEN_GRAPHICS_LOW");
            case GraphicsPreset.MEDIUM:
                return TEXT("TEXT_OPTIONSSCREEN_GRAPHICS_MEDIUM");
            case GraphicsPreset.HIGH:
                return TEXT("TEXT_OPTIONSSCREEN_GRAPHICS_HIGH");
            case GraphicsPreset.CUSTOM:
                return TEXT("TEXT_OPTIONSSCREEN_GRAPHICS_CUSTOM");
            default:
                return "Error";
        }
    }

    /// <summary>
    /// data1 picks the item, and data2 carries its payload. data3 is read only for RESOLUTION,
    /// where data2 and data3 are width and height. All outs are set before the switch, so any case
    /// that leaves them alone reports false. newLanguage starts as the current language, so the
    /// caller can compare it to detect a change.
    /// </summary>
    public static void onOptionsButtonClick(GuiActionInfo actionInfo, out bool resolutionChanged, out bool reloadUI, out bool exitScreen,
                                            out bool updateGraphicsValues, out LanguageType newLanguage)
    {
        AppMain app = AppMain.gApp;

        resolutionChanged = false;
        reloadUI = false;
        exitScreen = false;
        updateGraphicsValues = false;
        newLanguage = app.GameOptions.language;

        OptionsScreenUIItem uiItem = (OptionsScreenUIItem)actionInfo.data1;

        // Items with no case here, such as CREDITS, TABS or the volume step buttons, do nothing
        // and leave every out flag at its default.
        switch (uiItem)
        {
            case OptionsScreenUIItem.LANGUAGE:
            {
                // Only reported through the out parameter; GameOptions.language is not written in
                // this overload, so the caller must apply it.
                newLanguage = (LanguageType)actionInfo.data2;
            }
            break;
            case OptionsScreenUIItem.GENDER:
            {
                app.GameOptions.playerGender = (GenderType)actionInfo.data2;
                // Asks the caller to rebuild the screen after the gender change.
                reloadUI = true;
            }
            break;

            case OptionsScreenUIItem.QUICKMATCH_SKIRMISH_DIFFICULTY:
            {
                app.GameOptions.QuickMatchSkirmishHandicap = (HandicapType)actionInfo.data2;
                app.GameOptions.ApplyOptions();
            }
            break;

            case OptionsScreenUIItem.RESOLUTION:
            {
                // Keeps the current fullscreen state and changes only the size.
                app.WindowManager.SetResolution(actionInfo.data2, actionInfo.data3, Screen.fullScreen);
                resolutionChanged = true;
            }
            break;

            case OptionsScreenUIItem.GRAPHICS_PRESET:
            {
                app.GameOptions.graphicsSettings.CurrentPreset = (GraphicsPreset)actionInfo.data2;
                updateGraphicsValues = true;
            }
            break;

            case OptionsScreenUIItem.RENDERING_QUALITY:
            {
                // data2 is used both as the Unity quality level index and, through a cast, as the
                // stored UnityQualityLevel. This assumes the enum's integer values line up with
                // those indexes.
                QualitySettings.SetQualityLevel(actionInfo.data2);
                app.GameOptions.graphicsSettings.unityQualityLevel = (UnityQualityLevel)actionInfo.data2;
                app.GameOptions.graphicsSettings.Apply();
                updateGraphicsValues = true;
            }
            break;

            case OptionsScreenUIItem.FRAME_LIMIT:
            {
                app.GameOptions.FrameLimiter = (FrameLimit)actionInfo.data2;
            }
            break;

            case OptionsScreenUIItem.MODS:
            {
                // data2 indexes the array returned by AvailableMods at click time, so it must be
                // in the same order the mod list was built in. An index past its end throws.
                // LoadInfo then reloads the game data for the new mod at once.
                string[] availableMods = ModPath.AvailableMods();
                app.GameOptions.Mod = availableMods[actionInfo.data2];
                AppMain.gApp.infos().LoadInfo();
            }
            break;

            case OptionsScreenUIItem.OK:
            {
                // Hotkey edits are saved before the options are serialized, and only then is exit
                // requested.
                app.KeyBindingManager.HotkeyEditor.SaveKeyBindingChanges();
                app.GameOptions.Serialize();
                exitScreen = true;
            }
            break;

            case OptionsScreenUIItem.CANCEL:
            {
                // Captured before ReloadGameOptions so the comparison below can tell whether the
                // saved options name a different mod.
                string pickedMod = ModPath.ModName;
                app.ReloadGameOptions();
                // A mod picked here was loaded at once; going back to the saved one reloads its data.
                if (ModPath.ModName != pickedMod)
                {
                    app.infos().LoadInfo();
                }
                exitScreen = true;
                // Asks the caller to rebuild the screen so the controls show the restored values.
                reloadUI = true;
            }
            break;

            case OptionsScreenUIItem.HOTKEY:
            {
                // A left click passes 0 where the right-click handler passes 1 for the same
                // binding type.
                app.KeyBindingManager.HotkeyEditor.UpdateActiveKeyBinding((KeyBindingType)actionInfo.data2, 0);
            }
            break;

            case OptionsScreenUIItem.RESTORE_HOTKEYS:
            {
                app.KeyBindingManager.HotkeyEditor.RestoreKeyBindings();
            }
            break;

            case OptionsScreenUIItem.DEFAULT_HOTKEYS:
            {
                app.KeyBindingManager.HotkeyEditor.SetKeyBindingsDefault();
            }
            break;
        }
    }

    /// <summary>
    /// Only HOTKEY responds to a right click; the three outs are always returned false.
    /// </summary>
    public static void onOptionsButtonRightClick(GuiActionInfo actionInfo, out bool resolutionChanged, out bool exitScreen, out bool updateGraphicsValues)
    {
        resolutionChanged = false;
        exitScreen = false;
        updateGraphicsValues = false;

        AppMain app = AppMain.gApp;

        OptionsScreenUIItem uiItem = (OptionsScreenUIItem)actionInfo.data1;

        switch (uiItem)
        {
            case OptionsScreenUIItem.HOTKEY:
            {
                app.KeyBindingManager.HotkeyEditor.UpdateActiveKeyBinding((KeyBindingType)actionInfo.data2, 1);
            }
            break;
        }
    }

    /// <summary>
    /// The slider value is clamped to 0..1 for the audio manager and stored in options as tenths.
    /// Convert.ToInt16 rounds to the nearest integer, with halves going to even: 0.46 becomes 4.6,
    /// then 5; 0.25 becomes 2.5, then 2.
    /// </summary>
    public static void onSliderChanged(float newValue, GuiActionInfo actionInfo)
    {
        AppMain app = AppMain.gApp;

        OptionsScreenUIItem uiItem = (OptionsScreenUIItem)actionInfo.data1;

        switch (uiItem)
        {
            case OptionsScreenUIItem.MUSIC_VOLUME:
            {
                float newVolume = Mathf.Clamp01(newValue);
                app.GameOptions.musicVolume = Convert.ToInt16(newVolume * 10);
                MAudioManager.SetMusicVolume(newVolume);
            }
            break;
            case OptionsScreenUIItem.FX_VOLUME:
            {
                float newVolume = Mathf.Clamp01(newValue);
                app.GameOptions.fxVolume = Convert.ToInt16(newValue * 10);
                MAudioManager.SetFXVolume(newVolume);
            }
            break;
        }
    }

    /// <summary>
    /// Graphics toggles only store the flag and ask the caller to refresh graphics values. Unlike
    /// RENDERING_QUALITY, nothing here calls Apply.
    /// </summary>
    public static void onToggleChange(bool newValue, GuiActionInfo actionInfo, out bool resolutionChanged, out bool exitScreen, out bool updateGraphicsValues)
    {
        resolutionChanged = false;
        exitScreen = false;
        updateGraphicsValues = false;

        AppMain app = AppMain.gApp;

        OptionsScreenUIItem uiItem = (OptionsScreenUIItem)actionInfo.data1;

        switch (uiItem)
        {
            case OptionsScreenUIItem.PLAYER_OPTIONS:
            {
                // data2 indexes playerOptions. The stored value is flipped rather than set from
                // newValue, so it relies on the stored value matching the checkbox before the
                // click.
                app.GameOptions.playerOptions[actionInfo.data2] = !app.GameOptions.playerOptions[actionInfo.data2];
            }
            break;

            case OptionsScreenUIItem.FULL_SCREEN:
            {
                // The width and height come from GameOptions rather than Screen, paired with the
                // new fullscreen value.
                app.WindowManager.SetResolution(app.GameOptions.resolutionWidth, app.GameOptions.resolutionHeight, newValue);
                resolutionChanged = true;
            }
            break;
            case OptionsScreenUIItem.BLOOM:
            {
                app.GameOptions.graphicsSettings.bloomEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.SSAO:
            {
                app.GameOptions.graphicsSettings.ssaoEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.ANTIALIASING:
            {
                app.GameOptions.graphicsSettings.antialiasingEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.VIGNETTING:
            {
                app.GameOptions.graphicsSettings.vignettingEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.MOTION_BLUR:
            {
                app.GameOptions.graphicsSettings.motionBlurEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.DEPTH_OF_FIELD:
            {
                app.GameOptions.graphicsSettings.depthOfFieldEnabled = newValue;
                updateGraphicsValues = true;
            }
            break;
            case OptionsScreenUIItem.EDGE_SCROLLING:
            {
                // Like PLAYER_OPTIONS, this flips the stored flag instead of using newValue.
                app.GameOptions.edgeScrolling = !app.GameOptions.edgeScrolling;
            }
            break;

            case OptionsScreenUIItem.MUTE:
            {
                // Muting reaches the audio manager immediately, while MUTE_MUSIC below only
                // records the option.
                MAudioManager.IsMuted = newValue;
                app.GameOptions.muteAudio = newValue;
            }
            break;

            case OptionsScreenUIItem.MUTE_MUSIC:
            {
                app.GameOptions.muteMusic = newValue;
            }
            break;
        }
    }

    /// <summary>
    /// Members are cast to int as data1 in every action info, so their positions are the wire
    /// values. Inserting a member shifts every later value. NUM_ITEMS counts the members before it.
    /// </summary>
    public enum OptionsScreenUIItem
    {
        PLAYER_OPTIONS,
        RESOLUTION,
        GRAPHICS_PRESET,
        RENDERING_QUALITY,
        BLOOM,
        SSAO,
        ANTIALIASING,
        VIGNETTING,
        MOTION_BLUR,
        DEPTH_OF_FIELD,
        FULL_SCREEN,
        EDGE_SCROLLING,
        FRAME_LIMIT,
        LANGUAGE,
        GENDER,
        QUICKMATCH_SKIRMISH_DIFFICULTY,
        MUTE,
        MUTE_MUSIC,
        MUSIC_VOLUME,
        FX_VOLUME,
        MODS,
        OK,
        CANCEL,
        CREDITS,
        HOTKEY,
        SAVE_HOTKEYS,
        RESTORE_HOTKEYS,
        DEFAULT_HOTKEYS,
        MUSIC_VOLUME_DOWN,
        MUSIC_VOLUME_UP,
        FX_VOLUME_DOWN,
        FX_VOLUME_UP,

        TABS,

        NUM_ITEMS
    }

    /// <summary>
    /// Every control is built with the integer payload that the matching handler case decodes. Each
    /// control's selected entry is taken from the current options or screen state.
    /// </summary>
    public static OptionsScreenUIData CreateOptionScreenData()
    {
        //------------------CREATE----------------//

        AppMain app = AppMain.gApp;
        OptionsScreenUIData data;

        data = new OptionsScreenUIData();

        //------------------INITIALIZE----------------//

        data.stringTitle = TEXT("TEXT_OPTIONSSCREEN_TITLE");

        // The filter compares pixel area, not each side, against 1280x720. So 1600x600 (960,000
        // pixels) is kept, although its height is under 720. DefaultIfEmpty leaves a single
        // 1280x720 entry when no mode qualifies.
        Resolution minResolution = new Resolution() { width = 1280, height = 720 };
        var validResolutions = Screen.resolutions
                                .Where(r => r.width * r.height >= minResolution.width * minResolution.height)
                                .DefaultIfEmpty(minResolution);

        // Each option's payload index is its position in the filtered list, not in
        // Screen.resolutions. The "WxH" label is what the int-based click handler splits back into
        // width and height.
        List<UIPullDownOption> resolutionOptions = validResolutions
                                                    .Select((r, i) => new UIPullDownOption("" + r.width + "x" + r.height, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.RESOLUTION, i)))
                                                    .ToList();

        // FindIndex returns -1 when the current size is not in the list, and the next line turns
        // that into the first entry. If two entries share a label, the first one is selected.
        int currentResolution = resolutionOptions.FindIndex(o => o.label == Screen.width + "x" + Screen.height);
        currentResolution = Mathf.Max(currentResolution, 0);
        data.resolution = new UIPullDownList(TEXT("TEXT_OPTIONSSCREEN_RESOLUTION"), resolutionOptions, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.RESOLUTION, currentResolution));

        data.fullscreen = new UICheckBox(TEXT("TEXT_OPTIONSSCREEN_FULL_SCREEN"), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.FULL_SCREEN), app.GameOptions.fullscreen);
        data.edgeScrolling = new UICheckBox(TEXT("TEXT_OPTIONSSCREEN_EDGE_SCROLL"), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.EDGE_SCROLLING), app.GameOptions.edgeScrolling);


        // Every FrameLimit value becomes an option whose payload is the enum's integer, matching
        // the cast in both click handlers.
        FrameLimit[] frameLimitEntries = (FrameLimit[])(Enum.GetValues(typeof(FrameLimit)));
        List<UIPullDownOption> frameOptions = frameLimitEntries.Select(f => new UIPullDownOption(GetFrameLimitString(f), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.FRAME_LIMIT, (int)f))).ToList();
        data.frameLimit = new UIPullDownList(TEXT("TEXT_OPTIONSSCREEN_FRAME_LIMIT"), frameOptions, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.FRAME_LIMIT, (int)app.GameOptions.FrameLimiter));

        GraphicsPreset[] qualityEntries = (GraphicsPreset[])(Enum.GetValues(typeof(GraphicsPreset)));
        List<UIPullDownOption> qualityOptions = qualityEntries.Select(q => new UIPullDownOption(GetGraphicsPreset(q), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.GRAPHICS_PRESET, (int)q))).ToList();
        data.quality = new UIPullDownList(TEXT("TEXT_OPTIONSSCREEN_GRAPHICS"), qualityOptions, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.GRAPHICS_PRESET, (int)app.GameOptions.graphicsSettings.CurrentPreset));
        
        // Languages are listed only when flagged for public builds, or in internal builds. The
        // payload is miType, and the selected entry is the current GameOptions.language cast to
        // int.
        List<UIPullDownOption> languageOptions = app.infos().languages().Where(info => info.mbPublicBuild || Version.IsInternalBuild).Select(info => new UIPullDownOption(GetLanguageString(info.meType), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.LANGUAGE, (int)info.miType))).ToList();
        data.language = new UIPullDownList(app.TextManager.GetText("TEXT_OPTIONSSCREEN_SELECT_LANGUAGE"), languageOptions, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.LANGUAGE, (int)app.GameOptions.language));

        // Music volume is shown as an integer from 0 to 10. The minus button is marked "disabled"
        // at 0 and the plus button at 10.
        data.musicVolume = new UISpinbox(TEXT("TEXT_OPTIONSSCREEN_MUSIC_VOLUME"), app.GameOptions.musicVolume.ToString(),
                                                new UIButton("-", null, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.MUSIC_VOLUME_DOWN), app.GameOptions.musicVolume > 0 ? null : "disabled"),
                                                new UIButton("+", null, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.MUSIC_VOLUME_UP), app.GameOptions.musicVolume < 10 ? null : "disabled"));
        // FX volume is read from the audio manager's 0..1 level, not from GameOptions.fxVolume. A
        // level of 0.7 shows as 7, and the buttons disable at 0.0 and 1.0.
        data.fxVolume = new UISpinbox(TEXT("TEXT_OPTIONSSCREEN_FX_VOLUME"), Convert.ToInt16(MAudioManager.getFXVolume() * 10).ToString(),
                                                new UIButton("-", null, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.FX_VOLUME_DOWN), MAudioManager.getFXVolume() > 0.0f ? null : "disabled"),
                                                new UIButton("+", null, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.FX_VOLUME_UP), MAudioManager.getFXVolume() < 1.0f ? null : "disabled"));

        data.mute = new UICheckBox(TEXT("TEXT_OPTIONSSCREEN_MUTE"), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.MUTE), app.GameOptions.muteAudio);
        data.muteMusic = new UICheckBox(TEXT("TEXT_OPTIONSSCREEN_MUTE_MUSIC"), GuiUtils.buildActionInfo((int)OptionsScreenUIItem.MUTE_MUSIC), app.GameOptions.muteMusic);

        // The back button carries the OK item, so clicking it serializes options and exits.
        data.buttonBack = new UIButton(TEXT("TEXT_OPTIONSSCREEN_OK"), null, GuiUtils.buildActionInfo((int)OptionsScreenUIItem.OK));

        return data;
    }

    /// <summary>
    /// This variant takes raw ints plus the built screen data. Unlike the GuiActionInfo overload,
    /// LANGUAGE is written and applied here, MUTE flips the audio manager's own state, and only two
    /// outs are reported.
    /// </summary>
    public static void onOptionsButtonClick(OptionsScreenUIData mData, int userData1, int userData2, int userData3, out bool resolutionChanged, out bool exitScreen)
    {
        AppMain app = AppMain.gApp;
        resolutionChanged = false;
        exitScreen = false;

        OptionsScreenUIItem uiItem = (OptionsScreenUIItem)userData1;

        switch (uiItem)
        {
            case OptionsScreenUIItem.GRAPHICS_PRESET:
            {
                app.GameOptions.graphicsSettings.CurrentPreset = (GraphicsPreset)userData2;
            }
            break;

            case OptionsScreenUIItem.LANGUAGE:
            {
                app.GameOptions.language = (LanguageType)userData2;
                app.GameOptions.ApplyOptions();
            }
            break;

            case OptionsScreenUIItem.MUTE:
            {
                MAudioManager.IsMuted = !MAudioManager.IsMuted;
                app.GameOptions.muteAudio = MAudioManager.IsMuted;
            }
            break;

            case OptionsScreenUIItem.MUTE_MUSIC:
            {
                app.GameOptions.muteMusic = !app.GameOptions.muteMusic;
            }
            break;

            case OptionsScreenUIItem.RESOLUTION:
            {
                // userData2 is the resolution option's index. A label such as "1920x1080" splits
                // into "1920" and "1080".
                string[] resolutions = mData.resolution.options[userData2].label.Split('x');
                int width = Convert.ToInt32(resolutions[0]);
                int height = Convert.ToInt32(resolutions[1]);

                app.WindowManager.SetResolution(width, height, Screen.fullScreen);
                resolutionChanged = true;
            }
            break;

            case OptionsScreenUIItem.FULL_SCREEN:
            {
                // Flips the current fullscreen state while keeping the stored resolution.
                app.WindowManager.SetResolution(app.GameOptions.resolutionWidth, app.GameOptions.resolutionHeight, !Screen.fullScreen);
                resolutionChanged = true;
            }
            break;

            case OptionsScreenUIItem.EDGE_SCROLLING:
            {
                app.GameOptions.edgeScrolling = !app.GameOptions.edgeScrolling;
            }
            break;

            case OptionsScreenUIItem.FRAME_LIMIT:
            {
                app.GameOptions.FrameLimiter = (FrameLimit)userData2;
            }
            break;

            case OptionsScreenUIItem.MODS:
            {
                string[] availableMods = ModPath.AvailableMods();
                app.GameOptions.Mod = availableMods[userData2];
                AppMain.gApp.infos().LoadInfo();
            }
            break;

            case OptionsScreenUIItem.OK:
            {
                // Unlike the other overload, no hotkey changes are saved before serializing.
                app.GameOptions.Serialize();
                exitScreen = true;
            }
            break;

            case OptionsScreenUIItem.CANCEL:
            {
                // Same mod check as the other overload's CANCEL, but no UI reload is requested.
                string pickedMod = ModPath.ModName;
                app.ReloadGameOptions();
                if (ModPath.ModName != pickedMod)
                {
                    app.infos().LoadInfo();
                }
                exitScreen = true;
            }
            break;

            case OptionsScreenUIItem.MUSIC_VOLUME_DOWN:
            {
                // Steps by 1 within 0..10 and sends the level to the audio manager as a fraction:
                // a volume of 7 becomes 6, sent as 0.6.
                int newVolume = Mathf.Max(app.GameOptions.musicVolume - 1, 0);
                app.GameOptions.musicVolume = newVolume;
                MAudioManager.SetMusicVolume(newVolume / 10f);
            }
            break;

            case OptionsScreenUIItem.MUSIC_VOLUME_UP:
            {
                int newVolume = Mathf.Min(app.GameOptions.musicVolume + 1, 10);
                app.GameOptions.musicVolume = newVolume;
                MAudioManager.SetMusicVolume(newVolume / 10f);
            }
            break;

            case OptionsScreenUIItem.FX_VOLUME_DOWN:
            {
                // Steps the audio manager's float level by 0.1 within 0..1 and stores it rounded
                // to tenths. From 0.3 the result is about 0.2, times 10 is about 2.0, and that
                // rounds to 2, absorbing float error.
                float newVolume = Mathf.Max(MAudioManager.getFXVolume() - 0.1f, 0.0f);
                app.GameOptions.fxVolume = Convert.ToInt16(newVolume * 10);
                MAudioManager.SetFXVolume(newVolume);
            }
            break;

            case OptionsScreenUIItem.FX_VOLUME_UP:
            {
                float newVolume = Mathf.Min(MAudioManager.getFXVolume() + 0.1f, 1.0f);
                app.GameOptions.fxVolume = Convert.ToInt16(newVolume * 10);
                MAudioManager.SetFXVolume(newVolume);
            }
            break;
        }
    }
}
