/*
 * Wraps a native match-reporting library in two directions: reading a match attachment back
 * through numeric handles, and writing one match's data for transmission. The static Match helpers
 * fetch a match's detail struct and its integer, float and string attributes, plus the same for
 * each player index; most list reads use a two-pass size-then-fill call against native memory.
 * Match_t holds a reference on an attachment handle for its lifetime and caches each attribute set
 * the first time it is read, and Player_t does the same per player index. MatchReporting forwards
 * status, identification and attribute setters straight to native code, and Transmit returns a
 * call handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    /// <summary>
    /// Static readers over an attachment handle; every entry point runs the platform check before
    /// touching native code, and on failure returns the native TResult with its out value left
    /// empty or default-constructed.
    /// </summary>
    public static class Match
    {
        public static TachyonAPICall_t GetMatchDetail(System.Guid matchId)
        {
            NativeInterop.TestIfPlatformSupported();

            // The Guid is passed in its 16-byte array form, and the native return value is
            // reinterpreted as a call handle instead of a TResult.
            return (TachyonAPICall_t)NativeInterop.GetMatchDetail(matchId.ToByteArray());
        }

        public static TResult GetMatchAttachment(uint handle, out MatchAttachment_t report)
        {
            NativeInterop.TestIfPlatformSupported();

            IntPtr pointer = IntPtr.Zero;
            // The result pointer is filled only when the native call succeeds, so it is read only
            // on OK.
            TResult result = NativeInterop.GetMatchAttachment(handle, out pointer, 1);

            if (result == TResult.OK)
            {
                // PtrToStructure copies the native block into a managed value; the pointer itself
                // is not freed here.
                report = (MatchAttachment_t)Marshal.PtrToStructure(pointer, typeof(MatchAttachment_t));
            }
            else
            {
                // The out parameter must be assigned on every path, so a failed read yields a
                // default-constructed report.
                report = new MatchAttachment_t();
            }

            return result;
        }

        /// <summary>
        /// Reads integer attributes with a two-pass protocol: the first call sizes the key array,
        /// the second fills caller-allocated key pointer slots and returns a native pointer to
        /// packed 64-bit values.
        /// </summary>
        public static TResult GetAttributesInt(uint handle, out System.Collections.Generic.IDictionary<string, long> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            // Assigned before any native call so every early return still hands back a non-null,
            // empty dictionary.
            attributes = new System.Collections.Generic.Dictionary<string, long>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            // The names buffer is null on this pass, so the native side reports only the count and
            // is expected to answer BufferTooSmall.
            TResult result = NativeInterop.GetAttributesInt(handle, attributeNames, out attributeValues, ref attributeCount);

            // Any other status, OK included, ends the read here with the empty dictionary.
            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            // One pointer-sized slot per key; for example, 3 attributes on a 64-bit process need 3
            // * 8 = 24 bytes.
            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            // attributeCount is passed again by ref, so the second pass sees the capacity the
            // first pass reported.
            result = NativeInterop.GetAttributesInt(handle, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            // Index i walks both arrays in step, so key i pairs with value i.
            for (var i = 0; i < (long)attributeCount; ++i)
            {
                // Keys arrive as UTF-8 C strings; the marshaler decodes each into a managed
                // string.
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                // Key pointer i sits at names + i * IntPtr.Size, e.g. index 2 is at +16 on 64-bit
                // and +8 on 32-bit.
                var ptr = Marshal.ReadIntPtr(new IntPtr(attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                // Values are fixed 8-byte slots whatever the pointer size, so index 2 is always at
                // +16.
                var valueOffset = (long)attributeValues.ToInt64() + (long)(i * 8);
                var value = Marshal.ReadInt64(new IntPtr(valueOffset));

                // Indexer assignment means a repeated key keeps the last value read instead of
                // throwing.
                attributes[key] = value;
            }

            // Only the names buffer was allocated here; the values pointer came from the native
            // side and is not released by this method.
            Marshal.FreeHGlobal(attributeNames);

            return TResult.OK;
        }

        /// <summary>
        /// Same two-pass read as the integer version, but each 8-byte slot holds the raw bits of a
        /// double.
        /// </summary>
        public static TResult GetAttributesFloat(uint handle, out System.Collections.Generic.IDictionary<string, double> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            attributes = new System.Collections.Generic.Dictionary<string, double>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            TResult result = NativeInterop.GetAttributesFloat(handle, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            result = NativeInterop.GetAttributesFloat(handle, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            for (var i = 0; i < (long)attributeCount; ++i)
            {
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                var ptr = Marshal.ReadIntPtr(new IntPtr(attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                var valueOffset = (long)attributeValues.ToInt64() + (long)(i * 8);
                // The slot is read as a long first because the native buffer is addressed as
                // untyped 8-byte cells.
                var value = Marshal.ReadInt64(new IntPtr(valueOffset));
                // A bit-for-bit reinterpretation, not a numeric conversion: bits
                // 0x3FF0000000000000 become 1.0, not a huge integer.
                var d = BitConverter.Int64BitsToDouble(value);
                attributes[key] = d;
            }

            Marshal.FreeHGlobal(attributeNames);

            return TResult.OK;
        }

        /// <summary>
        /// String variant of the two-pass read: here both the key and value pointer arrays are
        /// allocated by this method, and the native side writes string pointers into each.
        /// </summary>
        public static TResult GetAttributesString(uint handle, out System.Collections.Generic.IDictionary<string, string> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            attributes = new System.Collections.Generic.Dictionary<string, string>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            // Both buffers are null on this pass, so only the count comes back.
            TResult result = NativeInterop.GetAttributesString(handle, attributeNames, attributeValues, ref attributeCount);

            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            // Values are pointers to UTF-8 strings too, so this array is sized the same as the key
            // array.
            attributeValues = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            result = NativeInterop.GetAttributesString(handle, attributeNames, attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            for (var i = 0; i < (long)attributeCount; ++i)
            {
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                var ptr = Marshal.ReadIntPtr(new IntPtr(attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                // Value pointer i shares the key's offset, since both arrays hold pointer-sized
                // entries.
                var valuePtr = Marshal.ReadIntPtr(new IntPtr(attributeValues.ToInt64() + offset));
                var value = (string)stringMarshaler.MarshalNativeToManaged(valuePtr);

                attributes[key] = value;
            }

            // Both arrays are released only after every string has been copied into managed
            // memory.
            Marshal.FreeHGlobal(attributeNames);
            Marshal.FreeHGlobal(attributeValues);

            return TResult.OK;
        }

        /// <summary>
        /// Per-player counterpart of GetMatchAttachment, selecting one player by zero-based index
        /// within the attachment.
        /// </summary>
        public static TResult GetMatchPlayerAttachment(uint handle, uint index, out MatchPlayerAttachment_t report)
        {
            NativeInterop.TestIfPlatformSupported();

            IntPtr pointer = IntPtr.Zero;
            TResult result = NativeInterop.GetMatchPlayerAttachment(handle, index, out pointer, 2);

            if (result == TResult.OK)
            {
                report = (MatchPlayerAttachment_t)Marshal.PtrToStructure(pointer, typeof(MatchPlayerAttachment_t));
            }
            else
            {
                report = new MatchPlayerAttachment_t();
            }

            return result;
        }

        /// <summary>
        /// Player integer attributes, read exactly as GetAttributesInt but with the player index
        /// passed to each native call.
        /// </summary>
        public static TResult GetPlayerAttributesInt(uint handle, uint index, out System.Collections.Generic.IDictionary<string, long> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            attributes = new System.Collections.Generic.Dictionary<string, long>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            TResult result = NativeInterop.GetPlayerAttributesInt(handle, index, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            result = NativeInterop.GetPlayerAttributesInt(handle, index, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            for (var i = 0; i < (long)attributeCount; ++i)
            {
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                // Same address as the other variants: names base plus i pointer widths.
                var ptr = Marshal.ReadIntPtr((IntPtr)((long)attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                var valueOffset = (long)attributeValues.ToInt64() + (long)(i * 8);
                var value = Marshal.ReadInt64(new IntPtr(valueOffset));

                attributes[key] = value;
            }

            Marshal.FreeHGlobal(attributeNames);

            return TResult.OK;
        }

        /// <summary>
        /// Player float attributes; raw 64-bit slots are reinterpreted as doubles as in
        /// GetAttributesFloat.
        /// </summary>
        public static TResult GetPlayerAttributesFloat(uint handle, uint index, out System.Collections.Generic.IDictionary<string, double> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            attributes = new System.Collections.Generic.Dictionary<string, double>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            TResult result = NativeInterop.GetPlayerAttributesFloat(handle, index, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            result = NativeInterop.GetPlayerAttributesFloat(handle, index, attributeNames, out attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            for (var i = 0; i < (long)attributeCount; ++i)
            {
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                var ptr = Marshal.ReadIntPtr(new IntPtr(attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                var valueOffset = (long)attributeValues.ToInt64() + (long)(i * 8);
                var value = Marshal.ReadInt64(new IntPtr(valueOffset));
                var d = BitConverter.Int64BitsToDouble(value);
                attributes[key] = d;
            }

            Marshal.FreeHGlobal(attributeNames);

            return TResult.OK;
        }

        /// <summary>
        /// Player string attributes; both pointer arrays are allocated, read and released here as
        /// in GetAttributesString.
        /// </summary>
        public static TResult GetPlayerAttributesString(uint handle, uint index, out System.Collections.Generic.IDictionary<string, string> attributes)
        {
            NativeInterop.TestIfPlatformSupported();

            attributes = new System.Collections.Generic.Dictionary<string, string>();

            IntPtr attributeNames = IntPtr.Zero;
            IntPtr attributeValues = IntPtr.Zero;
            uint attributeCount = 0;
            TResult result = NativeInterop.GetPlayerAttributesString(handle, index, attributeNames, attributeValues, ref attributeCount);

            if (result != TResult.BufferTooSmall)
            {
                return result;
            }

            attributeNames = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            attributeValues = Marshal.AllocHGlobal((int)attributeCount * IntPtr.Size);
            result = NativeInterop.GetPlayerAttributesString(handle, index, attributeNames, attributeValues, ref attributeCount);

            if (result != TResult.OK)
            {
                return result;
            }

            for (var i = 0; i < (long)attributeCount; ++i)
            {
                UTF8StringMarshaler stringMarshaler = new UTF8StringMarshaler();

                var offset = i * IntPtr.Size;
                var ptr = Marshal.ReadIntPtr(new IntPtr(attributeNames.ToInt64() + offset));
                var key = (string)stringMarshaler.MarshalNativeToManaged(ptr);

                var valuePtr = Marshal.ReadIntPtr(new IntPtr(attributeValues.ToInt64() + offset));
                var value = (string)stringMarshaler.MarshalNativeToManaged(valuePtr);

                attributes[key] = value;
            }

            Marshal.FreeHGlobal(attributeNames);
            Marshal.FreeHGlobal(attributeValues);

            return TResult.OK;
        }
    }

    /// <summary>
    /// One player's view of an attachment: the detail struct is read at construction, and each
    /// attribute set is fetched on first access and then cached.
    /// </summary>
    public class Player_t : IDisposable
    {
        uint m_attachmentHandle;
        uint m_index;

        IDictionary<string, long> m_ints;
        IDictionary<string, double> m_floats;
        IDictionary<string, string> m_strings;
        MatchPlayerAttachment_t m_detail;

        /// <summary>
        /// The detail is read eagerly and its TResult discarded, so a failed read leaves detail
        /// default-constructed.
        /// </summary>
        internal Player_t(uint attachmentHandle, uint index)
        {
            m_attachmentHandle = attachmentHandle;
            m_index = index;

            // Player_t itself adds no attachment reference; it only reads through the handle it
            // was given.
            Match.GetMatchPlayerAttachment(m_attachmentHandle, m_index, out m_detail);
        }

        public MatchPlayerAttachment_t detail
        {
            get
            {
                return m_detail;
            }
        }

        /// <summary>
        /// Fetched once; afterwards the cached dictionary is returned without another native call.
        /// </summary>
        public IDictionary<string, long> integerAttributes
        {
            get
            {
                if (m_ints == null)
                {
                    m_ints = new Dictionary<string, long>();
                    // On failure the reader still outputs an empty dictionary, which is cached, so
                    // the fetch is not retried.
                    Match.GetPlayerAttributesInt(m_attachmentHandle, m_index, out m_ints);
                }
                return m_ints;
            }
        }

        public IDictionary<string, double> floatAttributes
        {
            get
            {
                if (m_floats == null)
                {
                    m_floats = new Dictionary<string, double>();
                    Match.GetPlayerAttributesFloat(m_attachmentHandle, m_index, out m_floats);
                }
                return m_floats;
            }
        }

        public IDictionary<string, string> stringAttributes
        {
            get
            {
                if (m_strings == null)
                {
                    m_strings = new Dictionary<string, string>();
                    Match.GetPlayerAttributesString(m_attachmentHandle, m_index, out m_strings);
                }
                return m_strings;
            }
        }

        /// <summary>
        /// The finalizer path passes false, so cached dictionaries are left to the garbage
        /// collector.
        /// </summary>
        ~Player_t()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears cached dictionaries; no native resource is held here, so nothing is released
        /// on the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
        {
            if (itIsSafeToAlsoFreeManagedObjects)
            {
                if (m_ints != null)
                {
                    m_ints.Clear();
                }
                if (m_floats != null)
                {
                    m_floats.Clear();
                }
                if (m_strings != null)
                {
                    m_strings.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Owns one reference on an attachment handle from construction until Dispose or finalization,
    /// reading the match detail up front and attributes and players lazily.
    /// </summary>
    public class Match_t : IDisposable
    {
        uint m_attachmentHandle;

        IDictionary<string, long> m_ints;
        IDictionary<string, double> m_floats;
        IDictionary<string, string> m_strings;
        IList<Player_t> m_players;
        MatchAttachment_t m_detail;

        public Match_t(uint attachmentHandle)
        {
            // Zero is rejected because Dispose uses zero to mark the reference as already
            // released.
            if (attachmentHandle == 0)
            {
                throw new ArgumentException("attachmentHandle");
            }

            m_attachmentHandle = attachmentHandle;
            // The reference is taken before the first read and is balanced by the single
            // RemoveAttachmentReference in Dispose.
            NativeInterop.AddAttachmentReference(m_attachmentHandle);

            // The read status is discarded; on failure detail stays default-constructed.
            Match.GetMatchAttachment(m_attachmentHandle, out m_detail);
        }

        public IDictionary<string, long> integerAttributes
        {
            get
            {
                if (m_ints == null)
                {
                    m_ints = new Dictionary<string, long>();
                    Match.GetAttributesInt(m_attachmentHandle, out m_ints);
                }
                return m_ints;
            }
        }

        public IDictionary<string, double> floatAttributes
        {
            get
            {
                if (m_floats == null)
                {
                    m_floats = new Dictionary<string, double>();
                    Match.GetAttributesFloat(m_attachmentHandle, out m_floats);
                }
                return m_floats;
            }
        }

        public IDictionary<string, string> stringAttributes
        {
            get
            {
                if (m_strings == null)
                {
                    m_strings = new Dictionary<string, string>();
                    // A failed read caches an empty dictionary, so later accesses return it
                    // without retrying.
                    Match.GetAttributesString(m_attachmentHandle, out m_strings);
                }
                return m_strings;
            }
        }

        public MatchAttachment_t detail
        {
            get
            {
                return m_detail;
            }
        }

        /// <summary>
        /// Built once from detail.playerCount; each Player_t reads its own detail during
        /// construction here.
        /// </summary>
        public IList<Player_t> players
        {
            get
            {
                if (m_players == null)
                {
                    m_players = new List<Player_t>();
                    // Indexes run 0 to playerCount - 1; a count of 3 creates players 0, 1 and 2.
                    for (uint i = 0; i < m_detail.playerCount; ++i)
                    {
                        m_players.Add(new Player_t(m_attachmentHandle, i));
                    }
                }
                return m_players;
            }
        }

        ~Match_t()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs from both Dispose and the finalizer, so the native reference is released on either
        /// path.
        /// </summary>
        protected virtual void Dispose(bool itIsSafeToAlsoFreeManagedObjects)
        {
            if (m_attachmentHandle != 0)
            {
                NativeInterop.RemoveAttachmentReference(m_attachmentHandle);
                // Zeroing the handle makes a second Dispose, or the finalizer after Dispose, skip
                // the release.
                m_attachmentHandle = 0;
            }

            // Managed dictionaries are touched only on explicit Dispose, since during finalization
            // they may already be collected.
            if (itIsSafeToAlsoFreeManagedObjects)
            {
                if (m_ints != null)
                {
                    m_ints.Clear();
                }
                if (m_floats != null)
                {
                    m_floats.Clear();
                }
                if (m_strings != null)
                {
                    m_strings.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Write-side API: each call runs the platform check and then forwards its arguments unchanged
    /// to native code, returning its status.
    /// </summary>
    public static class MatchReporting
    {
        /// <summary>
        /// Shared attribute key names for use with the AddAttribute and AddPlayerAttribute calls.
        /// </summary>
        public static class Keys
        {
            public static readonly string MatchType = "type";
            public static readonly string MatchMapName = "map-name";
            public static readonly string MatchMapSize = "map-size";
            public static readonly string MatchDifficulty = "difficulty";
            public static readonly string PlayerFaction = "faction";
            public static readonly string PlayerResult = "result";
            public static readonly string PlayerScore = "score";
            public static readonly string PlayerTeam = "team";
            public static readonly string PlayerMatchRank = "match-rank";
            public static readonly string Duration = "duration";
        }

        public static TResult SetToken(string token)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.SetToken(token);
        }

        /// <summary>
        /// The Guid is sent as its 16-byte array form alongside the type string.
        /// </summary>
        public static TResult SetMatchIdentification(string type, System.Guid guid)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.SetMatchIdentification(type, guid.ToByteArray());
        }

        public static TResult SetStatus(MatchStatus status)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.SetStatus(status);
        }

        public static TResult SetMatchRanked(bool ranked)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.SetMatchRanked(ranked);
        }

        public static TResult AddAttributeString(string key, string value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddAttributeString(key, value);
        }

        public static TResult AddAttributeInt(string key, long value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddAttributeInt(key, value);
        }

        public static TResult AddAttributeFloat(string key, double value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddAttributeFloat(key, value);
        }

        public static TResult SetPlayerStatus(PersonaID_t persona, PlayerStatus status)
        {
            NativeInterop.TestIfPlatformSupported();

            // PersonaID_t is turned into bytes by its explicit conversion operator before crossing
            // to native code.
            return NativeInterop.SetPlayerStatus((byte[])persona, status);
        }

        public static TResult AddPlayerAttributeString(PersonaID_t persona, string key, string value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddPlayerAttributeString((byte[])persona, key, value);
        }

        public static TResult AddPlayerAttributeInt(PersonaID_t persona, string key, long value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddPlayerAttributeInt((byte[])persona, key, value);
        }

        public static TResult AddPlayerAttributeFloat(PersonaID_t persona, string key, double value)
        {
            NativeInterop.TestIfPlatformSupported();

            return NativeInterop.AddPlayerAttributeFloat((byte[])persona, key, value);
        }

        /// <summary>
        /// Unlike the setters, this returns a call handle cast from the native return value rather
        /// than a TResult.
        /// </summary>
        public static TachyonAPICall_t Transmit()
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.Transmit();
        }

        public class Experimental
        {
            public Experimental() { }
        }
    }
}
