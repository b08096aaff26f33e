// Stand-in for the game's server, which can't be had here and is not rebuilt: a small HTTP server on
// 127.0.0.1 that answers the client's forms (one path per Url_Data field) with JSON in the shapes that
// src/ reads, computed from its in-memory accounts, rounds, draws and tickets.
// Start: mono GameServer.exe [--port 8765] [--accounts accounts.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public class Account
{
    public string username, password, name;
    public int credit;
    [JsonIgnore] public int id;
    [JsonIgnore] public string token;
}

public class Draw
{
    public int play, bonus;
    public string result;
    public DateTime time;
}

public class Ticket
{
    public string id;
    public Account owner;
    public int game, play, total, win, startPoint, endPoint, autoClaim;
    public DateTime betTime, drawTime;
    public DateTime? copyTime, cancelTime;
    public bool drawn, claimed;
    public string result = "";
    public int[] slots = new int[0], singles = new int[0], doubles = new int[0];
    public int[][] triples = new int[0][];
}

public class GameServer
{
    public const int TrippleChance = 1, JeetoJoker = 14, FunTarget = 23;
    const int RoundSeconds = 120, HistoryLength = 10;
    static readonly Dictionary<int, int> Slots = new Dictionary<int, int> { { JeetoJoker, 12 }, { FunTarget, 10 } };
    // What one point on the drawn slot pays, before the drawn bonus multiplies it.
    const int JeetoPays = 10, FunPays = 9, SinglePays = 9, DoublePays = 90, TriplePays = 900;

    readonly List<Account> accounts;
    readonly Dictionary<int, List<Draw>> draws = new Dictionary<int, List<Draw>>();
    readonly Dictionary<int, (int play, DateTime opened)> rounds = new Dictionary<int, (int, DateTime)>();
    readonly List<Ticket> tickets = new List<Ticket>();
    readonly System.Random random = new System.Random();
    HttpListener listener;
    int ticketCount;

    public GameServer(List<Account> accounts)
    {
        this.accounts = accounts;
        for (int i = 0; i < accounts.Count; i++) accounts[i].id = i + 1;
        var now = DateTime.Now;
        foreach (var game in new[] { TrippleChance, JeetoJoker, FunTarget })
        {
            draws[game] = new List<Draw>();
            for (int play = 1; play <= HistoryLength; play++)
            {
                rounds[game] = (play, now.AddSeconds(-RoundSeconds * (HistoryLength + 1 - play)));
                DrawRound(game, rounds[game].opened.AddSeconds(RoundSeconds));
            }
            rounds[game] = (HistoryLength + 1, now);
        }
    }

    public static void Main(string[] args)
    {
        int port = 8765;
        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.json");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            if (args[i] == "--accounts") file = args[i + 1];
        }
        new GameServer(JsonConvert.DeserializeObject<List<Account>>(File.ReadAllText(file))).Start(port);
        Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream)) body = reader.ReadToEnd();
            object reply;
            try { reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), Form(body)); }
            catch (Exception e) { reply = new { status = false, message = e.Message }; }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    static Dictionary<string, string> Form(string body) => body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(pair => pair.Split(new[] { '=' }, 2))
        .ToDictionary(p => Uri.UnescapeDataString(p[0].Replace('+', ' ')), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");

    object Answer(string path, Dictionary<string, string> form)
    {
        string Get(string key) => form.TryGetValue(key, out var v) ? v : "";
        if (path == "login") return Login(Get("username"), Get("password"));
        var user = accounts.FirstOrDefault(a => a.token != null && a.token == Get("api_token"));
        if (user == null) return new { status = false, message = "Invalid api token" };
        int.TryParse(Get("game_id"), out int game);
        switch (path)
        {
            case "startgame": return StartGame(user, game);
            case "updatetimer": return new { status = true, seconds = Seconds(game) };
            case "placebet": return PlaceBet(user, game, Get);
            case "drawbet": return DrawBet(user, game);
            case "updatebalance": return new { status = true, credit = user.credit.ToString() };
            case "claimbet": return Claim(user, tickets.Where(t => t.id == Get("unique_id") && t.owner == user));
            case "allclaim": return Claim(user, tickets.Where(t => t.game == game && t.owner == user));
            case "deletebet": return Cancel(user, tickets.FirstOrDefault(t => t.id == Get("unique_id") && t.owner == user));
            case "betdetails": return Details(tickets.FirstOrDefault(t => t.id == Get("unique_id") && t.owner == user), false);
            case "reprint": return Details(tickets.FirstOrDefault(t => t.id == Get("unique_id") && t.owner == user), true);
            case "gamesummary": return Summary(user, game, Get("dt2"), Get("dt1"), Get("unclaimed") == "2");
            case "gameresult": return Results(game, Get("dt"));
            case "gamereport": return Report(user, game, Get("dt2"), Get("dt1"));
        }
        return new { status = false, message = "Unknown call " + path };
    }

    object Login(string username, string password)
    {
        if (string.IsNullOrEmpty(username)) return new { status = false, message = "Please enter your username" };
        var account = accounts.FirstOrDefault(a => a.username == username);
        if (account == null) return new { status = false, message = "Unknown username" };
        if (account.password != password) return new { status = false, message = "Wrong password" };
        account.token = Guid.NewGuid().ToString("N");
        return new
        {
            status = true, message = "Login successful", userid = account.id, api_token = account.token,
            usercredit = account.credit.ToString(), username = account.name, useragent = 0, userstocke = 0,
            blockedgames = new object[0], welcome_message = "Welcome " + account.name, gameversion = "1.0"
        };
    }

    int Seconds(int game) => Math.Min(RoundSeconds - 1, (int)(DateTime.Now - rounds[game].opened).TotalSeconds);

    static string Clock(DateTime time) => time.ToString("HH:mm");
    static string Stamp(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");
    List<Draw> Latest(int game) => draws[game].AsEnumerable().Reverse().Take(HistoryLength).ToList();

    object StartGame(Account user, int game)
    {
        var history = Latest(game);
        var start = new Dictionary<string, object> { ["status"] = true, ["usercredit"] = user.credit.ToString() };
        if (game == TrippleChance)
        {
            start["tripple_gameplay"] = rounds[game].play;
            start["tripple_gametime"] = Seconds(game);
            start["tripple_win_position"] = history[0].result;
            start["tripple_history_draw_time"] = history.Select(d => Clock(d.time));
            start["tripple_history_tripples"] = history.Select(d => int.Parse(d.result));
            start["tripple_history_doubles"] = history.Select(d => int.Parse(d.result) % 100);
            start["tripple_history_singles"] = history.Select(d => int.Parse(d.result) % 10);
            start["tripple_doublebonus"] = history.Select(d => d.bonus);
        }
        else
        {
            start["gameplay"] = rounds[game].play;
            start["gametime"] = Seconds(game);
            string prefix = game == JeetoJoker ? "jeetojoker" : "funtarget";
            start[prefix + "history"] = history.Select(d => d.result);
            start[prefix + "time_history"] = history.Select(d => Clock(d.time));
            if (game == JeetoJoker) start["jeetojokerbonus_history"] = history.Select(d => d.bonus);
        }
        return start;
    }

    static int[] Amounts(string text, int count)
    {
        var values = text.Trim('[', ']').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        if (values.Length != count || values.Any(v => v < 0)) throw new ArgumentException("Bet values do not fit the sheet");
        return values;
    }

    object PlaceBet(Account user, int game, Func<string, string> get)
    {
        var ticket = new Ticket { game = game, owner = user, betTime = DateTime.Now, autoClaim = get("print_stat") == "2" ? 2 : 1 };
        if (game == TrippleChance)
        {
            ticket.singles = Amounts(get("bet_single"), 10);
            ticket.doubles = Amounts(get("bet_double"), 100);
            ticket.triples = Enumerable.Range(0, 10).Select(p => Amounts(get("bet_tripple" + p), 100)).ToArray();
            ticket.total = ticket.singles.Sum() + ticket.doubles.Sum() + ticket.triples.Sum(p => p.Sum());
        }
        else
        {
            ticket.slots = Amounts(get("bet_values"), Slots[game]);
            ticket.total = ticket.slots.Sum();
        }
        int.TryParse(get("game_play"), out ticket.play);
        if (ticket.play != rounds[game].play || ticket.total <= 0 || ticket.total > user.credit)
            return new { status = false, message = ticket.play != rounds[game].play ? "Bet Expired" : "Insufficient balance", credit = user.credit.ToString() };

        ticket.id = game.ToString("D2") + (++ticketCount).ToString("D6");
        ticket.startPoint = user.credit;
        user.credit -= ticket.total;
        ticket.endPoint = user.credit;
        ticket.drawTime = rounds[game].opened.AddSeconds(RoundSeconds);
        tickets.Add(ticket);
        return new
        {
            status = true, unique_id = ticket.id, gameplay = ticket.play, gametime = Seconds(game), credit = user.credit.ToString(),
            totalbet = ticket.total.ToString(), bettime = Stamp(ticket.betTime), drawtime = Stamp(ticket.drawTime), betvalue = ticket.total,
            playdetails = ticket.slots, tripple_gametime = Seconds(game), tripple_totalbet = ticket.total.ToString(),
            tripple_bettime = Stamp(ticket.betTime), tripple_drawtime = Stamp(ticket.drawTime),
            tripple_single_bets = ticket.singles, tripple_double_bets = ticket.doubles
        };
    }

    /// <summary>Draws the open round of a game, settles its tickets and opens the next round.</summary>
    Draw DrawRound(int game, DateTime time)
    {
        var draw = new Draw { play = rounds[game].play, time = time };
        switch (game)
        {
            case TrippleChance: draw.result = random.Next(0, 1000).ToString("D3"); draw.bonus = random.Next(1, 4); break;
            case JeetoJoker: draw.result = random.Next(0, 12).ToString(); draw.bonus = random.Next(0, 9); break;
            default: draw.result = random.Next(0, 10).ToString(); draw.bonus = random.Next(1, 6); break;
        }
        draws[game].Add(draw);
        foreach (var ticket in tickets.Where(t => t.game == game && t.play == draw.play && !t.drawn && t.cancelTime == null))
        {
            ticket.drawn = true;
            ticket.result = draw.result;
            ticket.win = Win(ticket, draw);
            if (ticket.win > 0 && ticket.autoClaim == 2)
            {
                ticket.owner.credit += ticket.win;
                ticket.claimed = true;
            }
        }
        rounds[game] = (draw.play + 1, time);
        return draw;
    }

    static int Win(Ticket ticket, Draw draw)
    {
        int number = int.Parse(draw.result);
        switch (ticket.game)
        {
            case TrippleChance:
                return ticket.singles[number % 10] * SinglePays + ticket.doubles[number % 100] * DoublePays * draw.bonus
                    + ticket.triples[number / 100][number % 100] * TriplePays;
            case JeetoJoker: return ticket.slots[number] * JeetoPays * (draw.bonus + 1);
            default: return ticket.slots[number] * FunPays * draw.bonus;
        }
    }

    object DrawBet(Account user, int game)
    {
        var draw = DrawRound(game, DateTime.Now);
        var history = Latest(game);
        int win = tickets.Where(t => t.owner == user && t.game == game && t.play == draw.play).Sum(t => t.win);
        string next = Stamp(draw.time.AddSeconds(RoundSeconds));
        var reply = new Dictionary<string, object>
        {
            ["status"] = true, ["gameplay"] = draw.play, ["gametime"] = 0, ["usercredit"] = user.credit.ToString(),
            ["win_number"] = draw.result, ["gamebonus"] = draw.bonus, ["win_amount"] = win
        };
        switch (game)
        {
            case TrippleChance:
                reply["tripple_gameplay"] = draw.play;
                reply["tripple_winnumber"] = draw.result;
                reply["tripple_doublebonus"] = draw.bonus;
                reply["tripple_winamount"] = win;
                reply["tripple_gametime"] = 0;
                reply["tripple_nextdraw"] = next;
                reply["tripple_history_tripples"] = history.Select(d => int.Parse(d.result));
                reply["tripple_history_doubles"] = history.Select(d => int.Parse(d.result) % 100);
                reply["tripple_history_singles"] = history.Select(d => int.Parse(d.result) % 10);
                reply["tripple_history_draw_time"] = history.Select(d => Clock(d.time));
                reply["tripple_doublebonus_history"] = history.Select(d => d.bonus);
                break;
            case JeetoJoker:
                reply["jeetojokernext_draw"] = next;
                reply["jeetojokerhistory"] = history.Select(d => d.result);
                reply["jeetojokerhistory_bonus"] = history.Select(d => d.bonus);
                reply["jeetojokerhistory_time"] = history.Select(d => Clock(d.time));
                break;
            default:
                reply["next_draw"] = next;
                reply["funtargethistory"] = history.Select(d => d.result);
                reply["funtargethistory_bonus"] = history.Select(d => d.bonus);
                reply["funtargethistory_time"] = history.Select(d => Clock(d.time));
                break;
        }
        return reply;
    }

    object Claim(Account user, IEnumerable<Ticket> chosen)
    {
        var claimable = chosen.Where(t => t.drawn && t.win > 0 && !t.claimed).ToList();
        if (claimable.Count == 0) return new { status = false, message = "Nothing to claim", credit = user.credit.ToString() };
        foreach (var ticket in claimable)
        {
            ticket.claimed = true;
            user.credit += ticket.win;
        }
        return new { status = true, message = "Claimed " + claimable.Sum(t => t.win), credit = user.credit.ToString() };
    }

    object Cancel(Account user, Ticket ticket)
    {
        if (ticket == null || ticket.drawn || ticket.cancelTime != null || ticket.play != rounds[ticket.game].play)
            return new { status = false, message = "This ticket can't be cancelled", credit = user.credit.ToString() };
        ticket.cancelTime = DateTime.Now;
        user.credit += ticket.total;
        return new { status = true, message = "Ticket cancelled", credit = user.credit.ToString() };
    }

    object Details(Ticket ticket, bool reprint)
    {
        if (ticket == null) return new { status = false, message = "No such ticket" };
        if (reprint) ticket.copyTime = DateTime.Now;
        var details = new Dictionary<string, object>
        {
            ["status"] = true, ["unique_id"] = ticket.id, ["gameplay"] = ticket.play, ["credit"] = ticket.owner.credit.ToString(),
            ["bettime"] = Stamp(ticket.betTime), ["bet_time"] = Stamp(ticket.betTime), ["drawtime"] = Stamp(ticket.drawTime),
            ["draw_time"] = Stamp(ticket.drawTime), ["totalbet"] = ticket.total.ToString(), ["total_bet"] = ticket.total.ToString(),
            ["winposition"] = ticket.result, ["win_position"] = ticket.result, ["winamount"] = ticket.win.ToString(),
            ["copytime"] = ticket.copyTime.HasValue ? Stamp(ticket.copyTime.Value) : null, ["play_details"] = ticket.slots,
            ["single_bets"] = ticket.singles, ["double_bets"] = ticket.doubles
        };
        for (int p = 0; p < ticket.triples.Length; p++) details["tripple_bets" + p] = ticket.triples[p];
        return details;
    }

    static bool Within(DateTime time, string from, string to) =>
        (string.IsNullOrEmpty(from) || time.Date >= DateTime.Parse(from).Date) && (string.IsNullOrEmpty(to) || time.Date <= DateTime.Parse(to).Date);

    object Summary(Account user, int game, string from, string to, bool unclaimedOnly)
    {
        var rows = tickets.Where(t => t.owner == user && t.game == game && Within(t.betTime, from, to))
            .Where(t => !unclaimedOnly || (t.win > 0 && !t.claimed)).Reverse().ToList();
        string Status(Ticket t) => t.cancelTime != null ? "Cancelled" : !t.drawn ? "Pending" : t.win == 0 ? "Lost" : t.claimed ? "Claimed" : "Unclaimed";
        return new
        {
            status = true, msg = rows.Count, game_play = rows.Select(t => t.play), game_id = rows.Select(t => t.id),
            play = rows.Select(t => t.total.ToString()), win = rows.Select(t => t.win.ToString()),
            claim_point = rows.Select(t => t.claimed ? t.win.ToString() : "0"), ticket_status = rows.Select(Status),
            draw_time = rows.Select(t => Stamp(t.drawTime)), result = rows.Select(t => t.result), ticket_time = rows.Select(t => Stamp(t.betTime)),
            cancel_time = rows.Select(t => t.cancelTime.HasValue ? Stamp(t.cancelTime.Value) : null),
            double_bonus = rows.Select(t => t.drawn && game == TrippleChance ? draws[game].First(d => d.play == t.play).bonus : 0),
            start_point = rows.Select(t => t.startPoint), end_point = rows.Select(t => t.endPoint), play_status = rows.Select(Status),
            total_summary_act = rows.Count, total_summary = rows.Count, current_page = 1, total_pages = 1
        };
    }

    object Results(int game, string day)
    {
        var data = draws[game].Where(d => Within(d.time, day, day)).Reverse()
            .Select(d => new { drawtime = Stamp(d.time), result = d.result, double_bonus = d.bonus });
        return new { status = true, data };
    }

    object Report(Account user, int game, string from, string to)
    {
        var rows = tickets.Where(t => t.owner == user && t.game == game && t.cancelTime == null && Within(t.betTime, from, to)).ToList();
        int play = rows.Sum(t => t.total), win = rows.Sum(t => t.win), commission = play * 5 / 100;
        return new
        {
            status = true, name = user.name, from_date = from, to_date = to, play_point = play, win_point = win,
            claim_point = rows.Where(t => t.claimed).Sum(t => t.win), unclaim_point = rows.Where(t => !t.claimed).Sum(t => t.win),
            commission_point = commission, ntp_point = play - win - commission, end_point = user.credit, agent_point = commission
        };
    }
}
