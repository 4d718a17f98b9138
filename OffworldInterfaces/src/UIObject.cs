/*
 * Defines the small value types passed to the LansaNix-bound web interface. Each struct names a
 * target element by string ID or carries a widget's label, action string and state. DropdownOption
 * is a plain class that pairs a label with a GuiActionInfo. Because the bound types are structs,
 * assignment copies them, and the returning set methods let a caller write the modified copy back,
 * as in list[i] = list[i].set(...).
 */
using System.Collections.Generic;
using LansaNix.Binding;

public class DropdownOption
{
	public string label;
	/// <summary>
	/// Holds the action as a GuiActionInfo object, whereas the bound structs below carry it as a
	/// string.
	/// </summary>
	public GuiActionInfo actionInfo;

	public DropdownOption(string label, GuiActionInfo actionInfo)
	{
		this.label = label;
		this.actionInfo = actionInfo;
	}
}

/// <summary>
/// These structs are bound to the web interface by LansaNix; every property is exposed, so
/// renaming a field changes what the script side receives.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct SetTextInfo
{
	public string ID;
	public string message;

	public SetTextInfo(string ID, string message)
	{
		this.ID = ID;
		this.message = message;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SetAttributeInfo
{
	public string ID;
	public string attribute;
	public string value;

	public SetAttributeInfo(string ID, string attribute, string value)
	{
		this.ID = ID;
		this.attribute = attribute;
		this.value = value;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SetIconInfo
{
	public string ID;
	public string icon;

	public SetIconInfo(string ID, string icon)
	{
		this.ID = ID;
		this.icon = icon;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SetClassInfo
{
	public string ID;
	public string value;

	public SetClassInfo(string ID, string value)
	{
		this.ID = ID;
		this.value = value;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SetHiddenInfo
{
	public string ID;
	public bool hidden;

	public SetHiddenInfo(string ID, bool hidden)
	{
		this.ID = ID;
		this.hidden = hidden;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct SetSelectedInfo
{
	public string ID;

	public SetSelectedInfo( string ID )
	{
		this.ID = ID;
	}
}

/// <summary>
/// Ties a new instance ID to a parent ID and a prefix string, all stored unchanged.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct CreateInstanceInfo
{
	public string instanceID;
	public string parentID;
	public string prefix;

	public CreateInstanceInfo(string instanceID, string parentID, string prefix)
	{
		this.instanceID = instanceID;
		this.parentID = parentID;
		this.prefix = prefix;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct AddPlayerInfo
{
	public string playerID;
	public string userName;
	/// <summary>
	/// Handicap is carried as a string, as are all the other values in these structs except the
	/// bool flags.
	/// </summary>
	public string handicap;
	public bool isHost;
	public bool isCurrentUser;

	public AddPlayerInfo(string playerID, string userName, string handicap, bool isHost, bool isCurrentUser)
	{
		this.playerID = playerID;
		this.userName = userName;
		this.handicap = handicap;
		this.isHost = isHost;
		this.isCurrentUser = isCurrentUser;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIButton
{
	public string label;
	public string icon;
	public string actionInfo;
	public string state;

	/// <summary>
	/// A button built without a state argument leaves state null.
	/// </summary>
	public UIButton(string label, string icon, string actionInfo, string state = null)
	{
		this.label = label;
		this.icon = icon;
		this.actionInfo = actionInfo;
		this.state = state;
	}

	public void set(string label, string icon, string actionInfo, string state = null)
	{
		this.label = label;
		this.icon = icon;
		this.actionInfo = actionInfo;
		this.state = state;
	}

	/// <summary>
	/// Changes only state, keeping label, icon and actionInfo. It returns nothing, so when called
	/// on a copy, such as a List element read through the indexer, the change is lost.
	/// </summary>
	public void set(string state)
	{
		this.state = state;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPullDownOption
{
	public string label;
	public string actionInfo;

	public UIPullDownOption(string label, string actionInfo)
	{
		this.label = label;
		this.actionInfo = actionInfo;
	}

	public void set(string label, string actionInfo)
	{
		this.label = label;
		this.actionInfo = actionInfo;
	}

}

[SolrovioType(PropertyBindingFlags.All)]
public struct UIPullDownList
{
	public string label;
	/// <summary>
	/// Stores the caller's list reference rather than a copy, so later edits to that list are
	/// visible through this struct and through every copy of it.
	/// </summary>
	public List<UIPullDownOption> options;
	public string actionInfo;
	public string state;

	public UIPullDownList(string label, List<UIPullDownOption> options, string actionInfo, string state = null)
	{
		this.label = label;
		this.options = options;
		this.actionInfo = actionInfo;
		this.state = state;
	}

	public UIPullDownList set(string label, List<UIPullDownOption> options, string actionInfo, string state)
	{
		this.label = label;
		this.options = options;
		this.actionInfo = actionInfo;
		this.state = state;

		return this;
	}

	/// <summary>
	/// Leaves label and options untouched and returns the modified struct so it can be assigned
	/// back.
	/// </summary>
	public UIPullDownList set(string actionInfo, string state)
	{
		this.actionInfo = actionInfo;
		this.state = state;

		return this;
	}

    /// <summary>
    /// Unlike the two-argument overload, this keeps the existing state.
    /// </summary>
    public UIPullDownList set(string actionInfo)
    {
        this.actionInfo = actionInfo;

        return this;
    }
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UICheckBox
{
    public string label;
    public string actionInfo;
    public bool value;
    public string state;

    public UICheckBox(string label, string actionInfo, bool value, string state = null)
    {
        this.label = label;
        this.actionInfo = actionInfo;
        this.value = value;
        this.state = state;
    }

    public UICheckBox set(string label, string actionInfo, bool value, string state)
    {
        this.label = label;
        this.actionInfo = actionInfo;
        this.value = value;
        this.state = state;

        return this;
    }

    public UICheckBox set(bool value, string state)
    {
        this.value = value;
        this.state = state;

        return this;
    }

	/// <summary>
	/// Changes only the checked value, keeping label, actionInfo and state.
	/// </summary>
	public UICheckBox set(bool value)
	{
		this.value = value;

		return this;
	}
};

[SolrovioType(PropertyBindingFlags.All)]
public struct UISpinbox
{
	public string stringTitle;
	public string stringValue;

	/// <summary>
	/// The buttons are held by value, so changing the UIButton that was passed in after
	/// construction does not affect the spinbox.
	/// </summary>
	public UIButton buttonUp;
	public UIButton buttonDown;

	public UISpinbox(string title, string value, UIButton up, UIButton down)
	{
		stringTitle = title;
		stringValue = value;
		buttonUp = up;
		buttonDown = down;
	}
}

[SolrovioType(PropertyBindingFlags.All)]
public struct UILabelAndData
{
    public string label;
    public string data;
    public string actionInfo;

	public UILabelAndData(string label, string data, string actionInfo)
	{
		this.label = label;
		this.data = data;
		this.actionInfo = actionInfo;
	}

	/// <summary>
	/// Leaves actionInfo as it was. Like UIButton.set it returns nothing, so it only affects the
	/// variable it is called on.
	/// </summary>
	public void set(string label, string data)
	{
		this.label = label;
		this.data = data;
	}
}
