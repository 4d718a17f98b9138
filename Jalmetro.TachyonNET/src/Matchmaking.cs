/*
 * Wraps the native matchmaking calls and decodes their progress messages. Every public call runs
 * NativeInterop.TestIfPlatformSupported, then forwards to native and returns its immediate
 * TResult. Later progress reaches a Callback over StatusNotification_t during
 * Tachyon.RunCallbacks. CallbackDispatcher builds that wrapper and hands it the raw Internal
 * struct through Wrap. The typed views keep a reference to the wrapper and read the stored struct
 * on every property access. Each view is handed out only for the message type it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
    ///<summary>
    ///Matchmaking: a match request with filters, accepting, hosting and announcing where the match
    ///runs. All progress arrives as StatusNotification_t (callback id 2).
    ///</summary>
    public static class Matchmaking
    {
        /// <summary>
        /// Adds a filter to the next RequestMatch; only requests with the same filters are paired.
        /// </summary>
        public static TResult AddFilter(string key, string value)
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.AddFilter(key, value);
        }

        /// <summary>
        /// Queues a request in the primary league, on the game type's default leaderboard.
        /// </summary>
        public static TResult RequestMatch(string gameType, uint teamCount, uint playersPerTeam)
        {
            NativeInterop.TestIfPlatformSupported();
            // The league goes to native as the 16-byte array form of Tachyon.PrimaryGuid.
            return NativeInterop.RequestMatch(Tachyon.PrimaryGuid.ToByteArray(), gameType, null, teamCount, playersPerTeam);
        }

        public static TResult CancelMatchRequest()
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.CancelMatchRequest();
        }

        public static TResult AcceptMatch()
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.AcceptMatch();
        }

        /// <summary>
        /// A dedicated server takes the match named by the token of its ServerNotification.
        /// </summary>
        public static TResult HostMatch(string token)
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.HostMatch(token);
        }

        /// <summary>
        /// The host announces an address: hostIp holds the octets in memory order.
        /// </summary>
        public static TResult SetMatchConnectionInformation(uint hostIp, ushort hostPort)
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.SetMatchConnectionInformation(0, hostIp, hostPort);
        }

        /// <summary>
        /// The host announces itself by Steam id (peer-to-peer through Steam).
        /// </summary>
        public static TResult SetMatchConnectionInformation(ulong steamId)
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.SetMatchConnectionInformation(steamId, 0, 0);
        }

        /// <summary>
        /// CallbackDispatcher.Read creates this with the empty constructor and then calls Wrap.
        /// Before Wrap, wrapee is default: StatusType reads as Error and ErrorMessage reads as
        /// empty, because strings is null.
        /// </summary>
        public class StatusNotification_t : ICallWraper<Internal.StatusNotification_Internal_t>
        {
            private Internal.StatusNotification_Internal_t wrapee;

            /// <summary>
            /// Needed by Activator.CreateInstance in CallbackDispatcher.Read.
            /// </summary>
            public StatusNotification_t() {}
            public void Wrap(Internal.StatusNotification_Internal_t wrapee)
            {
                this.wrapee = wrapee;
            }

            public TResult Result { get { return wrapee.result; } }
            public StatusNotification_t.MessageType StatusType { get { return wrapee.responseType; } }
            /// <summary>
            /// Decodes the errorMessage offset for any message type. An offset of 2048 or more
            /// gives an empty string.
            /// </summary>
            public string ErrorMessage { get { return InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.errorMessage); } }

            /// <summary>
            /// The native int is marshaled straight into this enum, so the numbers must match
            /// native. An unlisted number still arrives, and none of the typed views below return
            /// data for it.
            /// </summary>
            public enum MessageType
            {
                Error = 0,
                QueueUpdate = 1,
                MatchNotification = 2,
                MatchFound = 3,
                MatchReady = 4,
                MatchTeamCancel = 5,
                MatchPlayerLeft = 6,
            }

            public UpdateData_t UpdateData
            {
                // Each access builds a new view, and any other message type gives null. Callers
                // check StatusType or test for null before reading.
                get { return this.StatusType == MessageType.QueueUpdate ? new UpdateData_t(this) : null; }
            }

            public MatchFoundData_t MatchFoundData
            {
                get { return this.StatusType == MessageType.MatchFound ? new MatchFoundData_t(this) : null; }
            }

            public MatchReadyData_t MatchReadyData
            {
                get { return this.StatusType == MessageType.MatchReady ? new MatchReadyData_t(this) : null; }
            }

            public class UpdateData_t
            {
                private StatusNotification_t _msg;

                internal UpdateData_t(StatusNotification_t msg)
                {
                    _msg = msg;
                }

                public UpdateStatus Status { get { return _msg.wrapee.update.status; } }

                /// <summary>
                /// Counts up from 0 implicitly: Started is 1, Restarted 2, Canceled 3, Ended 4 and
                /// Max 5. These must equal the native values.
                /// </summary>
                public enum UpdateStatus
                {
                    Unknown = 0,
                    Started,
                    Restarted,
                    Canceled,
                    Ended,
                    Max,
                }
            }

            public class MatchFoundData_t
            {
                private StatusNotification_t _msg;

                internal MatchFoundData_t(StatusNotification_t msg)
                {
                    _msg = msg;
                }

                public bool IsHost { get { return _msg.wrapee.found.isHost; } }
                public uint PlayerCount { get { return _msg.wrapee.found.playerCount; } }
                public string Token { get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.found.token); } }
                /// <summary>
                /// new Guid(byte[]) reads the first three groups little-endian. The string form can
                /// therefore differ from a plain hex dump of the 16 bytes.
                /// </summary>
                public Guid MatchId { get { return new Guid(_msg.wrapee.found.matchId); } }

                public IEnumerable<Player_t> Players
                {
                    get
                    {
                        var players = new List<Player_t>();
                        // Builds one Player_t per index, and each reads its raw entry only when a
                        // property is used. A PlayerCount of 3 gives indices 0, 1 and 2.
                        for (int i = 0; i < PlayerCount; ++i)
                        {
                            players.Add(new Player_t(_msg, i));
                        }
                        return players;
                    }
                }

                public class Player_t
                {
                    private StatusNotification_t _msg;
                    private int _idx;

                    internal Player_t(StatusNotification_t msg, int idx)
                    {
                        _msg = msg;
                        _idx = idx;
                    }

                    public string Name { get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.found.players[_idx].name); } }
                    public ulong ProviderId { get { return _msg.wrapee.found.players[_idx].providerId; } }
                    public PersonaID_t PersonaId { get { return new PersonaID_t(_msg.wrapee.found.players[_idx].personaId); } }
                }
            }

            public class MatchReadyData_t
            {
                private StatusNotification_t _msg;

                internal MatchReadyData_t(StatusNotification_t msg)
                {
                    _msg = msg;
                }

                // The address holds the octets in memory order, as RegisterServerResponse_t.IPAddress.
                public IPEndPoint ServerEndPoint { get { return new IPEndPoint(new IPAddress(BitConverter.GetBytes(_msg.wrapee.ready.ipAddress)), _msg.wrapee.ready.port); } }
                public ulong ProviderServerId { get { return _msg.wrapee.ready.providerServerId; } }
            }
        }

        /// <summary>
        /// Raw structs in native field order with 8-byte packing; sizes and order must match native
        /// exactly. CallbackDispatcher marshals these, and the public wrapper classes only read
        /// from them.
        /// </summary>
        public static class Internal
        {
            /// <summary>
            /// IdentityOf reads the id from this struct, not from the wrapper, because NativeTypeOf
            /// maps StatusNotification_t to it.
            /// </summary>
            [CallbackIdentity(2u)]
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct StatusNotification_Internal_t
            {
                public uint size;
                public uint type;
                public ulong call;
                public TResult result;
                public UInt32 attachmentHandle;

                public Matchmaking.StatusNotification_t.MessageType responseType;
                public ushort errorMessage;

                /// <summary>
                /// The three blocks follow one another rather than overlapping. The wrapper reads
                /// only the block that matches responseType.
                /// </summary>
                public UpdateData_t update;
                public MatchFoundData_t found;
                public MatchReadyData_t ready;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
                public byte[] strings;

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct UpdateData_t
                {
                    public Matchmaking.StatusNotification_t.UpdateData_t.UpdateStatus status;
                    public UInt32 queueSize;
                    public UInt32 secondsInQueue;
                }

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct MatchFoundData_t
                {
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                    public byte[] matchId;
                    public ushort token;
                    [MarshalAs(UnmanagedType.I1)]
                    public bool isHost;
                    public UInt32 playerCount;
                    /// <summary>
                    /// The marshaled array always has eight entries, whatever playerCount says.
                    /// Players reads only the first playerCount of them.
                    /// </summary>
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                    public Player_t[] players;
                }

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct Player_t
                {
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                    public byte[] personaId;
                    public UInt64 providerId;
                    /// <summary>
                    /// An offset into the outer strings block of the message, not into this entry.
                    /// </summary>
                    public ushort name;
                    public ushort team;
                }

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct MatchReadyData_t
                {
                    public UInt64 providerServerId;
                    /// <summary>
                    /// BitConverter.GetBytes returns the bytes in the machine's own order, which is
                    /// the memory order. ServerEndPoint therefore rebuilds the octets without
                    /// swapping.
                    /// </summary>
                    public UInt32 ipAddress;
                    public ushort port;
                }
            }
        }
    }
}
