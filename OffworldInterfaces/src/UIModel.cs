using UnityEngine;
using LansaNix;
using LansaNix.Binding;

/// <summary>
/// Value type pairing a player name with its action text; the constructor copies both arguments
/// unchanged.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitStatPlayer
{
	public string name;
	public string actionInfo;

	public UIInitStatPlayer(string name, string actionInfo)
	{
		this.name = name;
		this.actionInfo = actionInfo;
	}
}

/// <summary>
/// Value type holding an id and a name, stored exactly as passed with no checks.
/// </summary>
[SolrovioType(PropertyBindingFlags.All)]
public struct UIInitHQ
{
	public string id;
	public string name;

	public UIInitHQ(string id, string	name)
	{
		this.id = id;
		this.name = name;
	}
}
