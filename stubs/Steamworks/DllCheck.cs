// Stand-in for the Steamworks class DllCheck: checks that the native client libraries are the expected version.
// The stand-in has no native libraries, so there is no version that could differ.
namespace Steamworks
{
	public static class DllCheck
	{
		public static bool Test() { return true; }
	}
}
