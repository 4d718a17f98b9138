/*
 * Gives tests process-wide handles on Peer objects keyed by index, stored in a static dictionary.
 * Index 0 is a Peer built in the test's own context; higher indexes load Peer through a
 * PeerContext over that index's own copy of the native library. Members are invoked by name
 * through reflection, and Pump appends reported events to Seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TachyonNET.Tests
{
    /// <summary>
    /// Drives a Peer by member name, in the test's own context (index 0) or in a PeerContext of its
    /// own (index 1, 2, ...; created once per process), and keeps every event it has reported.
    /// </summary>
    public class PeerHandle
    {
        /// <summary>
        /// A second handle with the same index drives the same peer, but its Seen list starts
        /// empty.
        /// </summary>
        static readonly Dictionary<int, object> sPeers = new Dictionary<int, object>();

        readonly object mPeer;
        public readonly List<string> Seen = new List<string>();

        public PeerHandle(int index)
        {
            if (!sPeers.TryGetValue(index, out mPeer))
            {
                if (index == 0)
                {
                    mPeer = new Peer();
                }
                else
                {
                    // Process id and index keep each copy's folder distinct.
                    string dir = Path.Combine(Path.GetTempPath(), "tachyon-peer-" + Environment.ProcessId + "-" + index);
                    Directory.CreateDirectory(dir);
                    string library = Path.Combine(dir, "libtachyon_api.so");
                    File.Copy(Path.Combine(AppContext.BaseDirectory, "libtachyon_api.so"), library, true);
                    var context = new PeerContext(library);
                    // Deleting here works only because the PeerContext constructor has already
                    // loaded the library.
                    Directory.Delete(dir, true);
                    var assembly = context.LoadFromAssemblyName(typeof(Peer).Assembly.GetName());
                    mPeer = Activator.CreateInstance(assembly.GetType(typeof(Peer).FullName));
                }
                sPeers[index] = mPeer;
            }
        }

        public object Call(string member, params object[] args)
        {
            // Matches by name alone, so an overloaded member makes GetMethod throw.
            return mPeer.GetType().GetMethod(member).Invoke(mPeer, args);
        }

        public void Pump()
        {
            Seen.AddRange((string[])Call("Pump"));
        }

        public string Last(string prefix)
        {
            return Seen.LastOrDefault(e => e.StartsWith(prefix));
        }

        /// <summary>
        /// Pumps every peer until each has reported an event starting with prefix.
        /// </summary>
        public static void WaitFor(string prefix, params PeerHandle[] peers)
        {
            // Stops after 200 rounds; each round pumps every peer, even those already satisfied.
            for (int i = 0; i < 200 && !peers.All(p => p.Last(prefix) != null); ++i)
            {
                foreach (var peer in peers)
                {
                    peer.Pump();
                }
            }
            // The first peer still lacking the event throws, listing everything it has seen.
            foreach (var peer in peers)
            {
                if (peer.Last(prefix) == null)
                {
                    throw new Exception("no '" + prefix + "' in: " + string.Join(" | ", peer.Seen));
                }
            }
        }
    }
}
