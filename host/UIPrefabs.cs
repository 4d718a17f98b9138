// The UI assets the game spawns by path (the game data's Globals.ASSET_PATH_UI_* and the campaign planet's text):
// what each prefab holds, as the asset file would: the project's components on their objects and the inspector
// references the code reads off them; no art. The engine stand-in hands out one blank prefab per path
// (Resources.Load<GameObject>, kept for the process); Build fills each once, before the first scene loads.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Fills the blank prefab objects that Resources.Load hands out. The blanks are created lazily,
	/// so each path is built on its first Fill.
	/// </summary>
	public static class UIPrefabs
	{
		/// <summary>
		/// Paths join this prefix with the asset name, for example "Prefabs/UI/Menubutton". The
		/// campaign planet text uses its own path without it.
		/// </summary>
		const string UI = "Prefabs/UI/";

		/// <summary>
		/// Every Fill is keyed by path. Program.Start calls Build on each start, and a second call
		/// finds the prefabs already filled and changes nothing.
		/// </summary>
		public static void Build()
		{
			Fill(UI + "Menubutton", go => Button<TextButton>(go));
			Fill(UI + "Smallbutton", go => Button<TextButton>(go));
			Fill(UI + "Glossybutton", go => Button<TextButton>(go));
			// The lambda assigns the icon. The assignment's value is thrown away because Fill
			// takes an Action.
			Fill(UI + "Texticonbutton", go => Button<TextButton>(go).icon = Add<Image>(go, "Icon"));
			Fill(UI + "Tutorialcheckbutton", go =>
			{
				TutorialCheckButton button = Button<TutorialCheckButton>(go);
				button.image = Add<Image>(go, "Check");
				button.onCheck = new Sprite();
				button.offCheck = new Sprite();
			});
			Fill(UI + "Label", go => go.AddComponent<IxretecText>());
			Fill(UI + "InputHorizontalGroup", go => go.AddComponent<HorizontalLayoutGroup>());
			Fill(UI + "Toggleinput", go => Toggle(go).label = Add<IxretecText>(go, "Label"));
			Fill(UI + "Dropdown", go =>
			{
				go.AddComponent<Image>();
				go.AddComponent<DropdownControl>().label = Add<IxretecText>(go, "Label");
			});
			// Both slider prefabs share one builder, so they have the same shape.
			Fill(UI + "Slider", Slider);
			Fill(UI + "NotchedSlider", Slider);
			Fill(UI + "InputField", go =>
			{
				go.AddComponent<InputField>();
				Add<Text>(go, "Placeholder");
			});
			Fill(UI + "SkirmishPlayerListing", go =>
			{
				UISkirmishPlayerListing listing = go.AddComponent<UISkirmishPlayerListing>();
				listing.textPlayerName = Add<IxretecText>(go, "PlayerName");
				listing.teamContainer = Add(go, "TeamContainer");
			});
			Fill("Prefabs/World/CampaignPlanetText", go => go.AddComponent<IxretecText>());

			Fill(UI + "OptionsTab", go => Toggle(go).label = Add<IxretecText>(go, "Label"));
			// The builder adds nothing, but Fill still gives the prefab its RectTransform.
			Fill(UI + "OptionsPanel", go => { });	// a plain panel the options' controls stack in
			Fill(UI + "HotkeysPanel", go =>
			{
				HotkeyTabController panel = go.AddComponent<HotkeyTabController>();
				// The button goes on a child made by Add, so the child's Image, Button and Label
				// sit under the panel, not on it.
				panel.buttonRestorePrevious = Button<TextButton>(Add(go, "RestorePrevious"));
				panel.buttonResetToDefaults = Button<TextButton>(Add(go, "ResetToDefaults"));
				panel.textActionColumnHeading = Add<IxretecText>(go, "ActionHeading");
				panel.textHotkeyColumnHeading = Add<IxretecText>(go, "HotkeyHeading");
				panel.stackHotkeys = Add(go, "Hotkeys");
			});
			Fill(UI + "HotkeysPanelListing", go =>
			{
				HotkeyListing listing = go.AddComponent<HotkeyListing>();
				listing.textActionLabel = Add<IxretecText>(go, "Action");
				listing.buttonListing = Button<TextButton>(Add(go, "Hotkey"));
			});
			Fill(UI + "FindlobbyServerListing", go =>
			{
				FindLobbyListing listing = go.AddComponent<FindLobbyListing>();
				listing.toggleControl = Toggle(go);
				listing.serverNameText = Add<Text>(go, "ServerName");
				listing.serverPlayersText = Add<Text>(go, "Players");
				listing.serverPingText = Add<Text>(go, "Ping");
			});

			// the new HUD's entries
			Fill(UI + "HudFoundHq", go =>
			{
				Toggle(go).label = Add<IxretecText>(go, "Label");
				// The material component sits on the same child as the HQ image.
				Add<Image>(go, "HQImage").gameObject.AddComponent<IxretecUIMaterial>();
				Add<Image>(go, "NormalGlow");
				Add<Image>(go, "ActiveGlow");
			});
			Fill(UI + "HudScanWorldResourceFound", go =>
			{
				ScanWorldResourceFound entry = Button<ScanWorldResourceFound>(go);
				entry.worldThingImage = Add<Image>(go, "Icon");
				entry.countText = Add<Text>(go, "Count");
				// Found entries show white text and icon; not-found entries show grey.
				entry.foundTextColor = entry.foundIconColor = Color.white;
				entry.notFoundTextColor = entry.notFoundIconColor = Color.grey;
			});
			Fill(UI + "HudFlyoutOrder", go =>
			{
				HUDFlyoutOrderButton order = Button<HUDFlyoutOrderButton>(go);
				order.icon = Add<Image>(go, "Icon");
				order.queueText = Add<IxretecText>(go, "Queue");
				order.percentImage = Add<Image>(go, "Percent");
				order.infinityBackgroundImage = Add<Image>(go, "InfinityBackground");
				order.infinityImage = Add<Image>(go, "Infinity");
			});

			// Scrolling adds scroll parts to the popup that Popup just set up on the same prefab.
			Fill(UI + "PopupGamerules", go => Scrolling(Popup<PopupGameRules>(go)));
			Fill(UI + "PopupLobbyInviteFriends", go => Scrolling(Popup<PopupLobbyInviteFriends>(go)));
			Fill(UI + "PopupOneLineQuestion", go => Popup<PopupOneLineQuestion>(go));
			Fill(UI + "PopupInGameQuickMatchFound", go => Popup<PopupInGameQuickMatchFound>(go));
			Fill(UI + "PopupCredits", go => Scrolling(Popup<PopupDefault>(go)));
			Fill(UI + "PopupBugReport", go =>
			{
				PopupBugReport popup = Popup<PopupBugReport>(go);
				popup.controlLayout = Add(go, "Controls");
				popup.typeLine = Add(go, "Type");
				popup.categoryLine = Add(go, "Category");
				popup.inputField = Add<InputField>(go, "Input");
			});

			Fill(UI + "TooltipBase", go =>
			{
				go.AddComponent<Canvas>();
				// The cast holds because UIPrefabs.Add always adds a RectTransform.
				go.AddComponent<TooltipControl>().tooltipParent = (RectTransform)Add(go, "Tooltip").transform;
			});
			Fill(UI + "TooltipGeneral", go =>
			{
				TooltipGeneral tooltip = go.AddComponent<TooltipGeneral>();
				// The cast holds because Fill added the prefab's RectTransform before calling this
				// builder.
				tooltip.rectTransform = (RectTransform)go.transform;
				tooltip.header = Add<IxretecText>(go, "Header");
				tooltip.descriptionEntries = Add(go, "Descriptions");
			});
			Fill(UI + "TooltipCost", go =>
			{
				TooltipCost tooltip = go.AddComponent<TooltipCost>();
				tooltip.rectTransform = (RectTransform)go.transform;
				tooltip.title = Add<IxretecText>(go, "Title");
				tooltip.hotkey = Add<IxretecText>(go, "Hotkey");
				tooltip.requirementHeader = Add<IxretecText>(go, "RequirementHeader");
				tooltip.totalCostTitle = Add<IxretecText>(go, "TotalCostTitle");
				tooltip.totalCostValue = Add<IxretecText>(go, "TotalCostValue");
				tooltip.blockingText = Add<IxretecText>(go, "Blocking");
				tooltip.descriptionsGameObject = Add(go, "Descriptions");
				tooltip.requirementsGameObject = Add(go, "Requirements");
			});
			Fill(UI + "TooltipDescriptionText", go => go.AddComponent<TooltipDescriptionText>().text = Add<IxretecText>(go, "Text"));
			Fill(UI + "TooltipCostRequirement", go =>
			{
				TooltipCostRequirement requirement = go.AddComponent<TooltipCostRequirement>();
				requirement.completionImageHolder = Add(go, "Completion");
				requirement.completionImage = Add<Image>(requirement.completionImageHolder, "Image");
				requirement.checkSprite = new Sprite();
				requirement.xSprite = new Sprite();
				requirement.requirement = Add<IxretecText>(go, "Requirement");
				requirement.fraction = Add<IxretecText>(go, "Fraction");
				requirement.moneyCost = Add<IxretecText>(go, "MoneyCost");
			});
			Fill(UI + "TooltipCostDescriptionYields", go =>
			{
				// The yield line is made with CreatePrefab, not through Fill, so it needs its
				// RectTransform added by hand. It is built once, with its parent prefab.
				GameObject line = EngineLoop.CreatePrefab("YieldLine");
				line.AddComponent<RectTransform>();
				TooltipCostDescriptionYieldLine yieldLine = line.AddComponent<TooltipCostDescriptionYieldLine>();
				yieldLine.category = Add<IxretecText>(line, "Category");
				yieldLine.yieldList = Add(line, "Yields");
				go.AddComponent<TooltipCostDescriptionYields>().yieldLinePrefab = line;
			});
			Fill(UI + "TooltipCostDescriptionYieldResourceLine", go =>
			{
				TooltipCostDescriptionYieldResourceLine line = go.AddComponent<TooltipCostDescriptionYieldResourceLine>();
				line.amount = Add<IxretecText>(go, "Amount");
				line.resourceName = Add<IxretecText>(go, "Resource");
			});
		}

		// A prefab is filled once: the blank one has nothing but its transform.
		static void Fill(string path, Action<GameObject> build)
		{
			GameObject prefab = Resources.Load<GameObject>(path);
			// A RectTransform marks a prefab as filled. A blank one has only its Transform, and
			// Fill adds a RectTransform before each build.
			if (prefab.GetComponent<RectTransform>() != null)
			{
				return;
			}
			// Added before build, so builders may cast go.transform to RectTransform.
			prefab.AddComponent<RectTransform>();
			build(prefab);
		}

		internal static T Button<T>(GameObject go) where T : TextButton
		{
			go.AddComponent<Image>();
			// The Image and UI Button come before T, then T's label is a new Label child.
			go.AddComponent<UnityEngine.UI.Button>();
			T button = go.AddComponent<T>();
			button.label = Add<IxretecText>(go, "Label");
			return button;
		}

		internal static ToggleControl Toggle(GameObject go)
		{
			ToggleControl toggle = go.AddComponent<ToggleControl>();
			// The toggle field is read from a Toggle component already on the object; no Toggle
			// component is added here.
			toggle.toggle = go.GetComponent<Toggle>();
			return toggle;
		}

		static void Slider(GameObject go)
		{
			// SliderControl sits on the prefab and its slider on a child named "Slider".
			go.AddComponent<SliderControl>().slider = Add<UnityEngine.UI.Slider>(go, "Slider");
		}

		static T Popup<T>(GameObject go) where T : PopupDefault
		{
			// The popup component goes on the prefab itself, unlike Scenes.Popup, which makes a
			// new object per name.
			T popup = go.AddComponent<T>();
			popup.title = Add<IxretecText>(go, "Title");
			popup.description = Add<IxretecText>(go, "Description");
			popup.buttonGroup = Add(go, "Buttons");
			return popup;
		}

		static void Scrolling(PopupDefault popup)
		{
			popup.scrollRect = Add<ScrollRect>(popup.gameObject, "Scroll");
			popup.scrollableArea = Add(popup.scrollRect.gameObject, "Content");
			// The content is the Content child's RectTransform. The scrollbar is a sibling of the
			// scroll object, not its child.
			popup.scrollRect.content = (RectTransform)popup.scrollableArea.transform;
			popup.scrollbar = Add<Scrollbar>(popup.gameObject, "Scrollbar");
		}

		internal static T Add<T>(GameObject parent, string name) where T : Component
		{
			return Add(parent, name).AddComponent<T>();
		}

		// a child object of the asset, itself part of the asset (no lifecycle until copied)
		internal static GameObject Add(GameObject parent, string name)
		{
			GameObject go = EngineLoop.CreatePrefab(name);
			// Always added, whatever the parent, unlike Scenes.Add, which copies the parent's kind
			// of transform.
			go.AddComponent<RectTransform>();
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
