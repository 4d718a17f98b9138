/*
 * Lets one routine both save and load: a caller runs the same sequence of Data calls with a writer
 * or with a reader, and the bytes line up only if that sequence is identical both ways. Scalar
 * overloads do the stream work. Enum overloads route through the int one, list and set overloads
 * through a count and per-element calls, and the Random overload through the int-list and int
 * overloads. On read, lists and sets are cleared and refilled in place, so callers keep the same
 * collection objects.
 */
namespace OffworldInterfaces
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;

	/// <summary>
	/// Each Data method takes an object that is either a BinaryWriter or a BinaryReader and writes
	/// or reads one value, so one method serves both directions of a format. If the object is
	/// neither, the call does nothing. The name labels the value for the reader of the code only;
	/// it is not stored. Enums are stored as 4-byte ints; variable-length lists and sets are stored
	/// as an int count followed by the values, fixed-count lists as exactly that many values.
	/// </summary>
	public static class SimplifyIO
	{
		public static void Data(object stream, ref int value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadInt32();
			}
		}

		public static void Data(object stream, ref bool value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadBoolean();
			}
		}

		public static void Data(object stream, ref sbyte value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadSByte();
			}
		}

		public static void Data(object stream, ref float value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadSingle();
			}
		}

		public static void Data(object stream, ref ulong value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadUInt64();
			}
		}

		/// <summary>
		/// BinaryWriter writes the string as a length prefix and its UTF-8 bytes, and throws on a
		/// null string, so value must be non-null when saving.
		/// </summary>
		public static void Data(object stream, ref string value, string name)
		{
			if (stream is BinaryWriter)
			{
				((BinaryWriter) stream).Write(value);
			}
			else if (stream is BinaryReader)
			{
				value = ((BinaryReader) stream).ReadString();
			}
		}

		public static void Data<T>(object stream, ref T value, string name) where T : struct, Enum
		{
			// When reading, the current value only fills iValue before it is overwritten.
			// Enum.ToObject does not check names: a stored 7 comes back as (T)7 even if T has no
			// member 7.
			int iValue = Convert.ToInt32(value);
			Data(stream, ref iValue, name);
			value = (T) Enum.ToObject(typeof(T), iValue);
		}

		public static void Data(object stream, ref List<int> value, string name)
		{
			// On write this is the list's own length; on read the int overload replaces it with
			// the stored count before the elements are read.
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			Data(stream, ref value, iCount, name);
		}

		public static void Data(object stream, ref List<int> value, int count, string name)
		{
			// Writing needs count <= value.Count, and only the first count elements go out: count
			// 3 over [5, 6, 7, 8] writes 5, 6, 7. Reading first resizes the list to count zeros so
			// the loop can assign by index.
			if (stream is BinaryReader)
			{
				value.Clear();
				value.AddRange(new int[count]);
			}
			for (int i = 0; i < count; i++)
			{
				// A list element cannot be passed by ref, so it goes through a local and is stored
				// back; on write the store changes nothing.
				int iValue = value[i];
				Data(stream, ref iValue, name);
				value[i] = iValue;
			}
		}

		public static void Data(object stream, ref List<bool> value, string name)
		{
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			Data(stream, ref value, iCount, name);
		}

		public static void Data(object stream, ref List<bool> value, int count, string name)
		{
			if (stream is BinaryReader)
			{
				value.Clear();
				value.AddRange(new bool[count]);
			}
			for (int i = 0; i < count; i++)
			{
				bool bValue = value[i];
				Data(stream, ref bValue, name);
				value[i] = bValue;
			}
		}

		/// <summary>
		/// Each inner list carries its own count, so rows may differ in length: [[true], [false,
		/// true]] writes 2, 1, true, 2, false, true.
		/// </summary>
		public static void Data(object stream, ref List<List<bool>> value, string name)
		{
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			if (stream is BinaryReader)
			{
				value.Clear();
				for (int i = 0; i < iCount; i++)
				{
					value.Add(new List<bool>());
				}
			}
			for (int i = 0; i < iCount; i++)
			{
				// The inner list is filled in place, so it need not be stored back.
				List<bool> abValues = value[i];
				Data(stream, ref abValues, name);
			}
		}

		public static void Data(object stream, ref List<sbyte> value, string name)
		{
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			if (stream is BinaryReader)
			{
				value.Clear();
				value.AddRange(new sbyte[iCount]);
			}
			for (int i = 0; i < iCount; i++)
			{
				sbyte iValue = value[i];
				Data(stream, ref iValue, name);
				value[i] = iValue;
			}
		}

		public static void Data(object stream, ref List<string> value, string name)
		{
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			if (stream is BinaryReader)
			{
				value.Clear();
				value.AddRange(new string[iCount]);
			}
			for (int i = 0; i < iCount; i++)
			{
				string zValue = value[i];
				Data(stream, ref zValue, name);
				value[i] = zValue;
			}
		}

		public static void Data<T>(object stream, ref List<T> value, string name) where T : struct, Enum
		{
			int iCount = value.Count;
			Data(stream, ref iCount, name);
			Data(stream, ref value, iCount, name);
		}

		public static void Data<T>(object stream, ref List<T> value, int count, string name) where T : struct, Enum
		{
			if (stream is BinaryReader)
			{
				value.Clear();
				value.AddRange(new T[count]);
			}
			for (int i = 0; i < count; i++)
			{
				T eValue = value[i];
				Data(stream, ref eValue, name);
				value[i] = eValue;
			}
		}

		public static void Data<T>(object stream, ref HashSet<T> value, string name) where T : struct, Enum
		{
			// HashSet enumeration order is unspecified, so equal sets may save in different
			// orders; reading gives the same members either way, and repeated stored values
			// collapse.
			List<T> aeValues = new List<T>(value);
			Data(stream, ref aeValues, name);
			if (stream is BinaryReader)
			{
				value.Clear();
				value.UnionWith(aeValues);
			}
		}

		/// <summary>
		/// A seeded System.Random keeps its whole state in its subtractive generator: 56 seeds and
		/// two positions. They are read and written through reflection on the runtime's fields, so
		/// a restored generator continues the same sequence.
		/// </summary>
		public static void Data(object stream, ref Random value, string name)
		{
			if (stream is BinaryReader && value == null)
			{
				// A placeholder whose state is entirely overwritten below.
				value = new Random(0);
			}
			if (!(stream is BinaryWriter) && !(stream is BinaryReader))
			{
				return;
			}
			const BindingFlags eFlags = BindingFlags.Instance | BindingFlags.NonPublic;
			object impl = typeof(Random).GetField("_impl", eFlags).GetValue(value);
			FieldInfo prngField = impl.GetType().GetField("_prng", eFlags);
			object prng = prngField.GetValue(impl);
			FieldInfo seedArrayField = prng.GetType().GetField("_seedArray", eFlags);
			FieldInfo nextField = prng.GetType().GetField("_inext", eFlags);
			FieldInfo nextpField = prng.GetType().GetField("_inextp", eFlags);

			// With 56 seeds the record is the list count, the 56 ints and the two positions: 59
			// ints, 236 bytes.
			List<int> aiSeeds = new List<int>((int[]) seedArrayField.GetValue(prng));
			int iNext = (int) nextField.GetValue(prng);
			int iNextp = (int) nextpField.GetValue(prng);
			Data(stream, ref aiSeeds, name);
			Data(stream, ref iNext, name);
			Data(stream, ref iNextp, name);

			if (stream is BinaryReader)
			{
				seedArrayField.SetValue(prng, aiSeeds.ToArray());
				nextField.SetValue(prng, iNext);
				nextpField.SetValue(prng, iNextp);
				// The generator state is a value type, so GetValue returned a boxed copy and the
				// SetValue calls above changed that copy; storing it back into the implementation
				// object makes the restore take effect.
				prngField.SetValue(impl, prng);
			}
		}
	}
}
