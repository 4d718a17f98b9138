using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Jalmetro.TachyonNET
{
    /**
     * Provides functions used to access the leaderboards system. The leaderboard system contains one
     * data set per season. Each of those datasets contains all match results that belong to the respective
     * season grouped by leaderboard type. This means if a player finished a match that matched both a
     * leaderboard 'v1.' and ´v1.1.´ he will be ranked twice within this season: Once on his 'v1.'-ranking
     * and once on his 'v1.1.'-ranking.
     */
    public static class Leaderboard
    {

        /**
         * This function creates a leaderboard page request for the given season and leaderboardType.
         * The whole leaderboard system works based on competition seasons. After a season has ended
	     * a player will be linked to a final ranking for that season and a new season will be started
	     * which the player can use to compete for a better ranking.
	     * Within that season a leaderboardType marks all matches that count towards a player's leaderboard
	     * or season ranking.
	     * <para>
	     * In practice the results you get back depend a lot on what rules the mod defines. For a full
         * set of suggested rules please refer to 'tachyon/jalmetro_rules.lua'.
         * </para>
         * @param[in] seasonId
         * 	Identifies the season of interest to the player.
         * @param[in] leaderboardType
         * 	Contains the leaderboardType for which the client wants to retrieve the ranking.
         * @param[in] offset
         * 	This value defines which ranking entry should be returned first. E.g.: Passing in 0 means that
         * 	we want to retrieve the highest ranked person first. Passing in 10 returns the 11th ranked person
         * 	first.
         * @param[in] count
         * 	This values defines how many entries should be returned after the offset was applied.
         * @returns
         * 	This function returns an TachyonAPICall_t that can be used in conjunction with
         * 	<see cref="IsTachyonAPICallCompleted"/> to determine when the call is finished
         * 	and the result has arrived.
         */
        public static TachyonAPICall_t GetLeaderboardPage(Guid seasonId, string leaderboardType, int offset, uint count)
        {
            NativeInterop.TestIfPlatformSupported();
            return (TachyonAPICall_t)NativeInterop.GetLeaderboardPage(seasonId.ToByteArray(), leaderboardType, offset, count);
        }

        /**
         * This function is equivalent to <see cref="GetLeaderboardPage()"/> but assumes the season
         * to be the currently active season for the given gameType.
         */
        public static TachyonAPICall_t GetCurrentLeaderboardPage(string gameType, string leaderboardType, int offset, uint count)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.GetCurrentLeaderboardPage(gameType, leaderboardType, offset, count);
        }

        /**
         * This function is equivalent to <see cref="GetLeaderboardPage()"/> but retrieves a leaderboard page with the
         * player's position right in the middle. This means that he suffices to pass in a count of 10 to retrieve
         * the leaderboard information the client needs for the area around the player.
         * If the player has no ranking yet this function will return the same result as if the client had called
         * <see cref="GetLeaderboardPage()"/> with the same offset and count values,
         */
        public static TachyonAPICall_t GetMyLeaderboardPage(Guid seasonId, string leaderboardType, int offset, uint count)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.GetMyLeaderboardPage(seasonId.ToByteArray(), leaderboardType, offset, count);
        }

        /**
         * This function is equivalent to <see cref="GetCurrentLeaderboardPage()"/> but retrieves a leaderboard page with the
         * player's position right in the middle. This means that he suffices to pass in a count of 10 to retrieve
         * the leaderboard information the client needs for the area around the player.
         * If the player has no ranking yet this function will return the same result as if the client had called
         * <see cref="GetLeaderboardPage()"/> with the same offset and count values,
         */
        public static TachyonAPICall_t GetMyCurrentLeaderboardPage(string gameType, string leaderboardType, int offset, uint count)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.GetMyCurrentLeaderboardPage(gameType, leaderboardType, offset, count);
        }

        /**
         * This function creates a request for the current state of the leaderboards your client just submitted
         * results for.
         * There is no guarantee that the leaderboards created by a single match will have been fully calculated
         * as they my require multiple steps within the service. Calling this once might not return any data
         * depending on whether the service has analyzed the match or not. Calling this function multiple times
         * over a time interval of a few seconds should return all leaderboards the match should have been part of.
         */
        public static TachyonAPICall_t GetMyMatchResultRanking(Guid matchId)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.GetMyMatchResultRanking(matchId.ToByteArray());
        }

        /**
         * This function creates an API call that retrieves a list of leagues. The list will contain all leagues
         * that abide by the game this title connected to. Usually this should be less than 50 entries.
         * This function is intended to be used to retrieve the 'default league' for your game. Using this default
         * league will ensure that all the players will be part of the same populace when checking their ranks.
         */
        public static TachyonAPICall_t ListLeagues(uint offset = 0)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.ListLeagues(offset);
        }
        
        /**
         * This function creates an API call that retrieves a list of seasons that belong to the given league.
         * The list will be ordered by start date with the most current season first.
         */
        public static TachyonAPICall_t ListSeasons(uint offset = 0)
        {
            return ListSeasons(Tachyon.PrimaryGuid,offset);
        }

        /**
         * This function creates an API call that retrieves a list of seasons that belong to the given league.
         * The list will be ordered by start date with the most current season first.
         */
        public static TachyonAPICall_t ListSeasons(Guid leagueId, uint offset = 0)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.ListSeasons(leagueId.ToByteArray(), offset);
        }

        /**
         * This function creates an API call that retrieves a list of available leaderboards
         * for the given season. The list will be ordered alphabetically.
         */
        public static TachyonAPICall_t ListLeaderboards(Guid seasonId, uint offset = 0)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.ListLeaderboards(seasonId.ToByteArray(), offset);
        }

        /**
         * This function creates an API call that retrieves a list of available leaderboards
         * for the given league and gameType. The list will be ordered alphabetically.
         */
        public static TachyonAPICall_t ListActiveLeaderboards(Guid leagueId, string gameType, uint offset = 0)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.ListActiveLeaderboards(leagueId.ToByteArray(), gameType, offset);
        }

        /**
         * This function creates an API call that retrieves a list of available leaderboards
         * for the given game type. The list will be ordered alphabetically.
         */
        public static TachyonAPICall_t ListActiveLeaderboards(string gameType, uint offset = 0)
        {
            NativeInterop.TestIfPlatformSupported();

            return (TachyonAPICall_t)NativeInterop.ListActiveLeaderboards(Tachyon.PrimaryGuid.ToByteArray(), gameType, offset);
        }

        public interface IPackedStringObject
        {
            byte[] PackedStrings { get; }
        }

        public class Ranking_t
        {
            private Leaderboard.IPackedStringObject _stringObject;
            private Leaderboard.RuleType _ruleType;
            private Leaderboard.Internal.Ranking_t _ranking;

            internal Ranking_t(IPackedStringObject stringObject, Leaderboard.RuleType ruleType, Leaderboard.Internal.Ranking_t ranking)
            {
                _stringObject = stringObject;
                _ranking = ranking;
                _ruleType = ruleType;
            }

            /**
             * Retrieves the ragnking score. The interpretation of that value depends on the rulety type of the ranking.
             */
            public long Score {
                get { return _ranking.score; }
            }

            private SRPData_t _srp = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'SRP' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public SRPData_t SRP
            {
                get {
                    if (_srp == null && _ruleType == RuleType.SRP)
                    {
                        _srp = new SRPData_t(_stringObject, this);
                    }

                    return _srp;
                }
            }

            private SPSSData_t _spss = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'SPSS' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public SPSSData_t SPSS
            {
                get {
                    if (_spss == null && _ruleType == RuleType.SPSS)
                    {
                        _spss = new SPSSData_t(this);
                    }

                    return _spss;
                }
            }

            private CampaignData_t _campaign = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'Campaign' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public CampaignData_t Campaign
            {
                get {
                    if (_campaign == null && _ruleType == RuleType.Campaign)
                    {
                        _campaign = new CampaignData_t(this);
                    }

                    return _campaign;
                }
            }

            private EloData_t _elo = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'Elo' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public EloData_t Elo
            {
                get {
                    if (_elo == null && _ruleType == RuleType.ELO)
                    {
                        _elo = new EloData_t(this);
                    }
                    
                    return _elo;
                }
            }

            private HighScoreData_t _highScore = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'High Score' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public HighScoreData_t HighScore
            {
                get {
                    if (_highScore == null && _ruleType == RuleType.HighScore)
                    {
                        _highScore = new HighScoreData_t(this);
                    }
                    
                    return _highScore;
                }
            }

            private ValueSumData_t _sum = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'Value Sum' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public ValueSumData_t Sum
            {
                get {
                    if (_sum == null && _ruleType == RuleType.ValueSum)
                    {
                        _sum = new ValueSumData_t(this);
                    }
                    
                    return _sum;
                }
            }

            private ValueAverageData_t _average = null;
            /**
             * Retrieves the ranking information for a ranking that was calculted using the 'Value Average' rule type.
             * Check <see cref="RuleType"/> to determine whether this ranking uses this type of rule or not.
             */
            public ValueAverageData_t Average
            {
                get {
                    if (_average == null && _ruleType == RuleType.ValueAverage)
                    {
                        _average = new ValueAverageData_t(this);
                    }
                    
                    return _average;
                }
            }

            /**
             * This class represents the ranking data of an SRP-ranking. That type of ranking is similar to a
             * win-loss-tie ranking scheme. The SRP-calculation awards points for wins, deducts points for losses
             * and keeps the score the same when a game is ending in a tie. On top of that it uses the number
             * of wins/losses/ties to determine a 'bracket' rank. Meaning at least for 'bracketScore' number of
             * game results a player will have the ranking of his 'bracket'. A bracket ranking is necessary
             * when the total ranking is too close to tell the difference between two rankings. This is because
             * a bracket ranking of 4 is a higher ranking than a ranking in bracket 3.
             * 
             * The idea behind this ranking scheme is that game that are much lower or higher ranked than the current
             * players rank may only increase or decrease the scoring minorly but still improve or decrease the ranking.
             */
            public class SRPData_t
            {
                private Leaderboard.IPackedStringObject _stringObject;
                private Leaderboard.Ranking_t _ranking;

                internal SRPData_t(Leaderboard.IPackedStringObject stringObject, Leaderboard.Ranking_t ranking)
                {
                    _stringObject = stringObject;
                    _ranking = ranking;
                }


                /**
                 * Retrieves how many times the player won within this season/leaderboardType combination.
                 */
                public ushort Wins
                {
                    get { return _ranking._ranking.srp.wins; }
                }

                /**
                 * Retrieves how many times the player lost within this season/leaderboardType combination.
                 */
                public ushort Losses
                {
                    get { return _ranking._ranking.srp.losses; }
                }

                /**
                 * Retrieves how many times the player ended a game with a tie within this season/leaderboardType combination.
                 */
                public ushort Ties
                {
                    get { return _ranking._ranking.srp.ties; }
                }

                /**
                 * Retrieves an integer value that describes whether the player is currently winning (value is positive) or
                 * losing (value is negative) and how many times he won (or lost).
                 */
                public short CurrentStreak
                {
                    get { return _ranking._ranking.srp.currentStreak; }
                }

                /**
                 * Retrieves the maximum positive value <see cref="CurrentStreak"/> has reached for this season/leaderboardType
                 * combination.
                 */
                public ushort LongestWinStreak
                {
                    get { return _ranking._ranking.srp.longestWinStreak; }
                }

                /**
                 * Retrieves the maximum positive value <see cref="CurrentStreak"/> has reached for this season/leaderboardType
                 * combination (taking the negative values into account).
                 */
                public ushort LongestLossStreak
                {
                    get { return _ranking._ranking.srp.longestLossStreak; }
                }

                public string Bracket
                {
                    get { return InteropHelper.ConvertUTF8FromArray(_stringObject.PackedStrings, _ranking._ranking.srp.bracket); }
                }

                /**
                 * Returns how many games the player played with this rank.
                 */
                public byte BracketScore
                {
                    get { return _ranking._ranking.srp.bracketScore; }
                }

                /**
                 * Returns the maximum 'length' of this season/leaderboardType combination.
                 */
                public byte MaxBracketScore
                {
                    get { return _ranking._ranking.srp.maxBracketScore; }
                }

            }

            /**
             * This class represents the ranking data of an SPSS-ranking.
             */
            public class SPSSData_t
            {
                private Leaderboard.Ranking_t _ranking;

                internal SPSSData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public ushort Wins
                {
                    get { return _ranking._ranking.spss.wins; }
                }

                public ushort Losses
                {
                    get { return _ranking._ranking.spss.losses; }
                }

                public ushort Ties
                {
                    get { return _ranking._ranking.spss.ties; }
                }

                public short CurrentStreak
                {
                    get { return _ranking._ranking.spss.currentStreak; }
                }

                public ushort LongestWinStreak
                {
                    get { return _ranking._ranking.spss.longestWinStreak; }
                }

                public ushort LongestLossStreak
                {
                    get { return _ranking._ranking.spss.longestLossStreak; }
                }

                public uint Rank
                {
                    get { return _ranking._ranking.spss.rank; }
                }
            }

            /**
             * This class represents the ranking data of a campaign-ranking.
             */
            public class CampaignData_t
            {
                private Leaderboard.Ranking_t _ranking;
                internal CampaignData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public uint Rank
                {
                    get { return _ranking._ranking.campaign.rank; }
                }
            }

            /**
             * This class represents the ranking data of an Elo-ranking.
             */
            public class EloData_t
            {
                private Leaderboard.Ranking_t _ranking;
                internal EloData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public uint Rank
                {
                    get { return _ranking._ranking.elo.rank; }
                }
            }

            /**
             * This class represents the ranking data of a High Score ranking.
             */
            public class HighScoreData_t
            {
                private Leaderboard.Ranking_t _ranking;
                internal HighScoreData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public uint Rank
                {
                    get { return _ranking._ranking.highScore.rank; }
                }
            }

            /**
             * This class represents the ranking data of a Value Sum ranking.
             */
            public class ValueSumData_t
            {
                private Leaderboard.Ranking_t _ranking;
                internal ValueSumData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public uint Rank
                {
                    get { return _ranking._ranking.sum.rank; }
                }
            }

            /**
             * This class represents the ranking data of a Value Average ranking.
             */
            public class ValueAverageData_t
            {
                private Leaderboard.Ranking_t _ranking;
                internal ValueAverageData_t(Leaderboard.Ranking_t ranking)
                {
                    _ranking = ranking;
                }

                public uint Rank
                {
                    get { return _ranking._ranking.average.rank; }
                }
            }

        }

        /**
         * This class represents a response to a leaderboard page request. After calling <see cref="IsTachyonAPICallCompleted()"/>
         * and receiving 'true'. The client can use this class to retrieve the information contained in the response.
         */
        public class LeaderboardPageResponse_t : ICallWraper<Internal.LeaderboardPageResponse_t>, IPackedStringObject
        {
            internal Leaderboard.Internal.LeaderboardPageResponse_t wrapee;

            internal LeaderboardPageResponse_t(Leaderboard.Internal.LeaderboardPageResponse_t wrapee)
            {
                Wrap(wrapee);
            }

            /**
             * Initialize a new leaderboard page response object.
             */
            public LeaderboardPageResponse_t()
            {
            }

            public void Wrap(Internal.LeaderboardPageResponse_t wrapee)
            {
                this.wrapee = wrapee;
            }

            public byte[] PackedStrings
            {
                get { return wrapee.strings; }
            }

            /**
             * Result of the call. If it wasn't TResult.OK then it is up to you to either retry
             * or implement some other approach.
             *
             * Currently no conditions are defined that would require retries.
             */
            public TResult Result
            {
                get { return wrapee.result; }
            }

            /**
             * The season this ranking belongs to.
             */
            public Guid SeasonId
            {
                get { return new Guid(wrapee.seasonId); }
            }

            /**
             * The type of the leaderboard page (which rules did the ranking use).
             * This can be used in conjunction with the 'LeaderboardType'-string.
             */
            public string LeaderboardType
            {
                get { return InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.leaderboardType); }
            }

            /**
             * The ruletype of the leaderboard page, this defines how the leaderboard was determined and which subrecord
             * of Ranking_t that has to be used to retrieve the full ranking.
             */
            public RuleType RuleType
            {
                get { return wrapee.ruleType; }
            }

            private IList<PersonaRanking_t> _rankings = null;
            /**
             * Retrieves the information stored in the leaerboard. This does not include any playernames unless
             * the gameSever the game (title) is connected to does not mark them as protected. Otherwise
             * the only information the client has is the persona GUID used to receive the additional information.
             */
            public IList<PersonaRanking_t> Rankings
            {
                get {
                    if (_rankings == null)
                    {
                        _rankings = new List<PersonaRanking_t>();
                        for (int i = 0; i < wrapee.count; ++i )
                        {
                            _rankings.Add(new PersonaRanking_t(this, i));
                        }
                    }
                    return _rankings;
                }
            }

            /**
             * This class represents the ranking of one persona, Including the persona's GUID and, if allowed, the persona name.
             */
            public class PersonaRanking_t
            {
                private LeaderboardPageResponse_t _msg;
                private int _idx;

                internal PersonaRanking_t(LeaderboardPageResponse_t msg, int idx)
                {
                    _msg = msg;
                    _idx = idx;
                }

                private Ranking_t _data = null;
                /**
                 * Retrieves the actual information relevant to sort a persona for this leaderboard (for example score)
                 */
                public Ranking_t Data
                {
                    get {
                        if (_data == null)
                        {
                            _data = new Ranking_t(_msg, _msg.wrapee.ruleType, _msg.wrapee.rankings[_idx].data);
                        }
                        
                        return _data;
                    }
                }

                public Guid PersonaId
                {
                    get { return new Guid(_msg.wrapee.rankings[_idx].personaId); }
                }

                /**
                 * Retrieves the persona name if it is marked for your connected gameServer. You also need to set
                 * 'allowedFullPersonas' or 'allowedPersonas' to at least 'Known' within the connect credentials.
                 */
                public string Name
                {
                    get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.rankings[_idx].name); }
                }
            }
        }

        /**
         * This class represents a response to a players leaderboard request regarding the last match.
         * After calling <see cref="IsTachyonAPICallCompleted()"/> and receiving 'true'.
         * The client can use this class to retrieve the information contained in the response.
         */
        public class MatchResultRankingResponse_t : ICallWraper<Internal.MatchResultRankingResponse_t>, IPackedStringObject
        {
            internal Leaderboard.Internal.MatchResultRankingResponse_t wrapee;

            internal MatchResultRankingResponse_t(Leaderboard.Internal.MatchResultRankingResponse_t wrapee)
            {
                Wrap(wrapee);
            }

            /**
             * Initialize a new match result ranking response object.
             */
            public MatchResultRankingResponse_t()
            {
            }

            public void Wrap(Internal.MatchResultRankingResponse_t wrapee)
            {
                this.wrapee = wrapee;
            }

            public byte[] PackedStrings
            {
                get { return wrapee.strings; }
            }

            /**
             * Result of the call. If it wasn't TResult.OK then it is up to you to either retry
             * or implement some other approach.
             *
             * Currently no conditions are defined that would require retries.
             */
            public TResult Result
            {
                get { return wrapee.result; }
            }           

            /**
             * Retrieves the seasonId that was parsed from the match id.
             */
            public Guid SeasonId
            {
                get { return new Guid(wrapee.seasonId); }
            }

            private IList<LeaderboardRanking_t> _rankings = null;
            /**
             * The ranking information for the requests match.
             * If the service hasn't updated the leaderboards after that match this list will be empty.
             * You can check <see cref="LeaderboardRanking_t.Processed"/> on each LeaderboardRanking_t to check if the ranking has been updated.
             */
            public IList<LeaderboardRanking_t> Rankings
            {
                get {
                    if (_rankings == null)
                    {
                        _rankings = new List<LeaderboardRanking_t>();
                        for (int i = 0; i < wrapee.count; ++i)
                        {
                            _rankings.Add(new LeaderboardRanking_t(this, i));
                        }
                    }
                    return _rankings;
                }
            }

            public class LeaderboardRanking_t
            {
                private MatchResultRankingResponse_t _msg;
                int _idx;

                internal LeaderboardRanking_t(MatchResultRankingResponse_t msg, int idx)
                {
                    _msg = msg;
                    _idx = idx;
                }

                private Ranking_t _data = null;
                /**
                 * Retrieves the actual information relevant to sort a persona for this leaderboard (for example score).
                 * Only useable if the leaderboard has been processed.
                 */
                public Ranking_t Data
                {
                    get {
                        if (_data == null)
                        {
                            _data = new Ranking_t(_msg, RuleType, _msg.wrapee.rankings[_idx].data);
                        }
                        
                        return _data;
                    }
                }
                
                /**
                 * Retrieves type of the leaderboard (i.e. which rules did the ranking use).
                 */
                public RuleType RuleType
                {
                    get { return _msg.wrapee.rankings[_idx].ruleType; }
                }

                /**
                 * Retrieves the leaderboard type for display purposes. The type of display type is also part of the season struct
                 * to make sure the final ranking the client retrieves for a season comes with a display type this client might
                 * recognize.
                 */
                public string LeaderboardType
                {
                    get { return InteropHelper.ConvertUTF8FromArray(_msg.PackedStrings, _msg.wrapee.rankings[_idx].leaderboardType); }
                }

                /**
                 * If the player played a match but the service hasn't updated the leaderboards yet, this will be false.
                 * Polling the 'GetMyMatchResultRanking()' function call will after a few seconds (while the service processes the result)
                 * return the correct value for 'Processed' and the matching data.
                 */
                public bool Processed
                {
                    get { return _msg.wrapee.rankings[_idx].processed; }
                }
            }

        }

        /**
         * This class represents the count of leagues for a specific game which <see cref="T:ListLeagues"/> returns.
         */
        public class ListLeaguesResponse_t : ICallWraper<Internal.ListLeaguesResponse_t>
        {
            internal Leaderboard.Internal.ListLeaguesResponse_t wrapee;

            internal ListLeaguesResponse_t(Leaderboard.Internal.ListLeaguesResponse_t wrapee)
            {
                Wrap(wrapee);
            }

            /**
             * Initialize a new leagues response object.
             */
            public ListLeaguesResponse_t()
            {
            }

            public void Wrap(Internal.ListLeaguesResponse_t wrapee)
            {
                this.wrapee = wrapee;
            }

            /**
             * Result of the call. If it wasn't TResult.OK then it is up to you to either retry
             * or implement some other approach.
             *
             * Currently no conditions are defined that would require retries.
             */
            public TResult Result
            {
                get { return wrapee.result; }
            }

            /**
             * Retrieves the available league details down to name and identifier.
             */
            private IList<LeagueDetail_t> _leagues = null;
            public IList<LeagueDetail_t> Leagues
            {
                get {
                    if (_leagues == null)
                    {
                        _leagues = new List<LeagueDetail_t>();
                        for (int i = 0; i < wrapee.count; ++i)
                        {
                            _leagues.Add(new LeagueDetail_t(this, i));
                        }
                    }
                    
                    return _leagues;
                }
            }

            /**
             * The offset queried. Wont be necessary if there are less than 50 leagues.
             */
            public uint Offset
            {
                get { return wrapee.offset; }
            }

            /**
             * The amount of leagues that are available.
             */
            public uint TotalCount
            {
                get { return wrapee.totalCount; }
            }

            public class LeagueDetail_t
            {
                private ListLeaguesResponse_t _msg;
                private int _idx;

                internal LeagueDetail_t(ListLeaguesResponse_t msg, int idx)
                {
                    _msg = msg;
                    _idx = idx;
                }

                /**
                 * Unique identifier for the league
                 **/
                public Guid Id
                {
                    get { return new Guid(_msg.wrapee.leagues[_idx].id); }
                }

                /**
                 * Name of the league to be displayed.
                 */
                public string Name
                {
                    get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.leagues[_idx].name); }
                }
            }
        }

        /**
         * This class represents the details of a season.
         */
        public class SeasonDetail_t
        {
            private Leaderboard.IPackedStringObject _stringObject;
            private Leaderboard.Internal.SeasonDetail_t _detailObject;

            internal SeasonDetail_t(IPackedStringObject stringObject, Leaderboard.Internal.SeasonDetail_t detail)
            {
                _stringObject = stringObject;
                _detailObject = detail;
            }

            /**
             * Retrieves the start time of the season.
             */
            public DateTime StartTime
            {
                get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)_detailObject.startTime); }
            }

            /**
             * Retrieves the end time of the season. If a season has no EndTime (or has an EndTime that is bigger than 
             * DateTime.MaxValue) DateTime.MaxValue will be returned.
             */
            public DateTime EndTime
            {
                get {
                    if (_detailObject.endTime == ulong.MaxValue)
                    {
                        return DateTime.MaxValue;
                    }
                    return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((double)_detailObject.endTime);
                }
            }

            /**
             * You need this identifier for a lot of API calls, so note it down somewhere if you don't use it
             * immediately.
             */
            public Guid Identifier
            {
                get { return new Guid(_detailObject.id); }
            }

            /**
             * Returns the game type this season is about.
             */
            public string GameType
            {
                get { return InteropHelper.ConvertUTF8FromArray(_stringObject.PackedStrings, _detailObject.gameType); }
            }

            /**
             * Returns the 'display' name for the season. This can contain the season number or counter for
             * example.
             */
            public string Name
            {
                get { return InteropHelper.ConvertUTF8FromArray(_stringObject.PackedStrings, _detailObject.name); }
            }

            /**
             * Returns if the season is currently active
             */
            public bool IsActive
            {
                get { return _detailObject.isActive; }
            }
        }

        /**
         * This class represents the response to a 'list seasons' request. After calling <see cref="IsTachyonAPICallCompleted()"/>
         * and receiving 'true'. The client can use this class to retrieve the information contained in the response.
         */
        public class ListSeasonsResponse_t : ICallWraper<Internal.ListSeasonsResponse_t>, IPackedStringObject
        {
            internal Leaderboard.Internal.ListSeasonsResponse_t wrapee;

            internal ListSeasonsResponse_t(Leaderboard.Internal.ListSeasonsResponse_t wrapee)
            {
                Wrap(wrapee);
            }

            /**
             * Initialize a new seasons list.
             */
            public ListSeasonsResponse_t()
            {
            }


            public void Wrap(Internal.ListSeasonsResponse_t wrapee)
            {
                this.wrapee = wrapee;
            }

            public byte[] PackedStrings
            {
                get { return wrapee.strings; }
            }

            /**
             * Result of the call. If it wasn't TResult.OK then it is up to you to either retry
             * or implement some other approach.
             *
             * Currently no conditions are defined that would require retries.
             */
            public TResult Result
            {
                get { return wrapee.result; }
            }

            private IList<SeasonDetail_t> _seasons = null;
            /**
             * Retrieves season detail for all seasons known within this request.
             */
            public IList<SeasonDetail_t> Seasons
            {
                get {
                    if (_seasons == null)
                    {
                        _seasons = new List<SeasonDetail_t>();
                        for (int i = 0; i < wrapee.count; ++i)
                        {
                            _seasons.Add(new SeasonDetail_t(this, wrapee.seasons[i]));
                        }
                    }

                    return _seasons;
                }
            }

            /**
             * Retrieves the offset used for this request.
             */
            public uint Offset
            {
                get { return wrapee.offset; }
            }

            /**
             * Retrieves the count of seasons that exist. This doesn't necessarily mean that they are actually contained
             * in this response already. In production this might actually require multiple pages to be queried.
             * Multiple pages happen when there are more than 50 seasons known, reaching that amount will take some tme
             * however.
             */
            public uint TotalCount
            {
                get { return wrapee.totalCount; }
            }

            /**
             * Retrieves the league identifier this is related to.
             */
            public Guid LeagueId
            {
                get { return new Guid(wrapee.leagueId); }
            }

            /**
             * Retrieves the league name this is related to.
             */
            public string LeagueName
            {
                get { return InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.leagueName); }
            }

        }

        /**
         * This class represents the contains the leaderboards of one season for a game type.
         * After calling <see cref="IsTachyonAPICallCompleted()"/> and receiving 'true'.
         * The client can use this class to retrieve the information contained in the response.
         */
        public class ListLeaderboardsResponse_t : ICallWraper<Internal.ListLeaderboardsResponse_t>, IPackedStringObject
        {
            internal Leaderboard.Internal.ListLeaderboardsResponse_t wrapee;

            internal ListLeaderboardsResponse_t(Leaderboard.Internal.ListLeaderboardsResponse_t wrapee)
            {
                Wrap(wrapee);
            }

            /**
             * Initialize a new leaderboards response object.
             */
            public ListLeaderboardsResponse_t()
            {
            }

            public void Wrap(Internal.ListLeaderboardsResponse_t wrapee)
            {
                this.wrapee = wrapee;
            }

            public byte[] PackedStrings
            {
                get { return wrapee.strings; }
            }

            /**
             * Result of the call. If it wasn't TResult.OK then it is up to you to either retry
             * or implement some other approach.
             *
             * Currently no conditions are defined that would require retries.
             */
            public TResult Result
            {
                get { return wrapee.result; }
            }

            private SeasonDetail_t _season = null;
            /**
             * Retrieves the details of the seasons that these leaderboards are contained in.
             */
            public SeasonDetail_t Season
            {
                get {
                    if (_season == null)
                    {
                        _season = new SeasonDetail_t(this, wrapee.season);
                    }
                    
                    return _season;
                }
            }

            private IList<LeaderboardDetail_t> _leaderboards = null;
            /**
             * Retrieves the details of each leaderboard for that season.
             */
            public IList<LeaderboardDetail_t> Leaderboards
            {
                get {
                    if (_leaderboards == null)
                    {
                        _leaderboards = new List<LeaderboardDetail_t>();
                        for (int i = 0; i < wrapee.count; ++i)
                        {
                            _leaderboards.Add(new LeaderboardDetail_t(this, i));
                        }
                    }
                    
                    return _leaderboards;
                }
            }

            /**
             * Retrieves the offset used for this request.
             */
            public uint Offset
            {
                get { return wrapee.offset; }
            }

            /**
             * Retrieves the count of leaderboards that exist. This doesn't necessarily mean that they are actually
             * contained in this response already. In production this might actually require multiple pages to be queried.
             * Multiple pages happen when there are more than 50 leaderboards per season. This value is unlikely to be
             * above 20, so all leaderboards will probably be packed within one request.
             */
            public uint TotalCount
            {
                get { return wrapee.totalCount; }
            }

            public class LeaderboardDetail_t
            {
                private ListLeaderboardsResponse_t _msg;
                private int _idx;

                internal LeaderboardDetail_t(ListLeaderboardsResponse_t msg, int idx)
                {
                    _msg = msg;
                    _idx = idx;
                }

                /**
                 * Retrieves the rule type of this leaderboard
                 */
                public RuleType RuleType
                {
                    get { return _msg.wrapee.leaderboards[_idx].ruleType; }
                }

                /**
                 * Retrieves the type string of the leaderboard.
                 */
                public string LeaderboardType
                {
                    get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.leaderboards[_idx].leaderboardType); }
                }
            }
        }

        /**
         * An enumeration of known RuleTypes used with leaderboards.
         * Use this information in conjunction with <see cref="T:LeaderboardPageResponse_t.RuleType"/>
         * or <see cref="T:MatchResultRankingResponse_t.LeaderboardRanking_t.RuleType"/> to determine
         * which sub struct to use to determine the leaderboard information first.
         */
        public enum RuleType
        {
            /**
             * Unknown rule type (who created this leaderboard?)
             */
            Unknown = 0,

            /**
             * A leaderboard that uses the SRP rule.
             * Use <see cref="M:T:Leaderboard_t.SRP"/> to retrieve its data.
             */
            SRP = 1,
            
            /**
             * A leaderboard that uses the Elo rule.
             * Use <see cref="M:T:Leaderboard_t.Elo"/> to retrieve its data.
             */
            ELO = 2,

            /**
             * A leaderboard that uses the Simple Parallel (Total) Swiss rule.
             * Use <see cref="M:T:Leaderboard_t.SPSS"/> to retrieve its data.
             */
            SPSS = 3,

            /**
             * A leaderboard that uses the High Score rule.
             * Use <see cref="M:T:Leaderboard_t.HighScore"/> to retrieve its data.
             */
            HighScore = 4,

            /**
             * A leaderboard that uses the Campaign rule.
             * Use <see cref="M:T:Leaderboard_t.Campaign"/> to retrieve its data.
             */
            Campaign = 5,

            /**
             * A leaderboard that uses the Value Sum rule.
             * Use <see cref="M:T:Leaderboard_t.Sum"/> to retrieve its data.
             */
            ValueSum = 6,
            
            /**
             * A leaderboard that uses the Value Average rule.
             * Use <see cref="M:T:Leaderboard_t.Average"/> to retrieve its data.
             */
            ValueAverage = 7,
        }

        /**
         * Contains declaration of internal API structures
         * These are part of leaderboard IPC communication
         */
        public static class Internal
        {
            /**
             * Struct layout for an SPSS-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct SPSSData_t
            {
                public ushort wins;
                public ushort losses;
                public ushort ties;
                public short currentStreak;
                public ushort longestWinStreak;
                public ushort longestLossStreak;
                private ushort _reserved1;
                private ushort _reserved2;
                public uint rank;
            };

            

            /**
             * Struct layout for an Campaign-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct CampaignData_t
            {
                public uint rank;
            };

            /**
             * Struct layout for an Elo-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct EloData_t
            {
                public uint rank;
            };

            /**
             * Struct layout for a HighScore-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct HighScoreData_t
            {
                public uint rank;
            };

            /**
             * Struct layout for a value sum-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct ValueSumData_t
            {
                public uint rank;
            };

            /**
             * Struct layout for an average value-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct ValueAverageData_t
            {
                public uint rank;
            };

            /**
             * Struct layout for a full ranking-entry
             * First use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Explicit)]
            public struct Ranking_t
            {
                /**
                 * First there is the score of the rank. For ranking schemes
                 * that don't use scores the ranking will always be 0.
                 */
                [FieldOffset(0)]
                public Int64 score;

                /**
                 * Next up is the additional, ranking-scheme dependant data.
                 * The ranking scheme used should be-carefully communicated
                 * by the service and should be a good way of figuring out
                 * what structure the client needs. Otherwise the client
                 * might try to read structures that don't even exist.
                 *
                 * The client should install an expection handler that treats
                 * access violations (reading from an invalid address) gracefully.
                 */
                [FieldOffset(8)]
                public Leaderboard.Internal.SRPData_t srp;

                [FieldOffset(8)]
                public Leaderboard.Internal.SPSSData_t spss;

                [FieldOffset(8)]
                public Leaderboard.Internal.CampaignData_t campaign;

                [FieldOffset(8)]
                public Leaderboard.Internal.EloData_t elo;

                [FieldOffset(8)]
                public Leaderboard.Internal.HighScoreData_t highScore;
                
                [FieldOffset(8)]
                public Leaderboard.Internal.ValueSumData_t sum;

                [FieldOffset(8)]
                public Leaderboard.Internal.ValueAverageData_t average;

                [FieldOffset(28)]
                private uint _reserved;
            };

            /**
             * Struct layout for an SRP-ranking-entry. In order to use that entry
             * Use <see cref="RuleType"/> to find out which sub-structure has to be used with
             * <see cref="Ranking_t"/> structure instead.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct SRPData_t
            {
                public ushort wins;
                public ushort losses;
                public ushort ties;
                public short currentStreak;
                public ushort longestWinStreak;
                public ushort longestLossStreak;
                private ushort _reserved1;
                private ushort _reserved2;
                public ushort bracket;
                public byte bracketScore;
                public byte maxBracketScore;
                
            };


            /**
             * Leaderboard sub rule description for a season
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            public struct SeasonDetail_t
            {
                /**
                 * Start time of this season
                 */
                public ulong startTime;
                /**
                 * End time of this season. -1 means the season has no end time. - Can also mean that the season is incorrectly
                 * configured.
                 */
                public ulong endTime;
                /**
                 * Season identifier
                 **/
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                public byte[] id;
                /**
                 * Name of game type that this season is about.
                 */
                public ushort gameType;
                /**
                 * Name of the season. This is often NOT the season type but some name calculated from start time, number of season, ...
                 */
                public ushort name;
                /**
                 * Marker used in the service logic to determine whether this season is currently active or not. Used
                 * to automatically start a new season after one season ends. There should always be exactly one active
                 * season per game type.
                 */
                [MarshalAs(UnmanagedType.I1)]
                public bool isActive;
            }


            /**
             * Result of current leaderboard page retrieval FROM Service TO Client.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            [CallbackIdentity(207)]
            public struct LeaderboardPageResponse_t
            {
                /**
                 * Struct layout for a persona's leaderboard page-entry.
                 */
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct PersonaRanking_t
                {
                    /**
                     * Sorting identifier.
                     */
                    public Leaderboard.Internal.Ranking_t data;
                    /**
                     * The persona identifier.
                     **/
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                    public byte[] personaId;
                    /**
                     * Pending persona name
                     */
                    public ushort name;
                    private ushort _reserved1;
                    private uint _reserved2;
                };

                public uint size;
                public uint type;
                public UInt64 call;

                public TResult result;

                /**
                 * Attachment Handle is not used
                 */
                public uint attachmentHandle;

                /**
                 * Array of rankings for the requested leaderboard page.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst=35)]
                public PersonaRanking_t[] rankings;

                /**
                 * The season identifier.
                 * This allows the client to connect the response to a season. Transactional security of
                 * the leaderboards ensures that the response always contains the correct season.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                public byte[] seasonId;

                /**
                 * Count of leaderboard entries in this response.
                 * If there are more entries than 35 you'll need to issue
                 * another request to the service with prior count + count_in_page as offset
                 * and count == prior count should assure that no overlap or missing entries are possible.
                 */
                public uint count;

                /**
                 * The leaderboard rule type.
                 */
                public RuleType ruleType;

                /**
                 * The leaderboard type.
                 * This can (and should) be used by the client retrieve the 'name' in the
                 * strings-array for display purposes.
                 */
                public ushort leaderboardType;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)2086)]
                public byte[] strings;
            };

            /**
             * Struct layout for the used response to a personas ranking for his last match.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            [CallbackIdentity(206)]
            public struct MatchResultRankingResponse_t
            {
                /**
                 * Entry in the request response, this contains a sub-leaderboard for one persona.
                 */
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct LeaderboardRanking_t
                {
                    /**
                     * Retrieves the ranking information the service has for this leaderboard.
                     */
                    public Leaderboard.Internal.Ranking_t data;

                    /**
                     * The ruletype of the leaderboard page, this defines how the leaderboard was determined and which subrecord
                     * of Ranking_t that has to be used to retrieve the full ranking.
                     */
                    public RuleType ruleType;

                    /**
                     * The name of the leaderboard as the client might want to display it.
                     * Will also identify the leaderboard the ranking belongs to.
                     */
                    public ushort leaderboardType;

                    /**
                     * Set to 'false' if the ranking hasn't been calculated by the service yet. In that case the value of data will always be 0.
                     * Once the service updated the leaderboard the value of 'data' will be updated.
                     */
                    [MarshalAs(UnmanagedType.I1)]
                    public bool processed;
                    [MarshalAs(UnmanagedType.I1)]
                    private bool _reserved;
                }


                public uint size;
                public uint type;
                public UInt64 call;

                public TResult result;

                /**
                 * Attachment Handle is currently not used
                 */
                public uint attachmentHandle;

                /**
                 * Array of rankings for the requested match.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)35)]
                public LeaderboardRanking_t[] rankings;

                /**
                 * The distinct season identifier.
                 * This allows the client to connect the response to a season. Transactional security of
                 * the leaderboards ensures that the response always contains the correct season.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                public byte[] seasonId;

                /**
                 * Count of leaderboard entries in this response. Which is the count of leaderboards the service updated
                 * for that match.
                 */
                public uint count;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)2564)]
                public byte[] strings;
            };


            /**
             * Struct layout for a leagues list response.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            [CallbackIdentity(215)]
            public struct ListLeaguesResponse_t
            {
                /**
                 * Struct layout for a league entry.
                 */
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct LeagueDetail_t
                {
                    /**
                     * Identifier of the league.
                     */
                    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
                    public byte[] id;
                    /**
                     * Leagues name at time of query.
                     */
                    public UInt16 name;
                    private UInt16 reserved;
                };

                public uint size;
                public uint type;
                public UInt64 call;

                public TResult result;

                /**
                 * Attachment Handle is currently not used
                 */
                public uint attachmentHandle;
                
                /**
                 * Array of league for the current offset.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)48)]
                public LeagueDetail_t[] leagues;

                /**
                 * The offset into this query.
                 */
                public uint offset;

                /**
                 * Amout of leagues returned.
                 */
                public uint count;

                /**
                 * Total amount of leagues existing. This may be unavailable if total amount is uncertain but at least bigget than 'count'.
                 */
                public uint totalCount;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)2048)]
                public byte[] strings;
            };

            /**
             * Struct layout for a leaderboards list response.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            [CallbackIdentity(218)]
            public struct ListLeaderboardsResponse_t
            {
                /**
                 * Struct layout for a leaderboards entry.
                 */
                [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
                public struct LeaderboardDetail_t
                {
                    /**
                     * Rule type of this leaderboards.
                     */
                    public RuleType ruleType;

                    /**
                     * Leaderboard type string
                     */
                    public UInt16 leaderboardType;

                    private UInt16 reserved;
                };

                public uint size;
                public uint type;
                public UInt64 call;

                public TResult result;

                /**
                 * Attachment Handle is currently not used
                 */
                public uint attachmentHandle;
                
                /**
                 * Array of league for the current offset.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)64)]
                public LeaderboardDetail_t[] leaderboards;

                /**
                 * The offset into this query.
                 */
                public uint offset;

                /**
                 * Amout of leaderboards returned.
                 */
                public uint count;

                /**
                 * Total amount of leaderboards existing. This may be unavailable if total amount is uncertain but
                 * at least bigget than 'count'.
                 */
                public uint totalCount;

                /**
                 * Season this leaderboards are part of.
                 */
                public SeasonDetail_t season;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)2048)]
                public byte[] strings;
            };

            /**
             * Struct layout for a seasons list response.
             */
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8)]
            [CallbackIdentity(217)]
            public struct ListSeasonsResponse_t
            {
                public uint size;
                public uint type;
                public UInt64 call;

                public TResult result;

                /**
                 * Attachment Handle is currently not used
                 */
                public uint attachmentHandle;

                /**
                 * Array of seasons for the requested league at the given offset.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)48)]
                public SeasonDetail_t[] seasons;

                /**
                 * The offset into this query.
                 */
                public uint offset;

                /**
                 * Amout of seasons returned.
                 */
                public uint count;

                /**
                 * Total amount of seasons known to exist. This may be unavailable if total amount is uncertain but at least bigget than 'count'.
                 */
                public uint totalCount;

                /**
                 * Identifier of the league in question.
                 */
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)16)]
                public byte[] leagueId;
                public UInt16 leagueName;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)2048)]
                public byte[] strings;
            };


        }
    }
}
