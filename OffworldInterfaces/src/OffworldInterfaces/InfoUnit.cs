/*
 * Stores one unit's data: its name text, a world-audio entry, an asset string, three integer
 * amounts and three flags. Each value comes from the XML element of the same name. A missing or
 * empty element leaves the field's initial value, so mzAsset stays empty and the integers stay
 * zero.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoUnit : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public WorldAudioType meWorldAudio = WorldAudioType.NONE;
		public string mzAsset = string.Empty;
		public int miGas;
		public int miMining;
		public int miMovement;
		public bool mbImmuneDestroy;
		public bool mbGroundUnit;
		public bool mbHideTeamColor;

		public UnitType meType => (UnitType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "WorldAudio", ref meWorldAudio);
			infos.readString(node, "zAsset", ref mzAsset);
			infos.readInt(node, "iGas", ref miGas);
			infos.readInt(node, "iMining", ref miMining);
			infos.readInt(node, "iMovement", ref miMovement);
			infos.readBool(node, "bImmuneDestroy", ref mbImmuneDestroy);
			infos.readBool(node, "bGroundUnit", ref mbGroundUnit);
			infos.readBool(node, "bHideTeamColor", ref mbHideTeamColor);
		}
	}
}
