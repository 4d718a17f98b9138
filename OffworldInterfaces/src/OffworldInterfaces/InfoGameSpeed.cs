/*
 * Data record for one game speed, filled by ReadData from the XML node through infos.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoGameSpeed : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public int miSkipUpdates;
		public AudioTypeT mAudioSpeedUp = AudioTypeT.NONE;
		public AudioTypeT mAudioSpeedDown = AudioTypeT.NONE;

		public GameSpeedType meType => (GameSpeedType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readInt(node, "iSkipUpdates", ref miSkipUpdates);
			// Both sounds are AudioTypeT values, like the sound fields of other records here.
			infos.readType(node, "AudioSpeedUp", ref mAudioSpeedUp);
			infos.readType(node, "AudioSpeedDown", ref mAudioSpeedDown);
		}
	}
}
