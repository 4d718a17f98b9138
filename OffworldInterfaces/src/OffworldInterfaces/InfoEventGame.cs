/*
 * Describes one game event: name, message and audio ids, integer settings for die rolls, message
 * delay, claims and event-state timing, an event state, and three integer lists indexed by
 * resource. ReadData reads the scalar entries first and the lists last. Each list read is given
 * the number of resource infos, so infos.resources() must already be filled before this record is
 * loaded.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Xml;

    public class InfoEventGame : InfoBase 
	{
		public int miDieRolls;
		public int miMessageDelay;
		public int miClaims;
		public int miEventStateDelay;
		public int miEventStateTime;
		public TextType meName = TextType.NONE;
		public TextType meMessage = TextType.NONE;
		public AudioTypeT meAudio = AudioTypeT.NONE;
		public EventStateType meEventState = EventStateType.NONE;
		/// <summary>
		/// One slot per resource info; with five resources loaded, readIntsByType is passed 5 as
		/// the count for each of these three lists.
		/// </summary>
		public List<int> maiResourceChange = new List<int>();
		public List<int> maiResourceTime = new List<int>();
		public List<int> maiResourceDelay = new List<int>();

		public EventGameType meType => (EventGameType) miType;

	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readType(node, "Name", ref meName);
			infos.readType(node, "Message", ref meMessage);
			infos.readType(node, "Audio", ref meAudio);
			infos.readInt(node, "iDieRolls", ref miDieRolls);
			infos.readInt(node, "iMessageDelay", ref miMessageDelay);
			infos.readInt(node, "iClaims", ref miClaims);
			infos.readInt(node, "iEventStateDelay", ref miEventStateDelay);
			infos.readInt(node, "iEventStateTime", ref miEventStateTime);
			infos.readType(node, "EventState", ref meEventState);
			infos.readIntsByType(maiResourceChange, infos.resources().Count, node, "ResourceChange");
			infos.readIntsByType(maiResourceTime, infos.resources().Count, node, "ResourceTime");
			infos.readIntsByType(maiResourceDelay, infos.resources().Count, node, "ResourceDelay");
		}
	}
}
