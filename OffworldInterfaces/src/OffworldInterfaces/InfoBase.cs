namespace OffworldInterfaces
{
	using System.Xml;

	/// <summary>
	/// One entry of a game-data list. miType is the entry's position in its list and mzType its
	/// type name from the data (for example "RESOURCELEVEL_TRACE"); both are set by Infos when it
	/// reads the names, before any entry's ReadData runs, so references between lists resolve.
	/// </summary>
	public abstract class InfoBase
	{
		public int miType = -1;
		public string mzType = string.Empty;

		/// <summary>
		/// Reads the entry's fields from its XML node, one child element per field.
		/// </summary>
		public abstract void ReadData(XmlNode node, IInfos infos);
	}
}
