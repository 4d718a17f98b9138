/*
 * Declares the managed entry points into the native tachyon_api library, plus three structs that
 * are handed to it by reference. Every import uses the Cdecl calling convention. Text crosses the
 * boundary through a UTF-8 custom marshaler, identifiers cross as 16-byte arrays, and raw memory
 * crosses as IntPtr values that the callers allocate and read themselves. Some functions return a
 * TResult directly. Others return a ulong, which is the same type that RegisterCallResult and
 * UnregisterCallResult accept as their apiCall argument. No managed wrapping happens here beyond
 * marshaling, so higher layers own buffers, pointers and result handling.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Contains the low-level interop definitions and helpers for use
    ///accessing the Tachyon native DLL.
    ///</summary>
    internal class NativeInterop
    {
        ///<summary> The dll name implementing the core calls </summary>
        internal const string TachyonDLL = "tachyon_api";

        /// <summary>
        /// Each string parameter names its custom marshaler by full type name, inside a string. The
        /// compiler therefore does not check that name, and renaming or moving that marshaler class
        /// only shows up at run time, when the first such call fails to find it. The same applies
        /// to every string parameter in this class.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult Initialize(uint tachyon_product_id, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string company, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string game, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string version, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string configFile);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Shutdown();

        /// <summary>
        /// Returns a TResult at once. The path string is marshaled for the duration of this call
        /// only.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetCachePath([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string path);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RunCallbacks();

        /// <summary>
        /// Unlike SetCachePath, this returns a ulong rather than a TResult, even though it also
        /// takes a single string.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SetCompatibilityVersion([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string version);

        /// <summary>
        /// The ticket array is passed as a pointer to its first element, so the native side learns
        /// its length only from size. Size must therefore describe at most ticket.Length bytes.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SteamAuthenticate(ulong steamId, byte[] ticket, uint size);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMyProfile();

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMyPersona();

        /// <summary>
        /// SizeConst = 16 matches the length of a GUID in byte form, so the byte array from
        /// Guid.ToByteArray fits. Every other 16-byte identifier parameter in this class is
        /// declared the same way.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetPersona([In][MarshalAs(UnmanagedType.LPArray ,SizeConst=16)] byte[] guid);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong FindPersonaForSteamId(ulong steamId);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetSteamProfileValidation(ulong steamId);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SetProfileEmail([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string email);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong SendValidationGiftEmail();

        /// <summary>
        /// This 16-byte parameter has no [In], unlike the others. A byte[] is blittable and is
        /// passed pinned rather than copied, so anything the native code writes into it is visible
        /// in the caller's array afterwards.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetPersonaId([MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);

        /// <summary>
        /// pCallback passes through as a raw pointer, and an IntPtr does not keep any managed
        /// object alive. Whatever it refers to must stay reachable until the matching unregister
        /// call.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegisterCallResult(IntPtr pCallback, ulong apiCall);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnregisterCallResult(IntPtr pCallback, ulong apiCall);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void RegisterCallback(IntPtr pCallback, uint callbackId);

        /// <summary>
        /// Unregistering takes only the id. Unlike UnregisterCallResult, no pointer is passed back.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnregisterCallback(uint callbackId);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult RequestAlerts([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string language);

        /// <summary>
        /// report receives a raw native pointer. Reading the data behind it, and the version it is
        /// requested in, are left to the caller.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetMatchAttachment(uint attachmentHandle, out IntPtr report, uint version);

        /// <summary>
        /// AddAttachmentReference and RemoveAttachmentReference take the same uint handle type that
        /// GetMatchAttachment and the attribute getters accept.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddAttachmentReference(uint handle);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult RemoveAttachmentReference(uint handle);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetTachyonServerIdentity();

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetLogCallbackLevel(LogLevel level);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SuppressEmailUI();

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddFilter([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);

        /// <summary>
        /// Data is passed without SizeConst, so size is the only length the native side receives
        /// and must not exceed data.Length.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddMatchData([MarshalAs(UnmanagedType.LPArray)] byte[] data, uint size);

        /// <summary>
        /// Along with the 16-byte league id, the team count and players per team are unsigned, so
        /// negative values cannot be expressed.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult RequestMatch([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] league, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, uint teamCount, uint playersPerTeam);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult HostMatch([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string token);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AcceptMatch();

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult CancelMatchRequest();

        /// <summary>
        /// The host address travels as a single 32-bit unsigned value and the port as a 16-bit
        /// unsigned value.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetMatchConnectionInformation(ulong steamId, uint hostIp, ushort hostPort);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetToken([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string token);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetMatchIdentification([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string type, [In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetStatus(MatchStatus status);

        /// <summary>
        /// MarshalAs I1 sends the bool as one byte. Without it, the default bool marshaling would
        /// pass a 4-byte value.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetMatchRanked([MarshalAs(UnmanagedType.I1)] bool ranked);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddAttributeString([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string key, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string value);

        /// <summary>
        /// The int and float attribute setters take 64-bit values (long and double), so no
        /// narrowing happens on the managed side.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddAttributeInt([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string key, long value);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddAttributeFloat([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")]  string key, double value);
        /// <summary>
        /// This and the three player-attribute setters that follow identify the player by a 16-byte
        /// persona id, passed in the same form as the other identifiers.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SetPlayerStatus([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, PlayerStatus status);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddPlayerAttributeString([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string value);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddPlayerAttributeInt([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, long value);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult AddPlayerAttributeFloat([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] personaId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string key, double value);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong Transmit();

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMatchDetail([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid);

        /// <summary>
        /// keys goes in as a raw pointer that the caller prepares. values comes back as a pointer
        /// written by the native side. count is ref, so the caller's value goes in and the native
        /// code can replace it on return.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetAttributesInt(uint attachmentHandle, IntPtr keys, out IntPtr values, ref uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetAttributesFloat(uint attachmentHandle, IntPtr keys, out IntPtr values, ref uint count);

        /// <summary>
        /// Here values is passed by value, not out, so the native side cannot hand back a new
        /// pointer through it. The caller supplies the memory values points at, unlike the int and
        /// float variants.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetAttributesString(uint attachmentHandle, IntPtr keys, IntPtr values, ref uint count);

        /// <summary>
        /// index selects a player within the attachment. The player attribute getters below follow
        /// the same out and ref pattern as the match-level getters, with index added.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetMatchPlayerAttachment(uint attachmentHandle, uint index, out IntPtr report, uint version);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetPlayerAttributesInt(uint attachmentHandle, uint index, IntPtr keys, out IntPtr values, ref uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetPlayerAttributesFloat(uint attachmentHandle, uint index, IntPtr keys, out IntPtr values, ref uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult GetPlayerAttributesString(uint attachmentHandle, uint index, IntPtr keys, IntPtr values, ref uint count);

        /// <summary>
        /// offset is a signed int here, while count is unsigned. ListLeagues and the other list
        /// calls below take an unsigned offset instead.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetLeaderboardPage([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetCurrentLeaderboardPage([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMyLeaderboardPage([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMyCurrentLeaderboardPage([In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string leaderboardType, int offset, uint count);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong GetMyMatchResultRanking([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] matchId);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ListLeagues(uint offset);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ListSeasons([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] leagueId, uint offset);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ListLeaderboards([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] seasonId, uint offset);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong ListActiveLeaderboards([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] leagueId, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string gameType, uint offset);

        /// <summary>
        /// localAgent is sent as one byte because of I1. RegisterServer returns a ulong, while
        /// UnregisterServer returns a TResult.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong RegisterServer([MarshalAs(UnmanagedType.I1)] bool localAgent);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult UnregisterServer();

        /// <summary>
        /// matches is a raw pointer to memory the caller has filled, and matchCount is the only
        /// element count the native side receives.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult SendHeartbeat(IntPtr matches, uint matchCount);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern TResult ReportMatchComplete([In][MarshalAs(UnmanagedType.LPArray, SizeConst = 16)] byte[] guid, [In][MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Jalmetro.TachyonNET.UTF8StringMarshaler")] string reason);


        /// <summary>
        /// Because of its I1 bool, the struct is not blittable, so ref makes the marshaler copy it
        /// to native memory and copy it back after the call. Its IntPtr fields are copied as plain
        /// values, and the memory they point at stays owned by the caller.
        /// </summary>
        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong UploadStorage(ref StorageUploadInfo_Internal_t info);

        [DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong DownloadStorage(ref StorageDownloadInfo_Internal_t info);

        /// <summary>
        /// Field order and types must match the native layout exactly. With Pack = 8 on a 64-bit
        /// process, size sits at offset 0 and 4 padding bytes follow it, so matchId lands at offset
        /// 8. Reordering or retyping any field shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct StorageUploadInfo_Internal_t
        {
            public uint size;
            /// <summary>
            /// These IntPtr fields are raw addresses. The caller must allocate and fill the memory
            /// they point to and keep it valid until the call returns.
            /// </summary>
            public IntPtr matchId;
            public IntPtr name;
            public Storage.StorageType type;
            public Storage.OnExistsOption onExists;
            public IntPtr buffer;
            /// <summary>
            /// bufferLength is 64-bit while size is 32-bit, so the buffer length is not limited by
            /// the uint width used for size.
            /// </summary>
            public ulong bufferLength;
            public IntPtr file;

            /// <summary>
            /// Marshaled as one byte by I1, so the struct ends with this byte plus the padding
            /// needed to reach a multiple of 8.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool deleteOnUpload;

        }
        /// <summary>
        /// Laid out under the same rules as the upload struct, so field order and types must again
        /// match the native declaration. It is passed by ref to DownloadStorage with the same
        /// copy-in, copy-out marshaling, because its bool is also non-blittable.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct StorageDownloadInfo_Internal_t
        {
            public uint size;
            public IntPtr matchId;
            /// <summary>
            /// personaId and storageId are raw pointers like matchId. Whatever they reference is
            /// allocated and freed by the caller.
            /// </summary>
            public IntPtr personaId;
            public IntPtr storageId;

            public IntPtr name;
            public Storage.StorageType type;

            /// <summary>
            /// Sent as one byte because of I1, like the other bool fields in this class.
            /// </summary>
            [MarshalAs(UnmanagedType.I1)]
            public bool returnStorageInMemory;
        }
		/// <summary>
		/// Has no bool field, so unlike the other two structs it is blittable. The ref argument to
		/// ListStorageContents can then be passed by pointing at the caller's struct directly
		/// rather than copying it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 8)]
		public struct StorageFilters_Internal_t
		{
            public uint size;
            public IntPtr matchId;
            public IntPtr personaId;
            public IntPtr name;
            public Storage.StorageType type;
            /// <summary>
            /// Despite their names, these fields hold UTC seconds since the Unix epoch, the bounds of
            /// a time range; 0 is no bound.
            /// </summary>
            public ulong startTimeLocal;
            public ulong endTimeLocal;
            /// <summary>
            /// offset and count are unsigned 32-bit values placed after the two 64-bit time fields.
            /// With Pack = 8 they share the struct's final 8 bytes.
            /// </summary>
            public uint offset;
            public uint count;
		}

		/// <summary>
		/// Takes the filter struct by ref and returns a ulong, the same type RegisterCallResult
		/// accepts as apiCall.
		/// </summary>
		[DllImport(TachyonDLL, CallingConvention = CallingConvention.Cdecl)]
		public static extern ulong ListStorageContents(ref StorageFilters_Internal_t filters);

        public static void TestIfPlatformSupported()
        {
        }
    }
}
