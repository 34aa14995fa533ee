// Stand-in for the game's PHP server: the endpoints. Each answers in the format the game's code parses (digit codes,
// JsonUtility-style JSON, XML for the arena history) from what was posted, kept in memory. Ranks are what was posted,
// sorted; there are no accounts and no ranking rules of a real server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Xml;

#pragma warning disable CS0649 // reply fields the game reads but nothing posted sets (isBoss, rankReward, ...) stay 0

namespace GameServer
{
    public sealed partial class Server
    {
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        static Reply Json(object value) { return Text(JsonSerializer.Serialize(value, JsonOptions)); }

        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }

        // 1x1 transparent PNG: the flag image placeholder.
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        // A blank asset bundle: a few bytes the engine stand-in's AssetBundle loads as a placeholder.
        static readonly byte[] BlankBundle = Encoding.ASCII.GetBytes("UnityFS\0blank asset bundle (stand-in)\0");

        // ---------------------------------------------------------------- SaveDataUser.php (save, mail, bundles)

        static readonly string[] SaveDataUserActions =
            { "GetUserData", "RegisterNewUser", "SetUserData", "mailReward", "POSTMailReward", "AssetBundle" };

        // The UserGetData record: every field a string, in this order.
        static readonly string[] SaveFields =
        {
            "userID", "userName", "email", "platform", "version", "isBlock", "standardData", "itemBags", "heroInfo",
            "missionSystem", "missionDaily", "itemRefresh", "listMissionEvent", "newMonster", "eventSpecial",
            "listSkinHeroes",
        };

        readonly Dictionary<string, Dictionary<string, string>> _saves = new Dictionary<string, Dictionary<string, string>>();

        // A server mail, as the game's MailSystem reads it (the game marks it type -1 itself).
        sealed class ServerMail
        {
            public int id;
            public string _title = "";
            public string _time = "";
            public string _content = "";
            public int[] idReward = new int[0];
            public int[] countReward = new int[0];
        }

        // Each player's server mail not claimed yet, by user id.
        readonly Dictionary<string, List<ServerMail>> _mail = new Dictionary<string, List<ServerMail>>();
        int _lastMailId;

        /// <summary>The server's operator gives a player a mail of rewards (ids and counts); returns its id.</summary>
        public int GiveMail(string userID, int[] idReward, int[] countReward, string title, string content)
        {
            lock (_gate)
            {
                List<ServerMail> mails;
                if (!_mail.TryGetValue(userID, out mails)) _mail[userID] = mails = new List<ServerMail>();
                mails.Add(new ServerMail
                {
                    id = ++_lastMailId, _title = title, _content = content, idReward = idReward, countReward = countReward,
                    _time = (DateTime.Now + Ahead).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture),
                });
                return _lastMailId;
            }
        }

        Reply SaveDataUser(string action, Fields f)
        {
            string userID = f.Str("userID");
            switch (action)
            {
                case "GetUserData":
                {
                    Dictionary<string, string> rec;
                    if (!_saves.TryGetValue(userID, out rec)) return Text("0");
                    var sb = new StringBuilder("{");
                    for (int i = 0; i < SaveFields.Length; i++)
                    {
                        if (i > 0) sb.Append(',');
                        sb.Append(JsonSerializer.Serialize(SaveFields[i], JsonOptions)).Append(':')
                          .Append(JsonSerializer.Serialize(rec[SaveFields[i]], JsonOptions));
                    }
                    return Text(sb.Append('}').ToString());
                }
                case "RegisterNewUser":
                case "SetUserData":
                {
                    if (userID.Length == 0) return Text("0");
                    Dictionary<string, string> rec;
                    if (!_saves.TryGetValue(userID, out rec))
                    {
                        rec = new Dictionary<string, string>();
                        foreach (string name in SaveFields) rec[name] = string.Empty;
                        rec["isBlock"] = "0";
                        rec["eventSpecial"] = "{}";
                        _saves[userID] = rec;
                    }
                    foreach (string name in SaveFields)
                        if (f.Has(name)) rec[name] = f.Str(name);
                    return Text("1");
                }
                case "mailReward":
                {
                    List<ServerMail> mails;
                    return Json(new { emailReward = _mail.TryGetValue(userID, out mails) ? mails : new List<ServerMail>() });
                }
                case "POSTMailReward":
                {
                    // The claim takes the mail off the player's list; a mail not on it (another's, or claimed) is refused.
                    List<ServerMail> mails;
                    int id = f.Int("id", -1);
                    if (!_mail.TryGetValue(userID, out mails) || mails.RemoveAll(m => m.id == id) == 0) return Text("no such mail", 404);
                    return Text("1");
                }
                case "AssetBundle":
                    return Binary(BlankBundle, "application/octet-stream");
            }
            return Text("unknown action", 400);
        }

        // ---------------------------------------------------------------- PVPMode.php (arena)

        static readonly string[] PvpModeActions =
        {
            "GetUserDataNew", "InsertNewUser", "GetCompetitor", "GetTopRank", "GetPVPHistory", "ResetEnergy",
            "EnterBattle", "UpdatePlayer", "BuyShop", "SendResult", "GetRewardSeasonFix", "GetServerConfig",
        };

        const int ArenaKeys = 5;         // keys on registering and after ResetEnergy (ArenaController sets 5 too)
        const int CompetitorCount = 3;
        const int TopCount = 50;
        const int HistoryCount = 10;

        // DataUserArena, as ArenaController parses it.
        sealed class DataUserArena
        {
            public string userID = "";
            public string userName = "";
            public string avatar = "0";
            public int levelTeam;
            public int power;
            public string teamInfo = "";
            public string talent = "";
            public string country = "";
            public string timeZone = "";
            public int keyEnergy;
            public int winStreak;
            public int topWinStreak;
            public int totalTopWinStreak;
            public int winCurrent;
            public int loseCurrent;
            public int winTotal;
            public int loseTotal;
            public string competitor = "";
            public string pvpHistory = "";
            public int coinPVP;
            public int star;
            public int isBoss;
            public int isBlock;
            public int rank;
            public int currentSeason;
            public int starOldSeason;
        }

        sealed class Battle
        {
            public int idBattle, pointChange, star, levelTeam, power, victory, isAttack;
            public string idComperit, name, teamInfo, country, avatar;
        }

        readonly List<DataUserArena> _arena = new List<DataUserArena>();
        readonly Dictionary<string, List<Battle>> _history = new Dictionary<string, List<Battle>>();
        int _nextBattleId = 1;

        DataUserArena ArenaUser(string userID)
        {
            return _arena.FirstOrDefault(u => u.userID == userID);
        }

        // All users by stars (most first), then in the order they registered; each one's rank is its place among the
        // users of its isBlock group.
        List<DataUserArena> ArenaRanking()
        {
            var list = _arena.OrderByDescending(u => u.star).ToList();
            foreach (IGrouping<int, DataUserArena> group in list.GroupBy(u => u.isBlock))
            {
                int rank = 1;
                foreach (DataUserArena u in group) u.rank = rank++;
            }
            return list;
        }

        static void ArenaSnapshot(DataUserArena u, Fields f)
        {
            if (f.Has("userName")) u.userName = f.Str("userName");
            if (f.Has("avatar")) u.avatar = f.Str("avatar");
            if (f.Has("levelTeam")) u.levelTeam = f.Int("levelTeam");
            if (f.Has("power")) u.power = f.Int("power");
            if (f.Has("teamInfo")) u.teamInfo = f.Str("teamInfo");
            if (f.Has("talent")) u.talent = f.Str("talent");
            if (f.Has("country")) u.country = f.Str("country");
            if (f.Has("timeZone")) u.timeZone = f.Str("timeZone");
            if (f.Has("isBlock")) u.isBlock = f.Int("isBlock");
        }

        Reply PvpMode(string action, Fields f)
        {
            string userID = f.Str("userID");
            DataUserArena me = ArenaUser(userID);
            switch (action)
            {
                case "GetUserDataNew":
                    if (userID.Length == 0) return Text("0");
                    if (me == null) return Text("-1");
                    ArenaRanking();
                    return Json(me);
                case "InsertNewUser":
                    if (userID.Length == 0) return Text("0");
                    if (me == null)
                    {
                        me = new DataUserArena { userID = userID, keyEnergy = ArenaKeys, currentSeason = Week() };
                        _arena.Add(me);
                    }
                    ArenaSnapshot(me, f);
                    return Text("1");
                case "GetCompetitor":
                    // The other users, in ranking order.
                    if (me == null) return Text("0");
                    return Json(new { listCompetitor = ArenaRanking().Where(u => u != me).Take(CompetitorCount).ToList() });
                case "GetTopRank":
                {
                    int isBlock = f.Int("isBlock");
                    return Json(new { topRank = ArenaRanking().Where(u => u.isBlock == isBlock).Take(TopCount).ToList() });
                }
                case "GetPVPHistory":
                {
                    if (userID.Length == 0) return Text("0");
                    List<Battle> battles;
                    if (!_history.TryGetValue(userID, out battles) || battles.Count == 0) return Text(string.Empty);
                    var sb = new StringBuilder();
                    using (var xml = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    {
                        xml.WriteStartElement("pvpHistory");
                        foreach (Battle b in battles.Skip(Math.Max(0, battles.Count - HistoryCount)))
                        {
                            xml.WriteStartElement("battle");
                            xml.WriteElementString("idBattle", b.idBattle.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("idComperit", b.idComperit);
                            xml.WriteElementString("name", b.name);
                            xml.WriteElementString("pointChange", b.pointChange.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("star", b.star.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("levelTeam", b.levelTeam.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("power", b.power.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("teamInfo", b.teamInfo);
                            xml.WriteElementString("country", b.country);
                            xml.WriteElementString("avatar", b.avatar);
                            xml.WriteElementString("victory", b.victory.ToString(CultureInfo.InvariantCulture));
                            xml.WriteElementString("isAttack", b.isAttack.ToString(CultureInfo.InvariantCulture));
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }
                    return Text(sb.ToString());
                }
                case "ResetEnergy":
                    if (me == null) return Text("0");
                    me.keyEnergy = ArenaKeys;
                    return Text("1");
                case "EnterBattle":
                case "UpdatePlayer":
                    if (me == null || action == "EnterBattle" && me.keyEnergy <= 0) return Text("0");
                    if (action == "EnterBattle") me.keyEnergy--;
                    ArenaSnapshot(me, f);
                    return Text("1");
                case "BuyShop":
                {
                    // The item's price (value) is spent from the player's arena coins; one they don't cover is refused.
                    int price = f.Int("value", -1);
                    if (me == null || price < 0 || price > me.coinPVP) return Text("0");
                    me.coinPVP -= price;
                    return Text("1");
                }
                case "SendResult":
                {
                    // As the result screen counts it: the winner gains a star (two when it had more than 4 fewer)
                    // and 3 coins, the loser loses one (two when it had more than 4 more; never below 0); the battle
                    // goes into both players' histories.
                    DataUserArena other = ArenaUser(f.Str("comperitID"));
                    if (me == null || other == null) return Text("0");
                    int victory = f.Int("victory") == 1 ? 1 : 0;
                    DataUserArena winner = victory == 1 ? me : other, loser = victory == 1 ? other : me;
                    int gain = 1 + (winner.star < loser.star - 4 ? 1 : 0);
                    int loss = Math.Min(loser.star, 1 + (loser.star > winner.star + 4 ? 1 : 0));
                    winner.star += gain;
                    winner.coinPVP += 3;
                    winner.winCurrent++;
                    winner.winTotal++;
                    winner.winStreak++;
                    winner.topWinStreak = Math.Max(winner.topWinStreak, winner.winStreak);
                    loser.star -= loss;
                    loser.loseCurrent++;
                    loser.loseTotal++;
                    loser.winStreak = 0;
                    AddBattle(me.userID, other, victory, 1, victory == 1 ? gain : -loss);
                    AddBattle(other.userID, me, 1 - victory, 0, victory == 1 ? -loss : gain);
                    return Text("1");
                }
                case "GetRewardSeasonFix":
                    // The season the game has shown the end of (its dialog and its own mail of the reward).
                    if (me == null) return Text("0");
                    me.currentSeason = f.Int("currentSeason");
                    return Text("1");
                case "GetServerConfig":
                {
                    // ServerConfig: the arena's season (the server's week) on the server's clock, in minutes.
                    int gone = SeasonMinutesGone();
                    return Json(new { seasonTimeEnd = 7 * 1440 - gone, seasonTimeStart = gone, currentSeason = Week() });
                }
            }
            return Text("unknown action", 400);
        }

        int _arenaSeason = -1;

        // The arena's seasons are the server's weeks (Monday to Sunday, as the Chaos Gate's). When one has ended, each
        // arena player keeps the season's stars (the game's end of season pays their reward) and starts the next
        // season with no stars, wins or losses.
        void ArenaSeasonEnd()
        {
            int week = Week();
            for (; _arenaSeason >= 0 && _arenaSeason < week; _arenaSeason++)
                foreach (DataUserArena u in _arena)
                {
                    u.starOldSeason = u.star;
                    u.star = u.winCurrent = u.loseCurrent = 0;
                }
            _arenaSeason = week;
        }

        void AddBattle(string owner, DataUserArena opponent, int victory, int isAttack, int pointChange)
        {
            List<Battle> list;
            if (!_history.TryGetValue(owner, out list)) _history[owner] = list = new List<Battle>();
            list.Add(new Battle
            {
                idBattle = _nextBattleId++, idComperit = opponent.userID, name = opponent.userName, pointChange = pointChange,
                star = opponent.star, levelTeam = opponent.levelTeam, power = opponent.power,
                teamInfo = opponent.teamInfo, country = opponent.country, avatar = opponent.avatar,
                victory = victory, isAttack = isAttack,
            });
        }

        // ---------------------------------------------------------------- Endless.php (Chaos Gate)

        static readonly string[] EndlessActions =
        {
            "GetUserDataEndless", "CreateUserDataEndless", "UserRefresh", "UserGetReward", "DecreaseEnergy",
            "SetUserDataEndless", "GetTopRankEndless", "GetUserRankEndless",
        };

        const int EndlessTopCount = 10;

        // DataUserChaoGate, as ChaoGateController parses it.
        sealed class DataUserChaoGate
        {
            public string userID = "";
            public string userName = "";
            public int goldKey;
            public int rankReward;
            public int isReward;
            public int isRefresh;
            public int roundClear;
            public int timeClear;
            public string formation = "";
            public string country = "";
            public string timeZone = "";
            public int isBlock;
        }

        readonly List<DataUserChaoGate> _endless = new List<DataUserChaoGate>();
        int _endlessWeek = -1;

        /// <summary>How far the server's clock runs ahead of this machine's (time passing on the server).</summary>
        public TimeSpan Ahead { get; set; }

        // The weeks begin on Monday (2001-01-01 was one).
        int Week() { return (int)((DateTime.Now + Ahead).Date - new DateTime(2001, 1, 1)).TotalDays / 7; }

        // The minutes gone in the server's week, since its Monday 00:00.
        int SeasonMinutesGone()
        {
            return (int)(DateTime.Now + Ahead - new DateTime(2001, 1, 1).AddDays(7 * Week())).TotalMinutes;
        }

        // When a week has ended, each user who cleared a round is owed its rank, and everyone starts the new week
        // (UserRefresh) with an empty board.
        void EndlessWeekEnd()
        {
            int week = Week();
            if (_endlessWeek == week) return;
            if (_endlessWeek >= 0)
            {
                List<DataUserChaoGate> ranking = EndlessRanking();
                for (int i = 0; i < ranking.Count; i++)
                {
                    if (ranking[i].roundClear > 0)
                    {
                        ranking[i].rankReward = i + 1;
                        ranking[i].isReward = 1;
                    }
                    ranking[i].isRefresh = 1;
                    ranking[i].roundClear = 0;
                    ranking[i].timeClear = 0;
                }
            }
            _endlessWeek = week;
        }

        // Users by rounds cleared (most first), then the shorter time, then in the order they registered.
        List<DataUserChaoGate> EndlessRanking()
        {
            return _endless.OrderByDescending(u => u.roundClear).ThenBy(u => u.timeClear).ToList();
        }

        Reply Endless(string action, Fields f)
        {
            string userID = f.Str("userID");
            DataUserChaoGate me = _endless.FirstOrDefault(u => u.userID == userID);
            EndlessWeekEnd();
            switch (action)
            {
                case "GetUserDataEndless":
                    if (userID.Length == 0) return Text("0");
                    return me == null ? Text("-1") : Json(me);
                case "CreateUserDataEndless":
                    if (userID.Length == 0) return Text("0");
                    if (me == null)
                    {
                        me = new DataUserChaoGate { userID = userID, goldKey = 1 };
                        _endless.Add(me);
                    }
                    me.userName = f.Str("userName", me.userName);
                    me.roundClear = f.Int("roundClear", me.roundClear);
                    me.timeClear = f.Int("timeClear", me.timeClear);
                    me.formation = f.Str("formation", me.formation);
                    me.country = f.Str("country", me.country);
                    me.timeZone = f.Str("timeZone", me.timeZone);
                    return Text("1");
                case "UserRefresh":
                    if (me == null) return Text("0");
                    me.goldKey = 1;
                    me.isRefresh = 0;
                    return Text("1");
                case "UserGetReward":
                    if (me == null) return Text("0");
                    if (me.isReward != 1) return Text("-1");
                    me.isReward = 0;
                    return Text(me.rankReward.ToString(CultureInfo.InvariantCulture));
                case "DecreaseEnergy":
                    if (me == null) return Text("0");
                    me.goldKey = Math.Max(0, me.goldKey - 1);
                    return Text("1");
                case "SetUserDataEndless":
                {
                    // The best run of the week stays: more rounds, or as many in less time.
                    if (me == null) return Text("0");
                    int round = f.Int("roundClear"), time = f.Int("timeClear");
                    me.userName = f.Str("userName", me.userName);
                    if (round > me.roundClear || round == me.roundClear && time < me.timeClear)
                    {
                        me.roundClear = round;
                        me.timeClear = time;
                        me.formation = f.Str("formation", me.formation);
                    }
                    return Text("1");
                }
                case "GetTopRankEndless":
                    return Json(new { topRank = EndlessRanking().Take(EndlessTopCount).ToList() });
                case "GetUserRankEndless":
                {
                    if (userID.Length == 0) return Text("0");
                    int rank = EndlessRanking().IndexOf(me) + 1;
                    return Text(rank > 0 ? rank.ToString(CultureInfo.InvariantCulture) : "-1");
                }
            }
            return Text("unknown action", 400);
        }

        // ---------------------------------------------------------------- WorldBoss.php

        static readonly string[] WorldBossActions = { "UpdateUserDamage", "GetRankWorldBoss", "GetServerWorldBoss" };

        const int BossCount = 3;
        const int BossMaxHP = 10000;     // each boss's health in a season (for a few players on this machine)

        // The World Boss's season is the server's week: bossID -> userID -> the damage dealt in it (each battle's added).
        readonly Dictionary<int, Dictionary<string, int>> _bossDamage = new Dictionary<int, Dictionary<string, int>>();
        int _bossSeason = -1;

        Reply WorldBoss(string action, Fields f)
        {
            if (_bossSeason != Week())
            {
                _bossDamage.Clear();
                _bossSeason = Week();
            }
            int bossID = f.Int("bossID");
            Dictionary<string, int> damage;
            if (!_bossDamage.TryGetValue(bossID, out damage)) _bossDamage[bossID] = damage = new Dictionary<string, int>();
            switch (action)
            {
                case "GetServerWorldBoss":
                {
                    // ServerWorldBoss: each boss's health less the damage of all players in the season (as the JSON text
                    // of ListDataBoss), the season's minutes left and gone.
                    var bosses = Enumerable.Range(0, BossCount).Select(id =>
                    {
                        Dictionary<string, int> dealt;
                        long sum = _bossDamage.TryGetValue(id, out dealt) ? dealt.Values.Sum(d => (long)d) : 0;
                        return new { maxHP = BossMaxHP, currentHP = Math.Max(0, BossMaxHP - sum) };
                    }).ToList();
                    int gone = SeasonMinutesGone();
                    return Json(new
                    {
                        dataBoss = JsonSerializer.Serialize(new { dataBoss = bosses }, JsonOptions),
                        timeEndSeason = 7 * 1440 - gone, timeStartSeason = gone,
                    });
                }
                case "UpdateUserDamage":
                {
                    string userID = f.Str("userID");
                    if (userID.Length == 0) return Text("0");
                    int dealt;
                    damage.TryGetValue(userID, out dealt);
                    damage[userID] = dealt + Math.Max(0, f.Int("damage"));
                    return Text("1");
                }
                case "GetRankWorldBoss":
                {
                    var rank = damage.OrderByDescending(p => p.Value).Take(TopCount).Select(p =>
                    {
                        Dictionary<string, string> save;
                        _saves.TryGetValue(p.Key, out save);
                        string standard = save != null && save["standardData"].Length > 0 ? save["standardData"] : "{}";
                        return new
                        {
                            userID = p.Key,
                            userName = save != null ? save["userName"] : string.Empty,
                            damage = p.Value,
                            standardData = standard,
                        };
                    }).ToList();
                    return Json(new { rank });
                }
            }
            return Text("unknown action", 400);
        }

        // ---------------------------------------------------------------- HeroComment.php

        static readonly string[] HeroCommentActions =
        {
            "GetCommentHeroUserID", "GetTopCommentWorld", "GetLastestCommentWorld", "CreateNewComment",
            "UpdateComment", "SendDataComment",
        };

        // CommentHero, as CommentListController parses it.
        sealed class CommentHero
        {
            public int id;
            public string heroID = "";
            public string userID = "";
            public string userName = "";
            public int userLevel;
            public int avatarID;
            public string content = "";
            public int likeCount;
            public int dislikeCount;
            public string timeUpload = "";
            public string language = "";
            public int isBlock;
        }

        readonly List<CommentHero> _comments = new List<CommentHero>();
        int _nextCommentId = 1;

        Reply HeroComment(string action, Fields f)
        {
            string heroID = f.Str("heroID");
            switch (action)
            {
                case "GetCommentHeroUserID":
                {
                    string userID = f.Str("userID");
                    if (userID.Length == 0) return Text("0");
                    CommentHero mine = _comments.LastOrDefault(c => c.heroID == heroID && c.userID == userID);
                    return mine == null ? Text("-1") : Json(mine);
                }
                case "GetTopCommentWorld":
                case "GetLastestCommentWorld":
                {
                    IEnumerable<CommentHero> list = _comments.Where(c => c.heroID == heroID);
                    list = action == "GetTopCommentWorld"
                        ? list.OrderByDescending(c => c.likeCount).ThenBy(c => c.dislikeCount).ThenByDescending(c => c.id)
                        : list.OrderByDescending(c => c.id);
                    int min = Math.Max(0, f.Int("min")), max = f.Int("max", min + 9);
                    return Json(new { topComment = list.Skip(min).Take(Math.Max(0, max - min + 1)).ToList() });
                }
                case "CreateNewComment":
                    if (f.Str("userID").Length == 0 || heroID.Length == 0) return Text("0");
                    _comments.Add(new CommentHero
                    {
                        id = _nextCommentId++, heroID = heroID, userID = f.Str("userID"), userName = f.Str("userName"),
                        userLevel = f.Int("userLevel"), avatarID = f.Int("avatarID"), content = f.Str("content"),
                        timeUpload = Now(), language = f.Str("language"),
                    });
                    return Text("1");
                case "UpdateComment":
                {
                    int id = f.Int("idComment", -1);
                    CommentHero c = _comments.FirstOrDefault(x => x.id == id && x.userID == f.Str("userID"));
                    if (c == null) return Text("0");
                    c.userName = f.Str("userName", c.userName);
                    c.userLevel = f.Int("userLevel", c.userLevel);
                    c.avatarID = f.Int("avatarID", c.avatarID);
                    c.content = f.Str("content", c.content);
                    c.timeUpload = Now();
                    return Text("1");
                }
                case "SendDataComment":
                    foreach (int id in LikeIds(f.Str("idCommentLike"))) Count(id, 1, 0);
                    foreach (int id in LikeIds(f.Str("idCommentUnlike"))) Count(id, -1, 0);
                    foreach (int id in LikeIds(f.Str("idCommentDislike"))) Count(id, 0, 1);
                    foreach (int id in LikeIds(f.Str("idCommentUndislike"))) Count(id, 0, -1);
                    return Text("1");
            }
            return Text("unknown action", 400);
        }

        void Count(int id, int like, int dislike)
        {
            CommentHero c = _comments.FirstOrDefault(x => x.id == id);
            if (c == null) return;
            c.likeCount = Math.Max(0, c.likeCount + like);
            c.dislikeCount = Math.Max(0, c.dislikeCount + dislike);
        }

        // DataLikeComment: {"_dataLikeHero":[ids]}.
        static int[] LikeIds(string json)
        {
            return IntArray(json, "_dataLikeHero") ?? new int[0];
        }

        static int[] IntArray(string json, string name)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    JsonElement arr;
                    if (doc.RootElement.ValueKind != JsonValueKind.Object
                        || !doc.RootElement.TryGetProperty(name, out arr) || arr.ValueKind != JsonValueKind.Array)
                        return null;
                    return arr.EnumerateArray().Select(e => e.GetInt32()).ToArray();
                }
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                return null;
            }
        }

        // ---------------------------------------------------------------- GiftCode.php

        static readonly string[] GiftCodeActions = { "CheckGiftCode", "MakeNewGiftCode" };

        sealed class Gift
        {
            public int[] Ids, Counts;
            public DateTime Expires;
            public int Uses;                 // how many users may use it
            public readonly HashSet<string> UsedBy = new HashSet<string>();
        }

        readonly Dictionary<string, Gift> _gifts = new Dictionary<string, Gift>(StringComparer.OrdinalIgnoreCase);
        readonly Random _random = new Random();

        Reply GiftCode(string action, Fields f)
        {
            switch (action)
            {
                case "CheckGiftCode":
                {
                    string user = f.Str("UserID");
                    if (user.Length == 0) return Text("0");
                    Gift g;
                    if (!_gifts.TryGetValue(f.Str("Code").Trim(), out g)) return Text("2");       // wrong code
                    if (g.UsedBy.Contains(user)) return Text("5");                                 // used by you
                    if (DateTime.UtcNow >= g.Expires) return Text("4");                            // expired
                    if (g.UsedBy.Count >= g.Uses) return Text("3");                                // used up
                    g.UsedBy.Add(user);
                    return Json(new { _id = g.Ids, _count = g.Counts });
                }
                case "MakeNewGiftCode":
                {
                    // EventID, Count, DayEnd, Multiple, ValueCode = GiftCode JSON {_id:[...], _count:[...]}.
                    // Multiple=1: one code Count users may use; otherwise Count codes of one use each. Answers the
                    // codes, one a line.
                    string value = f.Str("ValueCode");
                    int[] ids = IntArray(value, "_id"), counts = IntArray(value, "_count");
                    if (ids == null || counts == null) return Text("0");
                    int count = Math.Max(1, f.Int("Count", 1)), days = f.Int("DayEnd", 7);
                    bool multiple = f.Int("Multiple") == 1;
                    var made = new List<string>();
                    for (int i = 0; i < (multiple ? 1 : count); i++)
                    {
                        string code = NewCode(f.Int("EventID"));
                        _gifts[code] = new Gift
                        {
                            Ids = ids, Counts = counts, Expires = DateTime.UtcNow.AddDays(days), Uses = multiple ? count : 1,
                        };
                        made.Add(code);
                    }
                    return Text(string.Join("\n", made));
                }
            }
            return Text("unknown action", 400);
        }

        string NewCode(int eventID)
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            string code;
            do
            {
                var sb = new StringBuilder("E" + eventID);
                for (int i = 0; i < 8; i++) sb.Append(chars[_random.Next(chars.Length)]);
                code = sb.ToString();
            } while (_gifts.ContainsKey(code));
            return code;
        }

        // ---------------------------------------------------------------- geo-IP lookup (ipstack /check)

        // The fields the code reads: country_code, and time_zone, whose id is cut out of the object's text (it must
        // come first in that object). The answer is this machine's region and time zone.
        static Reply GeoIp()
        {
            RegionInfo region = RegionInfo.CurrentRegion;
            TimeZoneInfo zone = TimeZoneInfo.Local;
            DateTimeOffset now = DateTimeOffset.Now;
            return Json(new
            {
                ip = "127.0.0.1",
                country_code = region.TwoLetterISORegionName,
                country_name = region.EnglishName,
                time_zone = new
                {
                    id = zone.Id,
                    current_time = now.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture),
                    gmt_offset = (int)now.Offset.TotalSeconds,
                    code = zone.StandardName,
                    is_daylight_saving = zone.IsDaylightSavingTime(now),
                },
            });
        }
    }
}
