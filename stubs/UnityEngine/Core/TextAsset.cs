// Stand-in for the Unity engine's UnityEngine.TextAsset: a text file from the Resources folder (see Resources).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] mBytes;

		public TextAsset() { mBytes = new byte[0]; }

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			mBytes = bytes;
		}

		public byte[] bytes { get { return mBytes; } }

		public string text
		{
			get
			{
				int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}
}
