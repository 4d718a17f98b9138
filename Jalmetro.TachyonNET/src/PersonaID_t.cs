using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
#if PLATFORM_X64 || PLATFORM_X86
    public struct PersonaID_t : IEquatable<PersonaID_t>, IComparable<PersonaID_t>
    {

        public Guid m_PersonaID;


        public PersonaID_t(Guid value)
        {
            m_PersonaID = value;
        }

        public PersonaID_t(byte[] value)
        {
            m_PersonaID = new Guid(value);
        }

        public static readonly PersonaID_t Invalid = new PersonaID_t(new Guid());

        public override string ToString()
        {
            return m_PersonaID.ToString();
        }

        public override bool Equals(object other)
        {
            return other is PersonaID_t && this == (PersonaID_t)other;
        }

        public override int GetHashCode()
        {
            return m_PersonaID.GetHashCode();
        }

        public byte[] ToByteArray()
        {
            return m_PersonaID.ToByteArray();
        }

        public bool Equals(PersonaID_t other)
        {
            return this.m_PersonaID == other.m_PersonaID;
        }

        public int CompareTo(PersonaID_t other)
        {
            return m_PersonaID.CompareTo(other.m_PersonaID);
        }

        public static bool operator ==(PersonaID_t x, PersonaID_t y)
        {
            return x.m_PersonaID == y.m_PersonaID;
        }

        public static bool operator !=(PersonaID_t x, PersonaID_t y)
        {
            return !(x == y);
        }

        public static explicit operator PersonaID_t(Guid value)
        {
            return new PersonaID_t(value);
        }

        public static explicit operator Guid(PersonaID_t that)
        {
            return that.m_PersonaID;
        }

        public static explicit operator byte[](PersonaID_t that)
        {
            return that.m_PersonaID.ToByteArray();
        }
    }

#endif
}
