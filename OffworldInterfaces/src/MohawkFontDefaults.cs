using UnityEngine;

/// <summary>
/// Serializable so Unity saves these fields and shows them for editing.
/// </summary>
[System.Serializable]
public class MohawkFontDefaults{

	public Font font;
	public float lineSpacing =1;				//line spacing each unique font. 

	public MohawkFontDefaults()
	{}

}
