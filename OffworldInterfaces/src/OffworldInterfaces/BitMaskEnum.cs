using System;

namespace OffworldInterfaces
{
	/// <summary>
	/// This is basically an extension class to the BitMask class, only this one can be generalized
	/// to accomodate any size enum class.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class BitMaskEnum<T> where T : struct, IComparable, IConvertible, IFormattable 
	{
		private BitMask data;

		public BitMaskEnum()
		{
			data = new BitMask();
		}

		public bool IsEmpty()
		{
			return data.IsEmpty();
		}

		public void Clear()
		{
			data.Clear();
		}

		public void SetBit(T bit, bool value)
		{
			// The enum's numeric value becomes the bit index, so its members must lie in 0 to 31.
			data.SetBit(Convert.ToInt32(bit), value);
		}

		public bool GetBit(T bit)
		{
			return data.GetBit(Convert.ToInt32(bit));
		}
	}
}
