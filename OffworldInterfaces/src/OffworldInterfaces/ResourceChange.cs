using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Info structure that will play the scrolling resource numbers when a change event occurs.
	/// </summary>
	public class ResourceChange
	{
		public ResourceChange(ResourceType eResource, int iChange, int iTime, int iTimeOriginal, int iDelay)
		{
			meResource = eResource;
			miChange = iChange;
			miTime = iTime;
			miTimeOriginal = iTimeOriginal;
			miDelay = iDelay;
		}
		
		public ResourceType meResource;
		public int miChange;
		public int miTime;
		public int miTimeOriginal;
		public int miDelay;
	}
}
