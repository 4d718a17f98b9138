/*
 * Data record for one resource: ReadData reads texts, asset strings, flags, integer values and a
 * buy sound, then one discovery sound per resource level. Scalars are stored as read; the sound
 * list is sized from infos at call time.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoResource : InfoBase 
	{
		public TextType meName = TextType.NONE;
		public TextType meShortName = TextType.NONE;
		public string mzAsset = string.Empty;
		public string mzInlineIcon = string.Empty;
		public bool mbTrade;
		public bool mbAuctionCreate;
		public int miMarketPrice;
		public int miGrowthPrice;
		public int miLaunchQuantity;
		public int miLaunchCost;
		public int miAppearanceProb;
		public int miShipment;
		public AudioTypeT meBuyAudio = AudioTypeT.NONE;
		/// <summary>
		/// Filled in place by readTypesByType with the count infos.resourceLevels() gives when
		/// ReadData runs, so it follows the resource level set, not the resources.
		/// </summary>
		public List<AudioTypeT> maeAudioDiscovered = new List<AudioTypeT>();

		public ResourceType meType => (ResourceType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "ShortName", ref meShortName);
			infos.readString(node, "zAsset", ref mzAsset);
			infos.readString(node, "zInlineIcon", ref mzInlineIcon);
			infos.readBool(node, "bTrade", ref mbTrade);
			infos.readBool(node, "bAuctionCreate", ref mbAuctionCreate);
			infos.readInt(node, "iMarketPrice", ref miMarketPrice);
			infos.readInt(node, "iGrowthPrice", ref miGrowthPrice);
			infos.readInt(node, "iLaunchQuantity", ref miLaunchQuantity);
			infos.readInt(node, "iLaunchCost", ref miLaunchCost);
			infos.readInt(node, "iAppearanceProb", ref miAppearanceProb);
			infos.readInt(node, "iShipment", ref miShipment);
			// BuyAudio is a single AudioTypeT, while the discovery sounds below are a list of the
			// same enum.
			infos.readType(node, "BuyAudio", ref meBuyAudio);
			// One sound per resource level.
			infos.readTypesByType(maeAudioDiscovered, infos.resourceLevels().Count, node, "AudioDiscovered");
		}
	}
}
