using OffworldInterfaces;

namespace OffworldInterfaces
{
	/// <summary>
	/// Class that helps set yes/no flags on various elements of the UI.
	/// Streamlined Bitflag class that stores the flag values in the int.
	/// </summary>
	public class BitMask
	{
		private int data;

		public BitMask()
		{ }

		public bool IsEmpty()
		{
			return (data == 0);
		}

		public void Clear()
		{
			data = 0;
		}

		public int GetRaw()
		{
			return data;
		}

		public void SetRaw(int data)
		{
			this.data = data;
		}

		/// <summary>
		/// Valid bits are 0 to 31, one per bit of the int.
		/// </summary>
		public void SetBit(int bit, bool value)
		{
			if (bit < 0 || bit > 31)
			{
				MAssert.Unimplemented();
			}

			if (value)
			{
				// The & 31 keeps the shift inside 0 to 31, so for example bit 33 lands on bit 1.
				data |= (1 << (bit & 31));
			}
			else
			{
				data &= ~(1 << (bit & 31));
			}
		}

		public bool GetBit(int bit)
		{
			if (bit < 0 || bit > 31)
			{
				MAssert.Unimplemented();
			}

			// For bit 31 this is int.MinValue. Comparing against toCheck, rather than testing for
			// a result above 0, keeps that bit correct.
			int toCheck = 1 << bit;
			return (data & toCheck) == toCheck;
		}
	}
}
