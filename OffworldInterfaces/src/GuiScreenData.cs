using LitJson;
using LansaNix;
using LansaNix.Binding;
using UnityEngine;

// game startup player list entry
[SolrovioType(PropertyBindingFlags.Public | PropertyBindingFlags.Field)]
public struct GameMemberUIData
{
	/// <summary>
	/// Field names here are part of the contract with the page, because Solrovio binds public
	/// fields by name.
	/// </summary>
	public int ID;
	public string name;
	public string state;
	public string avatar;

	public GameMemberUIData (int ID, string name, string state, string avatar)
	{
		this.ID=ID;
		this.name=name;
		this.state=state;
		this.avatar=avatar;
	}

	/// <summary>
	/// Compares field by field, with strings compared by value. This is an overload, not an
	/// override of object.Equals.
	/// </summary>
	public bool Equals(GameMemberUIData otherObj)
	{
		return ID == otherObj.ID && name == otherObj.name && state == otherObj.state && avatar == otherObj.avatar;
	}
}

// game startup screen data
[SolrovioType(PropertyBindingFlags.Public | PropertyBindingFlags.Field)]
public struct GameStartingUIData
{	
	public string title;
	public UIButton buttonCancel;

	/// <summary>
	/// The parameter named buttonLeave is stored in buttonCancel.
	/// </summary>
	public GameStartingUIData (string title, UIButton buttonLeave)
	{
		this.title = title;
		this.buttonCancel=buttonLeave;
	}
}
