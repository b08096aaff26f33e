// The scenes, built from the project's classes as the Unity editor's scene files would hold them:
// objects named so that the Player's commands reach them, sprites and clips as blank placeholders
// named after their role.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Register must run before any scene loads. It fills Urls and Games, which the Build methods read,
/// and hands each Build method to the engine, which runs it each time that scene is loaded.
/// </summary>
public static class Scenes
{
    public const string Login = "Login";
    /// <summary>
    /// One Url_Data asset, given both to the login manager and to every game's settings.
    /// </summary>
    public static Url_Data Urls;
    /// <summary>
    /// Keyed by each asset's own name field. The builders and the call command's GameSettings
    /// arguments look games up here.
    /// </summary>
    public static readonly Dictionary<string, GameSettings> Games = new Dictionary<string, GameSettings>();

    /// <summary>Loads the assets from the folder and registers the scenes with the engine.</summary>
    public static void Register(string assetFolder)
    {
        Urls = Load<Url_Data>(Path.Combine(assetFolder, "Url_Data.json"));
        // A missing file throws from File.ReadAllText and stops the registration.
        foreach (var name in new[] { "TrippleChance", "JeetoJoker", "FunTarget" })
        {
            var game = Load<GameSettings>(Path.Combine(assetFolder, name + ".json"));
            game.all_url = Urls;
            // The key is the name inside the JSON, not the file name; two assets with the same
            // name leave only the later one.
            Games[game.name] = game;
        }
        // Each scene gets an index and an address. Engine.AddressOf(0) gives Login, which is the
        // scene the Player loads first.
        Engine.RegisterScene(0, Login, BuildLogin);
        Engine.RegisterScene(1, "LY", BuildLobby);
        Engine.RegisterScene(2, "TC", BuildTripple);
        Engine.RegisterScene(3, "JJ", BuildJeeto);
        Engine.RegisterScene(4, "FT", BuildFun);
    }

    static T Load<T>(string path) where T : ScriptableObject, new()
    {
        var asset = ScriptableObject.CreateInstance<T>();
        // Fields absent from the JSON keep the values the new instance already has.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), asset);
        return asset;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object as a root of the scene.
        go.transform.SetParent(parent);
        // Objects made inactive here can't be found by the commands until something activates
        // them.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every component gets its own new object of that name.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string sprite)
    {
        var image = Add<Image>(name, parent);
        // The sprite is a blank placeholder that carries only its name.
        image.sprite = new Sprite(sprite);
        return image;
    }

    static GameObject Button(string name, Transform parent, UnityAction onClick = null)
    {
        // The button's image sprite takes the button's own name, so show lists, for example, Bet
        // <Bet>.
        var go = Picture(name, parent, name).gameObject;
        var button = go.AddComponent<Button>();
        // Without a listener the button does nothing on click until a script adds one.
        if (onClick != null) button.onClick.AddListener(onClick);
        // Every button built here also gets a Hover_Effect with scale 1.1 and speed 10, which the
        // hover and leave commands reach.
        var hover = go.AddComponent<Hover_Effect>();
        hover.scale_size = new Vector3(1.1f, 1.1f, 1.1f);
        hover.scale_speed = 10;
        return go;
    }

    /// <summary>
    /// Names run from role_0 to role_(count-1); Sprites("coin", 7) gives coin_0 to coin_6.
    /// </summary>
    static Sprite[] Sprites(string role, int count) => Enumerable.Range(0, count).Select(i => new Sprite(role + "_" + i)).ToArray();

    /// <summary>
    /// Each call makes a fresh list, so a game's bet sheet and repeat sheet never share one.
    /// </summary>
    static List<int> Zeros(int count) => Enumerable.Repeat(0, count).ToList();

    static void BuildLogin()
    {
        // This one object holds the login scene's shared scripts, together with the audio source
        // that the audio script is given.
        var keeper = Obj("GameManager");
        keeper.AddComponent<UserData>();
        keeper.AddComponent<GameData>();
        var audio = keeper.AddComponent<Audio_Animation>();
        audio.gameSound = keeper.AddComponent<AudioSource>();
        audio.login_Scene = new Audio_Animation.login_S { button = new AudioClip("login_button"), login_sound = new AudioClip("login_sound") };
        audio.lobby_Scene = new Audio_Animation.lobby_S { button = new AudioClip("lobby_button"), welcome_sound = new AudioClip("welcome_sound") };
        var loader = keeper.AddComponent<AddressablesLoader>();
        keeper.AddComponent<TicketManager>();

        var canvas = Obj("LoginCanvas").transform;
        var ui = Add<BC_Login_UI>("LoginUI", canvas);
        ui.username = Add<TMP_InputField>("Username", canvas);
        ui.password = Add<TMP_InputField>("Password", canvas);
        ui.warningtext = Text("Warning", canvas);
        var manager = Add<BC_LoginManager>("LoginManager", canvas);
        manager.bitcoiUi = ui;
        manager.urldata = Urls;
        manager.dev = 1;
        manager.rememberCheck = Add<Toggle>("Remember", canvas);
        manager.rememberCheck.isOn = false;
        // The loader on GameManager is given the slider that sits on the login canvas.
        loader.loadingSlider = Add<Slider>("LoadingSlider", canvas);
        // The login and quit buttons call the manager's methods directly. So "click LoginButton"
        // and "call BC_LoginManager.TriggerLogin" reach the same code.
        Button("LoginButton", canvas, manager.TriggerLogin);
        Button("QuitButton", canvas, manager.QuitGame);
    }

    static void BuildLobby()
    {
        var canvas = Obj("LobbyCanvas").transform;
        var ui = Add<LobbyUI>("LobbyUI", canvas);
        ui.username = Text("Username", canvas);
        ui.balance = Text("Balance", canvas);
        // The lobby UI is given the Jeeto Joker settings.
        ui.game_info = Games["JeetoJoker"];
        for (int i = 0; i < 3; i++)
        {
            // Only Panel0 starts active, matching tab_on_0 on its button. Panel1, Panel2 and
            // everything they hold stay hidden from the commands until a tab is selected.
            ui.panels.Add(Obj("Panel" + i, canvas, i == 0));
            ui.panel_buttons.Add(Picture("PanelButton" + i, canvas, i == 0 ? "tab_on_" + i : "tab_off_" + i).gameObject);
            ui.button_on.Add(new Sprite("tab_on_" + i));
            ui.button_off.Add(new Sprite("tab_off_" + i));
        }
        var manager = Add<Lobby_Manager>("LobbyManager", canvas);
        for (int i = 0; i < 3; i++)
        {
            // Each pass takes its own copy of i; without it, the lambdas would share i and all
            // pass 3.
            int panel = i;
            // The tab pictures get a Button here, so they have no Hover_Effect. Each passes its
            // own panel index.
            ui.panel_buttons[i].AddComponent<Button>().onClick.AddListener(() => manager.PanelSelection(panel));
        }
        // One button per game, named like JeetoJokerButton, is placed under Panel0. Each passes
        // its own GameSettings to ChooseGame.
        foreach (var game in Games.Values)
            Button(game.name + "Button", ui.panels[0].transform, () => manager.ChooseGame(game));
        Button("CloseLobby", canvas, manager.CloseLobby);
        Button("MinimiseLobby", canvas, manager.MinimiseLobby);
    }

    /// <summary>The parts that every game holds: labels, toggles, the info panel and its row prefabs.</summary>
    static Transform Common(GamePlayManager game, Transform canvas, out GameObject infoPanel)
    {
        // Common fills the fields that every GamePlayManager game shares, so all three games get
        // the same labels and info panel.
        game.timer_txt = Text("Timer", canvas);
        game.notification_txt = Text("Notification", canvas);
        game.balance_txt = Text("Balance", canvas);
        game.username_txt = Text("Username", canvas);
        game.block_panel = Obj("BlockPanel", canvas);
        game.mute = new Sprite("sound_off");
        game.unmute = new Sprite("sound_on");

        infoPanel = Obj("InfoPanel", canvas);
        var info = infoPanel.transform;
        // Writes indexes 0 to 4, so the game's tab, page and sprite arrays need at least five
        // slots.
        for (int i = 0; i < 5; i++)
        {
            // Copied so that each tab's listener keeps its own index.
            int tab = i;
            game.info_buttns[i] = Button("InfoTab" + i, info, () => game.InfoPanel_UiManager(tab));
            game.info_panels[i] = Obj("InfoPage" + i, info);
            game.button_on[i] = new Sprite("info_tab_on_" + i);
            game.button_off[i] = new Sprite("info_tab_off_" + i);
        }
        game.start_date = Add<TMP_InputField>("FromDate", info);
        game.to_date = Add<TMP_InputField>("ToDate", info);
        game.manual_claim = Add<TMP_InputField>("ManualClaimId", info);
        // Both calendars start inactive.
        game.fromCalender = Obj("FromCalendar", info, false);
        game.toCalender = Obj("ToCalendar", info, false);
        game.parent = Obj("Rows", info).transform;
        // Each row prefab lists its script's label fields. HistoryRow, for example, gets ten text
        // children such as ticket_id and draw_time.
        game.prefab_GH = Row<GameHistoryItems>("HistoryRow", "ticket_id", "game_id", "start_point", "play", "win", "end_point", "claim", "result", "draw_time", "ticket_time");
        game.prefab_SR = Row<SalesReportItem>("ReportRow", "namee", "play", "win", "claim", "unclaim", "end", "comm", "ntp");
        game.prefab_GR = Row<GameResult>("ResultRow", "draw_time", "result");
        return info;
    }

    /// <summary>A row prefab: a button whose script's label fields each point at a text child of that name.</summary>
    static GameObject Row<T>(string name, params string[] labels) where T : Component, new()
    {
        // The row has no parent and is marked as a prefab, so it sits outside the canvas.
        var row = Obj(name);
        row.MarkAsPrefab();
        row.AddComponent<Button>();
        var script = row.AddComponent<T>();
        foreach (var label in labels)
            typeof(T).GetField(label).SetValue(script, Text(label, row.transform));
        return row;
    }

    static void Buttons(Transform parent, params (string name, UnityAction onClick)[] buttons)
    {
        // Each tuple becomes one button under parent.
        foreach (var (name, onClick) in buttons) Button(name, parent, onClick);
    }

    /// <summary>
    /// Chip buttons are named after their value, for example Chip50, and each passes that value to
    /// the click handler. The array keeps the order of values.
    /// </summary>
    static GameObject[] Chips(Transform parent, int[] values, Action<int> onClick) =>
        values.Select(v => Button("Chip" + v, parent, () => onClick(v))).ToArray();

    static GameObject History(Transform parent, string sprite)
    {
        var history = Obj("History", parent);
        // Makes ten pictures, History0 to History9, each with a text child named Time, so the
        // commands must tell those children apart with #n.
        for (int i = 0; i < 10; i++) Text("Time", Picture("History" + i, history.transform, sprite).transform);
        return history;
    }

    static GameObject Panel(string name, Transform parent, string sprite)
    {
        var panel = Picture(name, parent, sprite).gameObject;
        // Each panel carries one Amount text child.
        Text("Amount", panel.transform);
        return panel;
    }

    static void BuildJeeto()
    {
        var canvas = Obj("JeetoCanvas").transform;
        var jj = Add<JeetoJoker>("JeetoJoker", canvas);
        jj.jeeto_SO = Games["JeetoJoker"];
        // Common also sets info_panel through the out parameter. Its returned transform receives
        // the info buttons further down.
        var info = Common(jj, canvas, out jj.info_panel);
        jj.timer_progress_bar = Picture("TimerBar", canvas, "timer_bar").gameObject;
        jj.autoclaim_toggle = Add<Toggle>("AutoClaimToggle", canvas);
        jj.play = Text("Play", canvas);
        jj.win = Text("Win", canvas);
        jj.balance_2 = Text("Balance2", canvas);
        jj.win_panel = Panel("WinPanel", canvas, "win_panel");
        jj.history_object = History(canvas, "history");
        jj.bonus_anim = Obj("BonusAnim", canvas);
        jj.win_highlight = Obj("WinHighlight", canvas);
        jj.wheel_center = Picture("WheelCenter", canvas, "wheel_center").gameObject;
        // The Bonus picture is a child of WheelCenter, so it is hidden whenever WheelCenter is.
        Picture("Bonus", jj.wheel_center.transform, "bonus");
        jj.outer_animator = Add<Animator>("OuterWheel", canvas);
        jj.inner_animator = Add<Animator>("InnerWheel", canvas);
        // The lambda reads sound_icon at click time, after the assignment, so it passes the button
        // itself.
        jj.sound_icon = Button("SoundIcon", canvas, () => jj.SpeakerOnOff(jj.sound_icon));
        // These counts match the seven chips and the twelve stored slots built below.
        jj.coin_sprites = Sprites("coin", 7);
        jj.history_items = Sprites("card", 12);
        jj.history_items_main = Sprites("card_main", 12);
        jj.bonus_sprite = Sprites("bonus", 9);
        jj.bet_sheet = Zeros(12);
        jj.repeat_sheet = Zeros(12);
        jj.chips = Chips(canvas, new[] { 2, 5, 10, 50, 100, 500, 1000 }, jj.OnCoinClick);
        // All nineteen slot buttons call OnSlotClick with their index. Only Slot0 to Slot11 are
        // stored in slots and get the parts below; Slot12 to Slot18 are bare buttons.
        for (int i = 0; i < 19; i++)
        {
            int slot = i;
            var go = Button("Slot" + i, canvas, () => jj.OnSlotClick(slot));
            if (i >= 12) continue;
            jj.slots[i] = go;
            // Each stored slot holds a Highlight, a Card label and a hidden Coin tagged coin, with
            // an Amount label inside the coin.
            Obj("Highlight", go.transform);
            Text("Card", go.transform);
            var coin = Picture("Coin", go.transform, "coin");
            // The tag is set while the coin is still active; SetActive(false) then hides it from
            // the commands.
            coin.gameObject.tag = "coin";
            coin.gameObject.SetActive(false);
            Text("Amount", coin.transform);
            // The right-click script is given the slot number and the game's id from the settings.
            var right = go.AddComponent<Mouse_RightClick>();
            right.slot_num = i;
            right.game_id = jj.jeeto_SO.game_id;
        }
        // These game buttons are direct children of the canvas.
        Buttons(canvas, ("Bet", jj.Bet_BTN), ("Clear", jj.Clear_BTN), ("Double", jj.Double_BTN), ("Repeat", jj.Repeat_BTN),
            ("Close", jj.CloseJeeto), ("Info", jj.InfoPanel));
        // The info panel's own buttons sit under InfoPanel, beside its tabs and rows.
        Buttons(info, ("ViewHistory", jj.ViewGameHistory), ("ViewUnclaimed", jj.ViewUnclaimed), ("ViewResult", jj.ViewGameResult),
            ("ViewReport", jj.ViewReport), ("Claim", jj.Claim), ("ManualClaim", jj.ManualClaim), ("AllClaim", jj.AllClaim),
            ("Cancel", jj.Cancel), ("Details", jj.Details), ("RePrint", jj.RePrint));
    }

    static void BuildFun()
    {
        var canvas = Obj("FunCanvas").transform;
        var ft = Add<FunTarget>("FunTarget", canvas);
        ft.funtarget_SO = Games["FunTarget"];
        var info = Common(ft, canvas, out ft.info_panel);
        ft.autoclaim_toggle = Add<Toggle>("AutoClaimToggle", canvas);
        ft.play = Text("Play", canvas);
        ft.win = Text("Win", canvas);
        ft.win_panel = Panel("WinPanel", canvas, "win_panel");
        ft.history_object = History(canvas, "history");
        ft.bonus_anim = Obj("BonusAnim", canvas);
        // In Fun Target the wheel centre is a bare object, and its Bonus child is a text rather
        // than a picture.
        ft.wheel_center = Obj("WheelCenter", canvas);
        Text("Bonus", ft.wheel_center.transform);
        ft.wheel_animator = Add<Animator>("Wheel", canvas);
        ft.sound_icon = Button("SoundIcon", canvas, () => ft.SpeakerOnOff(ft.sound_icon));
        ft.history_items = Sprites("number", 10);
        ft.bonus_sprite = Sprites("bonus", 5);
        ft.bet_sheet = Zeros(10);
        ft.repeat_sheet = Zeros(10);
        // Fun Target's chips run from 1 to 500, while Jeeto Joker's run from 2 to 1000.
        ft.chips = Chips(canvas, new[] { 1, 2, 5, 10, 50, 100, 500 }, ft.OnCoinClick);
        for (int i = 0; i < 12; i++)
        {
            int slot = i;
            // Builds twelve buttons: indexes 0 to 9 are Slot0 to Slot9, 10 is Odd and 11 is Even.
            // So "click Odd" calls OnSlotClick(10).
            var go = Button(i == 10 ? "Odd" : i == 11 ? "Even" : "Slot" + i, canvas, () => ft.OnSlotClick(slot));
            // Odd and Even are not stored in slots and get neither an Amount label nor a
            // right-click script.
            if (i >= 10) continue;
            ft.slots[i] = go;
            Text("Amount", go.transform);
            var right = go.AddComponent<Mouse_RightClick>();
            right.slot_num = i;
            right.game_id = ft.funtarget_SO.game_id;
        }
        Buttons(canvas, ("Bet", ft.Bet_BTN), ("Clear", ft.Clear_BTN), ("Double", ft.Double_BTN), ("Repeat", ft.Repeat_BTN),
            ("Close", ft.CloseFunTarget), ("Info", ft.InfoPanel));
        Buttons(info, ("ViewHistory", ft.ViewGameHistory), ("ViewUnclaimed", ft.ViewUnclaimed), ("ViewResult", ft.ViewGameResult),
            ("ViewReport", ft.ViewReport), ("Claim", ft.Claim), ("ManualClaim", ft.ManualClaim), ("AllClaim", ft.AllClaim),
            ("Cancel", ft.Cancel), ("Details", ft.Details), ("RePrint", ft.RePrint));
    }

    /// <summary>A bet button of Tripple Chance: the chip under it shows the number and the amount.</summary>
    static GameObject BetButton(string name, Transform parent, UnityAction onClick)
    {
        // The bet button has both the Image that Button adds and a text with its own name, so show
        // prints its label and its sprite.
        var go = Button(name, parent, onClick);
        go.AddComponent<TextMeshProUGUI>().text = name;
        // The chip starts hidden. Its Number text repeats the button's name, and its Amount starts
        // empty.
        var chip = Obj("Chip", go.transform, false);
        Text("Number", chip.transform, name);
        Text("Amount", chip.transform);
        return go;
    }

    static void BuildTripple()
    {
        var canvas = Obj("TrippleCanvas").transform;
        var tc = Add<TrippleChance>("TrippleChance", canvas);
        tc.tripple_SO = Games["TrippleChance"];
        var info = Common(tc, canvas, out tc.info_panel);
        tc.play = Text("Play", canvas);
        tc.autoclaim_toggle = Add<Toggle>("AutoClaimToggle", canvas);
        // Sets up ten single bets, a hundred double bets and ten sheets of a hundred each, bet_0
        // to bet_9.
        tc.bet_single = Zeros(10);
        tc.bet_double = Zeros(100);
        tc.bet_0 = Zeros(100); tc.bet_1 = Zeros(100); tc.bet_2 = Zeros(100); tc.bet_3 = Zeros(100); tc.bet_4 = Zeros(100);
        tc.bet_5 = Zeros(100); tc.bet_6 = Zeros(100); tc.bet_7 = Zeros(100); tc.bet_8 = Zeros(100); tc.bet_9 = Zeros(100);
        tc.chips = Chips(canvas, new[] { 2, 5, 10, 20, 50, 100, 500, 1000 }, tc.OnCoinClick);
        var board = Obj("TripleBoard", canvas).transform;
        // For each i from 0 to 9 this builds a board panel; its tab, row and column buttons; and
        // the single button S0 to S9. The Row buttons pass i times 10, so TripleRow3 calls
        // TrippleRowSelection(30), while the Column buttons pass i.
        for (int i = 0; i < 10; i++)
        {
            int panel = i;
            tc.t_panels[i] = Obj("TriplePanel" + i, board);
            Button("TripleTab" + i, canvas, () => tc.TriplePanelSelection(panel));
            Button("TripleRow" + i, canvas, () => tc.TrippleRowSelection(panel * 10));
            Button("TripleColumn" + i, canvas, () => tc.TrippleColumnSelection(panel));
            Button("DoubleRow" + i, canvas, () => tc.DoubleRowSelection(panel * 10));
            Button("DoubleColumn" + i, canvas, () => tc.DoubleColumnSelection(panel));
            tc.s_buttons[i] = BetButton("S" + i, canvas, () => tc.OnSingleClick(panel));
        }
        // Mask is made after the ten panels, so it is the board's last child.
        tc.mask = Obj("Mask", board);
        var triples = Obj("Triples", canvas).transform;
        var doubles = Obj("Doubles", canvas).transform;
        for (int i = 0; i < 100; i++)
        {
            int number = i;
            // Triple buttons are named 00 to 99 by the two-digit format (7 gives 07), and doubles
            // D00 to D99; both pass the plain number.
            tc.t_buttons[i] = BetButton(i.ToString("D2"), triples, () => tc.OnTripleClick(number));
            tc.d_buttons[i] = BetButton("D" + i.ToString("D2"), doubles, () => tc.OnDoubleClick(number));
        }
        var history = Obj("History", canvas).transform;
        // Builds six history rows, each spread over four labels named Time, Triple, Double and
        // Single followed by the row index.
        for (int i = 0; i < 6; i++)
        {
            tc.time_history[i] = Text("Time" + i, history);
            tc.triple_history[i] = Text("Triple" + i, history);
            tc.double_history[i] = Text("Double" + i, history);
            tc.single_history[i] = Text("Single" + i, history);
        }
        tc.win_panel = Panel("WinPanel", canvas, "win_panel");
        tc.win_highlight = Obj("WinHighlight", canvas);
        tc.bonus_anim = Obj("BonusAnim", canvas);
        tc.wheel_center = Obj("WheelCenter", canvas);
        Text("Bonus", tc.wheel_center.transform);
        tc.win_light = Obj("WinLight", canvas);
        tc._single = Add<Animator>("SingleWheel", canvas);
        tc._double = Add<Animator>("DoubleWheel", canvas);
        tc._triple = Add<Animator>("TripleWheel", canvas);
        tc.sound_icon = Button("SoundIcon", canvas, () => tc.SpeakerOnOff(tc.sound_icon));
        // Tripple Chance gets no Repeat button, unlike the other two games. Its two random buttons
        // both pass 10.
        Buttons(canvas, ("Bet", tc.Bet_BTN), ("Clear", tc.Clear_BTN), ("Double", tc.Double_BTN), ("Close", tc.CloseTripple),
            ("Info", tc.InfoPanel), ("RandomDouble", () => tc.OnRandomClickDouble(10)), ("RandomTriple", () => tc.OnRandomClickTripple(10)));
        Buttons(info, ("ViewHistory", tc.ViewGameHistory), ("ViewUnclaimed", tc.ViewUnclaimed), ("ViewResult", tc.ViewGameResult),
            ("ViewReport", tc.ViewReport), ("Claim", tc.Claim), ("ManualClaim", tc.ManualClaim), ("AllClaim", tc.AllClaim),
            ("Cancel", tc.Cancel), ("Details", tc.Details), ("RePrint", tc.RePrint));
    }
}
