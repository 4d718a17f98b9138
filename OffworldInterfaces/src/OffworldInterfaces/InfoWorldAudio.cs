/*
 * Stores one world-audio entry: an audio entry, a behavior string, a loop flag and a list of audio
 * entries. The list is replaced on every read and is built from the AudioFiles children's names,
 * in order.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

	public class InfoWorldAudio : InfoBase 
	{
		public AudioTypeT meAudio = AudioTypeT.NONE;
		public string mzBehavior = string.Empty;
		public bool mbLoop;
		public List<AudioTypeT> maeAudioFiles = new List<AudioTypeT>();

		public WorldAudioType meType => (WorldAudioType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Audio", ref meAudio);
			infos.readString(node, "zBehavior", ref mzBehavior);
			infos.readBool(node, "bLoop", ref mbLoop);
			infos.readTypeStrings(out maeAudioFiles, node, "AudioFiles");
		}
	}
}
