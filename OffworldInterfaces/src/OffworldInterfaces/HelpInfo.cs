using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Info that will be presented by the big unity help text window.
	/// </summary>
	public class HelpInfo
	{
		/// <summary>
		/// Null until assigned. There is no constructor or default text.
		/// </summary>
		public string strHelp;
	}
}
