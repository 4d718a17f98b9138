/*
 * Wraps the 64-bit native call handle in its own type. Equality, hashing and the string form all
 * defer to the raw value. The explicit casts convert to and from the ulong that NativeInterop
 * uses.
 */
using System;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Handle of a pending native call. Its result arrives through a CallResult set to it; 0 is no call.
    ///</summary>
    public struct TachyonAPICall_t : IEquatable<TachyonAPICall_t>
    {
        public ulong m_TachyonAPICall;

        /// <summary>
        /// CallResult.Set treats this zero handle as no pending call and skips native registration
        /// for it.
        /// </summary>
        public static readonly TachyonAPICall_t Invalid = new TachyonAPICall_t(0);

        public TachyonAPICall_t(ulong value)
        {
            m_TachyonAPICall = value;
        }

        public override string ToString()
        {
            return m_TachyonAPICall.ToString();
        }

        public override bool Equals(object other)
        {
            // The type check keeps null, or a boxed value of another type, away from the unboxing
            // cast, so those compare unequal instead of throwing.
            return other is TachyonAPICall_t && this == (TachyonAPICall_t)other;
        }

        public override int GetHashCode()
        {
            return m_TachyonAPICall.GetHashCode();
        }

        public bool Equals(TachyonAPICall_t other)
        {
            return m_TachyonAPICall == other.m_TachyonAPICall;
        }

        public static bool operator ==(TachyonAPICall_t x, TachyonAPICall_t y)
        {
            return x.m_TachyonAPICall == y.m_TachyonAPICall;
        }

        public static bool operator !=(TachyonAPICall_t x, TachyonAPICall_t y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Explicit, so a ulong becomes a handle only through a visible cast, as in
        /// Tachyon.SteamAuthenticate and Tachyon.GetMyProfile.
        /// </summary>
        public static explicit operator TachyonAPICall_t(ulong value)
        {
            return new TachyonAPICall_t(value);
        }

        public static explicit operator ulong(TachyonAPICall_t that)
        {
            return that.m_TachyonAPICall;
        }
    }
}
