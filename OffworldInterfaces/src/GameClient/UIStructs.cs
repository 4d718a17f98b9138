/*
 * Declares plain data structs that carry text, icons and button lists from game code to the UI,
 * each marked with SolrovioType so its fields bind to a matching UI struct. Constructors only copy
 * their arguments into fields. The three end-screen structs also stamp screenType with a fixed
 * ScreenType value cast to int, so the UI can tell a win, a loss and an abandoned-colony loss
 * apart. List fields hold the caller's list by reference rather than a copy.
 */
using LansaNix.Binding;
using OffworldInterfaces;
using System.Collections.Generic;

//For any type that that has to match a struct in the UI we have to specify SolrovioType

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UITaskItem
	{
		/// <summary>
		/// All three texts are plain strings passed straight to the UI; no formatting happens here.
		/// </summary>
		public string stringCheck;
		public string stringTask;
		public string stringStatus;

		public UITaskItem(string stringCheck, string stringTask, string stringStatus)
		{
			this.stringCheck = stringCheck;
			this.stringTask = stringTask;
			this.stringStatus = stringStatus;
		}
	}

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UITaskList
	{
		public string stringTitle;
		/// <summary>
		/// Stored as given, so later changes to the caller's list show up in this struct, and a
		/// null list stays null.
		/// </summary>
		public List<UITaskItem> items;

		public UITaskList(string stringTitle, List<UITaskItem> items)
		{
			this.stringTitle = stringTitle;
			this.items = items;
		}
	}

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UIScanResourceLevel
	{
		public string stringIcon;
		public string stringCount;
		public string stringCountAndValue;

		public UIScanResourceLevel(string icon, string count, string countAndValue)
		{
			// Parameter names drop the string prefix; each maps to the field with the same stem.
			stringIcon = icon;
			stringCount = count;
			stringCountAndValue = countAndValue;
		}
	}
	
	
	

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UIScanMouseover
	{
		public string stringResourceIcon;
		public string stringJustResourceName;
		public string stringResourceNameAndCount;
		public string stringCount;
		public string stringEmbellishedCount;

		public List<UIScanResourceLevel> resourceLevels;

		public UIScanMouseover(string resourceIcon, string justResourceName, string resourceNameAndCount, string count, string embellishedCount, List<UIScanResourceLevel> resourceLevels)
		{
			stringResourceIcon = resourceIcon;
			stringJustResourceName = justResourceName;
			stringResourceNameAndCount = resourceNameAndCount;
			stringCount = count;
			stringEmbellishedCount = embellishedCount;
			this.resourceLevels = resourceLevels;
		}
	}

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UIWinScreenData
	{
		public string stringHeading;
		public string stringSubheading;
		public string winningHQType;
		public List<UIButton> buttons;

		/// <summary>
		/// The constructor sets this to ScreenType.WIN as an int; a default-constructed struct
		/// leaves it 0.
		/// </summary>
		public int screenType;

		public UIWinScreenData(string stringHeading, string stringSubheading, string winningHQType, List<UIButton> buttons)
		{
			this.stringHeading = stringHeading;
			this.stringSubheading = stringSubheading;
			this.winningHQType = winningHQType;
			this.buttons = buttons;
			this.screenType = (int)ScreenType.WIN;
		}
	}

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UILoseScreenData
	{
		public string stringHeading;
		public string stringSubheading;
		/// <summary>
		/// LoseGameScreen.loadScreen passes null here and string.Empty for the subheading.
		/// </summary>
		public string winningHQType;
		public List<UIButton> buttons;

		public int screenType;

		public UILoseScreenData(string stringHeading, string stringSubheading, string winningHQType, List<UIButton> buttons)
		{
			this.stringHeading = stringHeading;
			this.stringSubheading = stringSubheading;
			this.winningHQType = winningHQType;
			this.buttons = buttons;
			// Fixed to LOSS regardless of the arguments, matching the ScreenType that
			// LoseGameScreen passes to its base.
			this.screenType = (int)ScreenType.LOSS;
		}
	}

	[SolrovioType(PropertyBindingFlags.All)]
	public struct UIColonyAbandonedLoseScreen
	{
		public string stringHeading;
		public string stringSubheading;
		public List<UIButton> buttons;

		public int screenType;

		public UIColonyAbandonedLoseScreen(string stringHeading, string stringSubheading, List<UIButton> buttons)
		{
			this.stringHeading = stringHeading;
			this.stringSubheading = stringSubheading;
			this.buttons = buttons;
			// Same pattern as the win and loss structs, but with ABANDONED_COLONY_LOSS and no
			// winningHQType field.
			this.screenType = (int)ScreenType.ABANDONED_COLONY_LOSS;
		}
	}







	[SolrovioType(PropertyBindingFlags.All)]
	public struct UICharacterScreenData
	{
		public string stringImage;
		public string stringDialog;
		public string stringX;
		public string stringY;
		public List<UIButton> buttons;

		public UICharacterScreenData(string stringImage, string stringDialog, string stringX, string stringY, List<UIButton> buttons)
		{
			this.stringImage = stringImage;
			this.stringDialog = stringDialog;
			// The assignment order differs from the parameter order, but each field still gets its
			// own argument.
			this.stringY = stringY;
			this.stringX = stringX;
			this.buttons = buttons;
		}
	}
