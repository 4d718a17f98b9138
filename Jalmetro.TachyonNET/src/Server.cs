using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Net;
     
namespace Jalmetro.TachyonNET
{


#if PLATFORM_X64 || PLATFORM_X86
    public static partial class Server
    {
        static public Callback<ServerNotification_t> RegisterForServerCallbacks(Callback<ServerNotification_t>.DispatchDelegate callback)
        {
            return new Callback<ServerNotification_t>(callback);
        }

        static public TachyonAPICall_t RegisterServer(bool localAgent = true)
        {
            NativeInterop.TestIfPlatformSupported();
            return (TachyonAPICall_t)NativeInterop.RegisterServer(localAgent);
        }

        static public TResult UnregisterServer()
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.UnregisterServer();
        }

        static public TResult SendHeartbeat(Guid match)
        {
            if (match == Guid.Empty)
                return SendHeartbeat(new List<Guid>());
            else
                return SendHeartbeat(new Guid[] { match });
        }

        static public TResult SendHeartbeat(ICollection<Guid> matches)
        {
            NativeInterop.TestIfPlatformSupported();
            Guid[] _matches = new Guid[matches.Count];
            matches.CopyTo(_matches, 0);
            System.Runtime.InteropServices.GCHandle ppinned = new System.Runtime.InteropServices.GCHandle();
            try
            {
                ppinned = GCHandle.Alloc(_matches, GCHandleType.Pinned);
                IntPtr pinnedAddress = ppinned.AddrOfPinnedObject();
                return NativeInterop.SendHeartbeat(pinnedAddress, (uint)matches.Count);
            }
            finally
            {
                if (ppinned.IsAllocated)
                {
                    ppinned.Free();
                }
            }
        }

        static public TResult ReportMatchComplete(Guid match, string reason = "")
        {
            NativeInterop.TestIfPlatformSupported();
            return NativeInterop.ReportMatchComplete(match.ToByteArray(), reason);
        }

		public class ServerNotification_t : ICallWraper<Internal.ServerNotification_Internal_t>
		{
            private Internal.ServerNotification_Internal_t wrapee;

            internal ServerNotification_t(Internal.ServerNotification_Internal_t wrapee)
			{
				Wrap(wrapee);
			}
        	public ServerNotification_t() {}
        	public void Wrap(Internal.ServerNotification_Internal_t wrapee)
        	{
        		this.wrapee = wrapee;
		    }

            public TResult Result { get { return wrapee.result; } }
            public ServerNotification_t.MessageType StatusType { get { return wrapee.responseType; } }


            public enum MessageType
            {
                AgentConnectionFailed = 0,
                MatchNotification = 1,
                Shutdown = 2,
            }

            ServerNotification_t.MatchData_t _match = null;
            public ServerNotification_t.MatchData_t MatchData
            {
                get
                {
                    if (this.StatusType == ServerNotification_t.MessageType.MatchNotification)
                    {
                        if (this._match == null)
                            _match = new ServerNotification_t.MatchData_t(this);
                        return (_match);
                    }
                    return null;
                }
            }

            public class MatchData_t
            {
                private Server.ServerNotification_t _msg;

                internal MatchData_t(Server.ServerNotification_t msg)
                {
                    _msg = msg;
                }

                public string Token { get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.match.token); } }
                public Guid Id { get { return new Guid(_msg.wrapee.match.id); } }
            }
        }

        public class RegisterServerResponse_t : ICallWraper<Internal.RegisterServerResponse_Internal_t>
		{
			private Internal.RegisterServerResponse_Internal_t wrapee;

            internal RegisterServerResponse_t(Internal.RegisterServerResponse_Internal_t wrapee)
			{
				Wrap(wrapee);
			}
        	public RegisterServerResponse_t() {}
        	public void Wrap(Internal.RegisterServerResponse_Internal_t wrapee)
        	{
        		this.wrapee = wrapee;
		    }

		    public TResult Result { get { return wrapee.result; } }
            public IPAddress IPAddress { get { return new IPAddress(BitConverter.GetBytes(wrapee.ipAddress)); } }

            IDictionary<string, string> _parameters = null;
            public IDictionary<string, string> Parameters
            {
                get
                {
                    if (_parameters == null)
                    {
                        _parameters = new Dictionary<string, string>();
                        for (int i = 0; i < wrapee.parameterCount; ++i)
                        {
                            var key = InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.parameters[i].key);
                            var value = InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.parameters[i].value);

                            _parameters.Add(key, value);
                        }
                    }
                    return _parameters;
                }
            }

            public uint PortCount { get { return wrapee.portCount; } }
            IEnumerable<HostPort_t> _ports = null;
            public IEnumerable<HostPort_t> Ports
            {
                get
                {
                    if (_ports == null)
                    {
                        var ports = new List<HostPort_t>();
                        for (int i = 0; i < PortCount; ++i)
                        {
                            ports.Add(new HostPort_t(this, i));
                        }
                        _ports = ports;
                    }
                    return _ports;
                }
            }

            public TimeSpan HeartbeatPeriod { get { return TimeSpan.FromSeconds(this.wrapee.heartbeatPeriod); } }

            public class HostPort_t
            {
                private RegisterServerResponse_t _msg;
                private int _idx;

                internal HostPort_t(RegisterServerResponse_t msg, int idx)
                {
                    _msg = msg;
                    _idx = idx;
                }

                public int Port { get { return _msg.wrapee.ports[_idx].port; } }
                public ProtocolType Protocol { get { return _msg.wrapee.ports[_idx].protocol; } }


                public enum ProtocolType
                {
                    TCP = 0,
                    UDP,
                }
            }
        }


        public static class Internal
        {
            #region Callbacks

            [CallbackIdentity(209u)]
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct RegisterServerResponse_Internal_t
            {
                public uint size;
                public uint type;
                public ulong call;
                public TResult result;
                public UInt32 attachmentHandle;

                public UInt32 portCount;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                public HostPort_t[] ports;

                public UInt32 ipAddress;
                public UInt32 parameterCount;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                public StartupParameter_t[] parameters;

                public UInt32 heartbeatPeriod;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
                public byte[] strings;

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct HostPort_t
                {
                    public int port;
                    public Server.RegisterServerResponse_t.HostPort_t.ProtocolType protocol;
                }

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct StartupParameter_t
                {
                    public UInt16 key;
                    public UInt16 value;
                }
            }

            [CallbackIdentity(3u)]
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct ServerNotification_Internal_t
            {
                public uint size;
                public uint type;
                public ulong call;
                public TResult result;
                public UInt32 attachmentHandle;

                public Server.ServerNotification_t.MessageType responseType;

                public MatchData_t match;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
                public byte[] strings;

                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct MatchData_t
                {
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                    public byte[] id;
                    public ushort token;
                    private ushort reserved;
                }
            }

            #endregion
        }
    }

#endif
}
