namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	/// <summary>
	/// One text key with its text in every language, in LanguageType order (entry 0 is English).
	/// </summary>
	public class InfoText : InfoBase 
	{
		public List<string> mazEntries = new List<string>();

		public TextType meType => (TextType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readStrings(out mazEntries, node, "Entries");
		}
	}
}
