/*
 * Wraps one service session behind methods that take and return only strings, bools and numbers,
 * so a test can drive it across load contexts. Start initializes the library with a settings file,
 * then registers one CallResult per asynchronous request kind plus the matchmaking and server
 * notification callbacks. Each later request method hands its call handle to the matching
 * CallResult. Nothing is delivered until Pump runs the library's callbacks, which append formatted
 * lines to mEvents; Pump then returns those lines and clears them. The MatchFound notification
 * stores the token, match id and players that Report, Heartbeat, Complete and MatchId use, so
 * those calls need a MatchFound first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Jalmetro.TachyonNET;

namespace TachyonNET.Tests
{
    /// <summary>
    /// One client (or dedicated server) of the online service, driven through 003's own API the way
    /// the game's TachyonManager drives it. Its results come back as short event lines from Pump.
    /// Members take and return only primitives, so a test can drive a Peer loaded in another load
    /// context, with its own copy of the native library (see PeerHandle).
    /// </summary>
    public class Peer
    {
        /// <summary>
        /// Event lines gathered by callbacks since the last Pump.
        /// </summary>
        readonly List<string> mEvents = new List<string>();
        /// <summary>
        /// Every registration made in Start, disposed and cleared in Stop.
        /// </summary>
        readonly List<IDisposable> mHandlers = new List<IDisposable>();
        CallResult<AuthenticationResponse_t> mAuth;
        CallResult<ProfileResponse_t> mProfile;
        CallResult<Server.RegisterServerResponse_t> mRegister;
        CallResult<Leaderboard.LeaderboardPageResponse_t> mPage;
        CallResult<MatchDetailResponse_t> mDetail;
        CallResult<Storage.UploadStorageResponse_t> mUpload;
        CallResult<Storage.DownloadStorageResponse_t> mDownload;
        /// <summary>
        /// The token, match id and players are all set from the latest MatchFound notification.
        /// </summary>
        string mToken;
        Guid mMatchId;
        List<PersonaID_t> mPlayers;

        public string Start(string cfgFile)
        {
            TResult result = Tachyon.Initialize(0, "Company", "Game", "1.0", cfgFile);
            // Each CallResult is created once here and given each new call handle later through
            // Set.
            mAuth = CallResult<AuthenticationResponse_t>.Create((r, f) => mEvents.Add("auth " + r.result));
            mProfile = CallResult<ProfileResponse_t>.Create((r, f) => mEvents.Add("profile " + r.result + " " + r.name + " " + r.personaId));
            mRegister = CallResult<Server.RegisterServerResponse_t>.Create((r, f) =>
                mEvents.Add("register " + r.Result + " " + r.IPAddress + ":" + r.Ports.First().Port + " " + r.HeartbeatPeriod.TotalSeconds));
            mPage = CallResult<Leaderboard.LeaderboardPageResponse_t>.Create(OnPage);
            mDetail = CallResult<MatchDetailResponse_t>.Create(OnDetail);
            mUpload = CallResult<Storage.UploadStorageResponse_t>.Create((r, f) => mEvents.Add("upload " + r.result + " " + r.storageId));
            mDownload = CallResult<Storage.DownloadStorageResponse_t>.Create((r, f) =>
                mEvents.Add("download " + r.result + " " + r.name + (r.result == TResult.OK ? " " + File.ReadAllText(r.dataFile) : "")));
            mHandlers.AddRange(new IDisposable[] { mAuth, mProfile, mRegister, mPage, mDetail, mUpload, mDownload,
                Callback<Matchmaking.StatusNotification_t>.Create(OnStatus), Server.RegisterForServerCallbacks(OnServer) });
            // Returns the Initialize result as text, for example "OK".
            return result.ToString();
        }

        public void Stop()
        {
            foreach (var handler in mHandlers)
            {
                handler.Dispose();
            }
            mHandlers.Clear();
            // Handlers are disposed before the library shuts down.
            Tachyon.Shutdown();
        }

        public string[] Pump()
        {
            // Callbacks fire inside RunCallbacks, which is where mEvents is filled.
            Tachyon.RunCallbacks();
            var events = mEvents.ToArray();
            mEvents.Clear();
            return events;
        }

        public bool SignIn(ulong steamId, string ticket)
        {
            // An empty ticket gives a zero-length buffer; the call then comes back Invalid, and
            // SignIn reports false, as the tests expect.
            byte[] bytes = Encoding.ASCII.GetBytes(ticket);
            var call = Tachyon.SteamAuthenticate(steamId, bytes, (uint)bytes.Length);
            mAuth.Set(call);
            return call != TachyonAPICall_t.Invalid;
        }

        public void RequestProfile() { mProfile.Set(Tachyon.GetMyProfile()); }
        public string PersonaId() { return Tachyon.GetPersonaId().ToString(); }

        public string RequestMatch(string host)
        {
            // Filters are added before the request, and a null host leaves the host filter out;
            // every request also filters on type 1v1.
            if (host != null)
            {
                Matchmaking.AddFilter("host", host);
            }
            Matchmaking.AddFilter("type", "1v1");
            return Matchmaking.RequestMatch("default", 2, 1).ToString();
        }

        public string Filter(string key, string value) { return Matchmaking.AddFilter(key, value).ToString(); }
        public string Accept() { return Matchmaking.AcceptMatch().ToString(); }
        public string Cancel() { return Matchmaking.CancelMatchRequest().ToString(); }
        public string Announce(ulong steamId) { return Matchmaking.SetMatchConnectionInformation(steamId).ToString(); }

        public string AnnounceAddress(string ip, int port)
        {
            return Matchmaking.SetMatchConnectionInformation(BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0), (ushort)port).ToString();
        }

        public void Register() { mRegister.Set(Server.RegisterServer(true)); }
        public string Heartbeat() { return Server.SendHeartbeat(mMatchId).ToString(); }
        public string Host(string token) { return Matchmaking.HostMatch(token).ToString(); }
        public string Complete() { return Server.ReportMatchComplete(mMatchId, "finished").ToString(); }
        public string MatchId() { return mMatchId.ToString(); }

        /// <summary>
        /// The report TachyonManager.EndOfGameUpdate sends: this player's result and the other's.
        /// </summary>
        public void Report(bool won)
        {
            // Needs a prior MatchFound to have set mToken and mPlayers.
            PersonaID_t me = Tachyon.GetPersonaId();
            MatchReporting.SetToken(mToken);
            MatchReporting.SetStatus(MatchStatus.Complete);
            MatchReporting.AddAttributeString("type", "standard");
            foreach (var player in mPlayers)
            {
                MatchReporting.SetPlayerStatus(player, PlayerStatus.Complete);
                // With won true, this player gets 1 and the other -1; with won false, this player
                // gets -1 and the other 1.
                MatchReporting.AddPlayerAttributeInt(player, "result", (player == me) == won ? 1 : -1);
            }
            MatchReporting.Transmit();
        }

        public void RequestPage(bool mine)
        {
            // mine asks for this player's page, which in the tests holds only their own row;
            // otherwise the general page from 0 with 10 is requested.
            mPage.Set(mine ? Leaderboard.GetMyCurrentLeaderboardPage("default", "standard", 0, 1)
                           : Leaderboard.GetCurrentLeaderboardPage("default", "standard", 0, 10));
        }

        public void Upload(string name, string text)
        {
            mUpload.Set(Storage.UploadStorage(new Storage.StorageUploadInfo { Name = name, Buffer = Encoding.UTF8.GetBytes(text) }));
        }

        public void Download(string storageId)
        {
            // A null id becomes Guid.Empty, which the service answers with ResultNotFound.
            mDownload.Set(Storage.DownloadStorage(new Storage.StorageDownloadInfo { StorageId = storageId == null ? Guid.Empty : Guid.Parse(storageId) }));
        }

        public void RequestDetail(string matchId) { mDetail.Set(Match.GetMatchDetail(Guid.Parse(matchId))); }

        void OnStatus(Matchmaking.StatusNotification_t n)
        {
            // Each listed type appends its own data; any other type logs only its name.
            string line = "status " + n.StatusType;
            switch (n.StatusType)
            {
            case Matchmaking.StatusNotification_t.MessageType.QueueUpdate:
                line += " " + n.UpdateData.Status;
                break;
            case Matchmaking.StatusNotification_t.MessageType.Error:
                line += " " + n.ErrorMessage;
                break;
            case Matchmaking.StatusNotification_t.MessageType.MatchFound:
                // Kept for Report and the server calls, which act on this match.
                mToken = n.MatchFoundData.Token;
                mMatchId = n.MatchFoundData.MatchId;
                mPlayers = n.MatchFoundData.Players.Select(p => p.PersonaId).ToList();
                line += " host=" + n.MatchFoundData.IsHost + " " + mToken + " " + mMatchId + " " +
                        string.Join(",", n.MatchFoundData.Players.Select(p => p.Name + "/" + p.ProviderId));
                break;
            case Matchmaking.StatusNotification_t.MessageType.MatchReady:
                line += " " + n.MatchReadyData.ServerEndPoint + " " + n.MatchReadyData.ProviderServerId;
                break;
            }
            mEvents.Add(line);
        }

        void OnServer(Server.ServerNotification_t n)
        {
            // MatchData is null for notifications without a match; otherwise the token and id
            // follow, so the token is the third word.
            mEvents.Add("server " + n.StatusType + (n.MatchData != null ? " " + n.MatchData.Token + " " + n.MatchData.Id : ""));
        }

        void OnPage(Leaderboard.LeaderboardPageResponse_t r, bool failure)
        {
            // Each ranking prints as name=wins/losses; an empty page still ends with a space after
            // the result.
            mEvents.Add("page " + r.Result + " " + string.Join(" ", r.Rankings.Select(x => x.Name + "=" + x.Data.SRP.Wins + "/" + x.Data.SRP.Losses)));
        }

        /// <summary>
        /// The attachment is read while the response still holds it, through Match_t.
        /// </summary>
        void OnDetail(MatchDetailResponse_t r, bool failure)
        {
            // On failure no attachment is read.
            if (r.result != TResult.OK)
            {
                mEvents.Add("detail " + r.result);
                return;
            }
            // The attachment is disposed as soon as it has been read.
            using (var match = new Match_t(r.attachmentHandle))
            {
                // Players are joined by commas, and each player's integer attributes by plus
                // signs.
                mEvents.Add("detail OK " + match.detail.status + " type=" + string.Join(",", match.stringAttributes.Select(a => a.Key + ":" + a.Value)) +
                            " results=" + string.Join(",", match.players.Select(p => string.Join("+", p.integerAttributes.Select(a => a.Key + ":" + a.Value)))));
            }
        }
    }
}
