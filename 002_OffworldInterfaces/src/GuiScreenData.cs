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

// gui default info structures
public struct UITextDefaults
{
	public int fontSize, minSize, maxSize;
	public bool bestFit;
	
  	public UITextDefaults(int fontSize, bool bestFit, int minSize, int maxSize)
	{
		this.fontSize=fontSize;
		this.bestFit=bestFit;
		this.minSize=minSize;
		this.maxSize=maxSize;
	}
}
public struct UIPadding
{
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
	
  	public UIPadding(int paddingLeft, int paddingRight, int paddingTop, int paddingBottom)
	{
		this.paddingLeft=paddingLeft;
		this.paddingRight=paddingRight;
		this.paddingTop=paddingTop;
		this.paddingBottom=paddingBottom;
	}
}
public struct LayoutGroupDefaults
{
	public UIPadding padding;
	public int spacing;
	
  	public LayoutGroupDefaults(UIPadding padding, int spacing)
	{
		this.padding = padding;
		this.spacing = spacing;
	}
}

public struct LayoutElementDefaults
{
	public int preferredWidth, preferredHeight;
	public int minWidth, minHeight;
	
  	public LayoutElementDefaults(int preferredWidth, int preferredHeight, int minWidth, int minHeight)
	{
		this.preferredWidth=preferredWidth;
		this.preferredHeight=preferredHeight;
		this.minWidth=minWidth;
		this.minHeight=minHeight;
	}
}

public struct GridDefaults
{
	public UIPadding padding;
	public Vector2 cellSize;
	public Vector2 spacing;
		
  	public GridDefaults(UIPadding padding, Vector2 cellSize, Vector2 spacing)
	{
		this.padding=padding;
		this.cellSize=cellSize;
		this.spacing=spacing;
	}
}

public struct PanelDefaults
{
	public Vector2 size, offset;
		
  	public PanelDefaults(Vector2 size, Vector2 offset)
	{
		this.size=size;
		this.offset=offset;
	}
}
