/*
 * Runs end-to-end scenarios against the online service: sign-in, matchmaking with and without a
 * dedicated server, cancellation, match reporting read back through leaderboard and match detail,
 * and file storage. Each test instance writes its own state folder and a settings file that points
 * at it. Up to three peers start against that file. Dispose stops exactly the peers that were
 * started, then deletes the folder. Results are checked as the text event lines Peer produces,
 * such as "auth OK". Test parallelization is off for the whole assembly, so tests run one after
 * another.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TachyonNET.Tests
{
    /// <summary>
    /// 003 against the native stand-in. Each test gets a fresh service: a state folder of its own,
    /// named by the settings file passed to Tachyon.Initialize.
    /// </summary>
    public class OnlineServiceTests : IDisposable
    {
        /// <summary>
        /// Three distinct ids; the service names each player Player-&lt;id&gt;, as the assertions
        /// show.
        /// </summary>
        const ulong SteamA = 76561197960287931, SteamB = 76561197960287932, SteamS = 76561197960287933;

        /// <summary>
        /// A fresh GUID per test instance keeps the state folders of different tests apart.
        /// </summary>
        readonly string mDir = Path.Combine(Path.GetTempPath(), "tachyon-test-" + Guid.NewGuid().ToString("N"));
        readonly string mCfg;
        /// <summary>
        /// Slots are taken in order, by SignedIn or directly, and mStarted counts them, so at most
        /// three peers run per test.
        /// </summary>
        readonly PeerHandle[] mPeers = { new PeerHandle(0), new PeerHandle(1), new PeerHandle(2) };
        int mStarted;

        public OnlineServiceTests()
        {
            Directory.CreateDirectory(mDir);
            mCfg = Path.Combine(mDir, "tachyon.cfg");
            // The settings file only sets StateDir, so all service state lives under this test's
            // folder.
            File.WriteAllText(mCfg, "StateDir=" + mDir + "\n");
        }

        public void Dispose()
        {
            // Only started peers are stopped, and only after that is their state folder deleted.
            for (int i = 0; i < mStarted; ++i)
            {
                mPeers[i].Call("Stop");
            }
            Directory.Delete(mDir, true);
        }

        static string Ticket(ulong steamId)
        {
            // The id embedded in the ticket must match the id signing in; the first test shows a
            // ticket built for another id failing authentication.
            return "STUB-EAT1 480 " + steamId + " 01020304";
        }

        PeerHandle SignedIn(ulong steamId)
        {
            PeerHandle peer = mPeers[mStarted++];
            Assert.Equal("OK", peer.Call("Start", mCfg));
            // True only means the request was issued; the outcome arrives later as the auth event
            // line.
            Assert.True((bool)peer.Call("SignIn", steamId, Ticket(steamId)));
            PeerHandle.WaitFor("auth", peer);
            Assert.Equal("auth OK", peer.Last("auth"));
            return peer;
        }

        /// <summary>
        /// Two requests with the same filters, both accepted: returns them after MatchFound.
        /// </summary>
        void Paired(PeerHandle a, PeerHandle b, string host)
        {
            Assert.Equal("OK", a.Call("RequestMatch", host));
            Assert.Equal("OK", b.Call("RequestMatch", host));
            // Both peers must see the match proposal before either accepts; callers then wait for
            // MatchFound themselves.
            PeerHandle.WaitFor("status MatchNotification", a, b);
            Assert.Equal("OK", a.Call("Accept"));
            Assert.Equal("OK", b.Call("Accept"));
        }

        [Fact]
        public void SignInWithATicketGivesPersonaAndProfile_EmptyOrForeignTicketIsRefused()
        {
            PeerHandle a = SignedIn(SteamA);
            string persona = (string)a.Call("PersonaId");
            // A successful sign-in assigns a non-empty persona id.
            Assert.NotEqual(Guid.Empty.ToString(), persona);
            a.Call("RequestProfile");
            PeerHandle.WaitFor("profile", a);
            Assert.Equal("profile OK Player-" + SteamA + " " + persona, a.Last("profile"));

            PeerHandle b = mPeers[mStarted++];
            b.Call("Start", mCfg);
            // An empty ticket is refused at once: SignIn returns false because no call is issued.
            Assert.False((bool)b.Call("SignIn", SteamB, ""));
            // A ticket for SteamA presented as SteamB is issued but fails authentication, leaving
            // the persona id empty.
            Assert.True((bool)b.Call("SignIn", SteamB, Ticket(SteamA)));
            PeerHandle.WaitFor("auth", b);
            Assert.Equal("auth AuthenticationFailed", b.Last("auth"));
            Assert.Equal(Guid.Empty.ToString(), b.Call("PersonaId"));
        }

        [Fact]
        public void TwoRequestsArePairedAndBothToldMatchFoundAndMatchReady()
        {
            PeerHandle a = SignedIn(SteamA), b = SignedIn(SteamB);
            Paired(a, b, null);
            PeerHandle.WaitFor("status MatchFound", a, b);
            string foundA = a.Last("status MatchFound"), foundB = b.Last("status MatchFound");
            // The first requester, a, is host; b's line differs only in the host flag, so both
            // share the token, match id and player list.
            Assert.StartsWith("status MatchFound host=True", foundA);
            Assert.Equal(foundA.Replace("host=True", "host=False"), foundB);
            // Players are listed as name/provider id, a before b, joined by commas.
            Assert.Contains("Player-" + SteamA + "/" + SteamA + ",Player-" + SteamB + "/" + SteamB, foundA);

            // Only the host may announce connection information; the other player gets
            // UnauthorizedCaller.
            Assert.Equal("UnauthorizedCaller", b.Call("Announce", SteamB));
            Assert.Equal("OK", a.Call("Announce", SteamA));
            PeerHandle.WaitFor("status MatchReady", a, b);
            Assert.Equal("status MatchReady 0.0.0.0:0 " + SteamA, a.Last("status MatchReady"));
            Assert.Equal("status MatchReady 0.0.0.0:0 " + SteamA, b.Last("status MatchReady"));
        }

        [Fact]
        public void CancelledRequestIsNotPaired()
        {
            PeerHandle a = SignedIn(SteamA), b = SignedIn(SteamB);
            Assert.Equal("OK", a.Call("RequestMatch", (object)null));
            Assert.Equal("OK", a.Call("Cancel"));
            // A second Cancel finds no pending request.
            Assert.Equal("ResultNotFound", a.Call("Cancel"));
            Assert.Equal("OK", b.Call("RequestMatch", (object)null));
            PeerHandle.WaitFor("status QueueUpdate Canceled", a);
            PeerHandle.WaitFor("status QueueUpdate Started", b);
            // An extra pump after b's queue started confirms that no proposal came for b alone.
            b.Pump();
            Assert.Null(b.Last("status MatchNotification"));

            // A fresh request by a pairs with b's still-queued one.
            Assert.Equal("OK", a.Call("RequestMatch", (object)null));
            PeerHandle.WaitFor("status MatchNotification", a, b);
        }

        [Fact]
        public void DedicatedServerIsToldOfTheMatchHostsItAndReportsItComplete()
        {
            PeerHandle s = SignedIn(SteamS);
            s.Call("Register");
            PeerHandle.WaitFor("register", s);
            // Registration reports the server's address, first port and heartbeat period in
            // seconds.
            Assert.Equal("register OK 127.0.0.1:25001 5", s.Last("register"));
            PeerHandle a = SignedIn(SteamA), b = SignedIn(SteamB);

            Paired(a, b, "trusted");
            PeerHandle.WaitFor("server Match", s);
            // The third word of the server Match line is the match token.
            string token = s.Last("server Match").Split(' ')[2];
            // Hosting with that token makes the server the host; both players see host=False with
            // the same token.
            Assert.Equal("OK", s.Call("Host", token));
            PeerHandle.WaitFor("status MatchFound", a, b, s);
            Assert.StartsWith("status MatchFound host=True " + token, s.Last("status MatchFound"));
            Assert.StartsWith("status MatchFound host=False " + token, a.Last("status MatchFound"));
            Assert.Equal("OK", s.Call("Heartbeat"));

            Assert.Equal("OK", s.Call("AnnounceAddress", "127.0.0.1", 25001));
            PeerHandle.WaitFor("status MatchReady", a, b, s);
            // When a server endpoint was announced, the provider server id is 0.
            Assert.Equal("status MatchReady 127.0.0.1:25001 0", b.Last("status MatchReady"));

            Assert.Equal("OK", s.Call("Complete"));
            // The match id s recorded from its own MatchFound lets a read the detail, which is now
            // Complete.
            a.Call("RequestDetail", s.Call("MatchId"));
            PeerHandle.WaitFor("detail", a);
            Assert.StartsWith("detail OK Complete", a.Last("detail"));
        }

        [Fact]
        public void ReportedResultCountsOnceOnTheLeaderboardAndIsReadBackThroughTheAttributes()
        {
            PeerHandle a = SignedIn(SteamA), b = SignedIn(SteamB);
            Paired(a, b, null);
            PeerHandle.WaitFor("status MatchFound", a, b);
            a.Call("RequestPage", true);
            PeerHandle.WaitFor("page", a);
            // Before any report, a's own page is empty, leaving only the trailing space.
            Assert.Equal("page OK ", a.Last("page"));

            a.Call("Report", true);
            b.Call("Report", false);
            a.Call("RequestPage", false);
            b.Call("RequestPage", true);
            a.Call("RequestDetail", a.Call("MatchId"));
            // Waiting for "page OK P" skips pages that have no rankings yet.
            PeerHandle.WaitFor("page OK P", a, b);
            PeerHandle.WaitFor("detail", a);
            // The match counts once per player even though both players reported it.
            Assert.Equal("page OK Player-" + SteamA + "=1/0 Player-" + SteamB + "=0/1", a.Last("page"));
            Assert.Equal("page OK Player-" + SteamB + "=0/1", b.Last("page"));
            // The detail holds the match string attribute and each player's result attribute, in
            // player order.
            Assert.Equal("detail OK Complete type=type:standard results=result:1,result:-1", a.Last("detail"));
        }

        [Fact]
        public void StoredFileIsDownloadedByAnotherPlayer_NothingOfMineIsNotFound()
        {
            PeerHandle a = SignedIn(SteamA), b = SignedIn(SteamB);
            // A null id asks for Guid.Empty, which finds nothing.
            b.Call("Download", (object)null);
            a.Call("Upload", "replay", "turn 1: build");
            PeerHandle.WaitFor("upload", a);
            PeerHandle.WaitFor("download", b);
            Assert.Equal("download ResultNotFound ", b.Last("download"));
            Assert.StartsWith("upload OK ", a.Last("upload"));

            // The third word of the upload line is the storage id.
            b.Call("Download", a.Last("upload").Split(' ')[2]);
            PeerHandle.WaitFor("download OK", b);
            Assert.Equal("download OK replay turn 1: build", b.Last("download OK"));
        }
    }
}
