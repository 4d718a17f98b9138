namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoLanguage : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public bool mbPublicBuild;

		public LanguageType meType => (LanguageType) miType;

		/// <summary>
		/// The form of a counted word: singular for exactly one, plural otherwise.
		/// </summary>
		public PluralType GetPluralType(int iValue)
		{
			return (iValue == 1) ? PluralType.SINGULAR : PluralType.PLURAL;
		}

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readBool(node, "bPublicBuild", ref mbPublicBuild);
		}
	}
}
