/*
 * Audio entry: ReadData reads only the asset path, from the zAsset element.
 */
namespace OffworldInterfaces
{
	using System.Xml;

	public class InfoAudio : InfoBase 
	{
		public string mzAsset = string.Empty;

		public AudioTypeT meType => (AudioTypeT) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readString(node, "zAsset", ref mzAsset);
		}
	}
}
