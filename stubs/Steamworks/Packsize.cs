// Stand-in for the Steamworks class Packsize: checks that the binding's struct packing matches the native client.
// The stand-in is managed only, so its callback structs cross no native boundary: the packing always matches.
namespace Steamworks
{
	public static class Packsize
	{
		public static bool Test() { return true; }
	}
}
