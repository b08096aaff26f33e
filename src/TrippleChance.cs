/*
 * Runs one round of a betting game driven by a countdown in FixedUpdate, with stakes on single,
 * double and triple slots kept in twelve integer lists. Button handlers add coins to these lists,
 * and after every change GetBalance sums them into totalbet. The spendable temp_balance is
 * current_balance minus that sum. TimeController moves the round through timed stages: last
 * chance, no more bets with input blocked, DrawBet, and finally a reset that starts
 * BeginAnimation. Server results read from GameData (startGame, placeBet, drawGame, updatebalance)
 * feed the balance, history labels and wheel animators through Start, BetSettle, FalseBet and
 * ResetForNextDraw. The boolean stage flags keep each timed stage to one run per round, and
 * ResetForNextDraw clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using TMPro;

public class TrippleChance : GamePlayManager {
    [Header("Local UI Variables")]
    public float game_timer = 100.0f;
    public TextMeshProUGUI play;
    /// <summary>
    /// Degrees per second for the spinning chip, scaled by Time.deltaTime in RotateChip.
    /// </summary>
    private float rotate_speed = 160.0f;
    /// <summary>
    /// Coin value whose chip spins. It starts at 5, which matches the selected_coin that Start
    /// sets, so chips[1] spins from the first tick.
    /// </summary>
    private int anim_chip = 5;
    public GameSettings tripple_SO;
    /// <summary>
    /// Balance shown to the player: current_balance minus all stakes. Callers reassign it from
    /// GetBalance after every stake change, because GetBalance itself only returns the value.
    /// </summary>
    public float temp_balance;
    /// <summary>
    /// Index 0 to 9 of the visible triple panel. It picks which bet_N list OnTripleClick, the
    /// random, row and column selectors, and DisplayBet(int) read or write.
    /// </summary>
    public int current_tpanel;

    [Header("Bets Array")]
    public List<int> bet_single = new List<int>();
    public List<int> bet_double = new List<int>();
    /// <summary>
    /// One list per triple panel. Button i on panel N stores its stake in bet_N[i], so all ten
    /// panels share the same t_buttons objects but keep separate stakes.
    /// </summary>
    public List<int> bet_0 = new List<int>();
    public List<int> bet_1 = new List<int>();
    public List<int> bet_2 = new List<int>();
    public List<int> bet_3 = new List<int>();
    public List<int> bet_4 = new List<int>();
    public List<int> bet_5 = new List<int>();
    public List<int> bet_6 = new List<int>();
    public List<int> bet_7 = new List<int>();
    public List<int> bet_8 = new List<int>();
    public List<int> bet_9 = new List<int>();

    [Header("Objects Array")]
    public GameObject[] chips = new GameObject[8];
    public GameObject[] t_panels = new GameObject[10];
    /// <summary>
    /// Shared by every triple panel. TriplePanelSelection relabels them and DisplayBet(int) redraws
    /// their stake markers from the selected bet_N list.
    /// </summary>
    public GameObject[] t_buttons = new GameObject[100];
    public GameObject[] d_buttons = new GameObject[100];
    public GameObject[] s_buttons = new GameObject[10];

    /// <summary>
    /// SetHistory writes exactly six entries into each of these label arrays.
    /// </summary>
    public TextMeshProUGUI[] time_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] triple_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] double_history = new TextMeshProUGUI[6];
    public TextMeshProUGUI[] single_history = new TextMeshProUGUI[6];
    /// <summary>
    /// Sum of all stakes, rewritten on every GetBalance call. OnUIPlayWin, Bet_BTN and Double_BTN
    /// read the last computed value.
    /// </summary>
    public int totalbet;
    public Toggle autoclaim_toggle;
    public GameObject mask;
    public GameObject win_panel;
    public GameObject win_highlight;
    public GameObject bonus_anim;
    public GameObject wheel_center;
    public GameObject win_light;
    /// <summary>
    /// Animator state names are the single characters of the winning string, played by SetWheel and
    /// BeginAnimation.
    /// </summary>
    public Animator _single;
    public Animator _double;
    public Animator _triple;

    public Animation[] singles = new Animation[10];
    public Animation[] doubles = new Animation[10];
    public Animation[] triples = new Animation[10];

    [Space(10)]
    [Header("Booleans")]
    bool drawbet_called = false;
    bool nomorebet_called = false;
    bool lastchance_called = false;
    /// <summary>
    /// Set in Awake by SetSound, so it is ready before Start calls TriggerAudio.
    /// </summary>
    AudioSource speaker;
    public GameObject sound_icon;

    public GameObject info_panel;

    /// <summary>
    /// Reads indexes 0 to 5 of every list, so each list passed in needs at least six entries, or an
    /// index exception is thrown.
    /// </summary>
    public virtual void SetHistory(List<string> time, List<int> t_history, List<int> d_history, List<int> s_history) {
        for (int i = 0; i < 6; i++) {
            time_history[i].text = time[i];
            triple_history[i].text = t_history[i].ToString();
            double_history[i].text = d_history[i].ToString();
            single_history[i].text = s_history[i].ToString();
        }
    }

    /// <summary>
    /// Character 0 of win drives the triple animator, 1 the double and 2 the single. For "472",
    /// _triple plays "4", _double plays "7" and _single plays "2". A normalized time of 1.0 jumps
    /// to the end of each state, so the result shows without a spin.
    /// </summary>
    public virtual void SetWheel(string win) {
        _single.Play(win[2].ToString(), 0, 1.0f);
        _double.Play(win[1].ToString(), 0, 1.0f);
        _triple.Play(win[0].ToString(), 0, 1.0f);
    }

    /// <summary>
    /// Takes the gameSound source from the first Audio_Animation found in the scene and sets the
    /// icon sprite to the inherited mute or unmute image to match its current state.
    /// </summary>
    public void SetSound() {
        speaker = FindObjectOfType<Audio_Animation>().gameSound;

        if (speaker.mute)
            sound_icon.GetComponent<Image>().sprite = mute;
        else
            sound_icon.GetComponent<Image>().sprite = unmute;
    }

    /// <summary>
    /// Awake runs before Start, so speaker exists when Start plays the opening prompt.
    /// </summary>
    void Awake() {
        SetSound();
    }

    /// <summary>
    /// Setup order matters. The balance and selected_coin must be set before TriplePanelSelection
    /// and GameSettup, and history and wheel are filled from startGame before the first
    /// OnUIPlayWin.
    /// </summary>
    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        info_panel.SetActive(false);
        win_light.SetActive(false);
        win_highlight.SetActive(true);
        bonus_anim.SetActive(false);
        wheel_center.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.startGame.tripple_doublebonus[0] + "X";
        wheel_center.SetActive(true);

        // The server value is subtracted from a 120-second round. A tripple_gametime of 30 leaves
        // 90 seconds on the timer.
        game_timer = (120 - GameData.instance.startGame.tripple_gametime);

        current_balance = float.Parse(GameData.instance.startGame.usercredit);
        temp_balance = current_balance;

        selected_coin = 5;
        // 2 is the value AutoClaim uses when the toggle is on.
        tripple_SO.auto_claim = 2;
        tripple_SO.game_play = GameData.instance.startGame.tripple_gameplay;

        // Labels the shared triple buttons for panel 0 and draws its stakes before anything else
        // touches them.
        TriplePanelSelection(0);
        GameSettup(tripple_SO);
        SetHistory(GameData.instance.startGame.tripple_history_draw_time, GameData.instance.startGame.tripple_history_tripples, GameData.instance.startGame.tripple_history_doubles, GameData.instance.startGame.tripple_history_singles);
        SetWheel(GameData.instance.startGame.tripple_win_position);
        OnUIPlayWin();
        // Only plays the bet prompt while the round is still above the 20-second last-chance
        // stage.
        if(game_timer > 20)
        TriggerAudio(speaker, tripple_SO.placeyourbet);
    }

    void Update() {

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the countdown and chip
    /// spin advance once per physics step.
    /// </summary>
    void FixedUpdate() {
        game_timer -= Time.deltaTime;
        // The cast truncates toward zero, so -0.5 becomes 0. The reset branch therefore runs only
        // once game_timer reaches -1 or lower.
        TimeController((int)game_timer);
        RotateChip(anim_chip);
    }

    /// <summary>
    /// Branches are checked from the lowest threshold up, so each whole second lands in exactly one
    /// stage: 10 to 19 last chance, 5 to 9 no more bets, 0 to 4 DrawBet, and below 0 the reset. The
    /// reset sets game_timer to 120 before starting BeginAnimation, so that branch runs once per
    /// round.
    /// </summary>
    public void TimeController(int time) {
        if (time < 0) {
            game_timer = 120.0f;
            // Uses the winning string already stored in drawGame. BeginAnimation later calls
            // ResetForNextDraw, which clears the stage flags for the next round.
            StartCoroutine(BeginAnimation(GameData.instance.drawGame.tripple_winnumber));
        }
        else if (time < 5) {
            if (!drawbet_called) {
                // Called once per round, at the first tick where fewer than 5 whole seconds
                // remain.
                DrawBet(tripple_SO);
                drawbet_called = true;
            }
        }
        else if (time < 10) {
            if (!nomorebet_called) {
                StartCoroutine(PullText("No More Bets", notification_txt));
                TriggerAudio(speaker, tripple_SO.nomorebets);
                Debug.Log("done");
                // Zeroes every stake that is still on the board at this point. block_panel then
                // stops input until BetSettle, FalseBet or ResetForNextDraw hides it again.
                Clear_BTN();
                TriggerAudio(speaker, tripple_SO.countdown);
                DisplayBet(bet_single, s_buttons);
                DisplayBet(bet_double, d_buttons);
                DisplayBet(current_tpanel);
                nomorebet_called = true;
                block_panel.SetActive(true);
                info_panel.SetActive(false);
            }
        }
        else if (time < 20) {
            if (!lastchance_called) {
                StartCoroutine(PullText("Last Chance", notification_txt));
                TriggerAudio(speaker, tripple_SO.lastchance);
                lastchance_called = true;
            }
        }

        // On the reset tick the label shows the negative value passed in, such as -1. The next
        // tick shows 119.
        timer_txt.text = time.ToString();
    }

    /// <summary>
    /// Adopts the server credit as both current and temp balance and stores it in tripple_SO, then
    /// clears all stakes and refreshes the labels.
    /// </summary>
    public void UpdateBalance() {
        current_balance = float.Parse(GameData.instance.updatebalance.credit);
        temp_balance = current_balance;
        tripple_SO.balance = temp_balance;
        Clear_BTN();
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);
    }

    /// <summary>
    /// Adds up all twelve lists into totalbet and returns the remainder. With current_balance 100
    /// and stakes of 5 and 10, totalbet becomes 15 and 85 is returned. Empty lists sum to 0.
    /// </summary>
    public float GetBalance() {
        totalbet = 0;

        int singlebet = bet_single.Sum();
        int doublebet = bet_double.Sum();
        int tripplebet_0 = bet_0.Sum();
        int tripplebet_1 = bet_1.Sum();
        int tripplebet_2 = bet_2.Sum();
        int tripplebet_3 = bet_3.Sum();
        int tripplebet_4 = bet_4.Sum();
        int tripplebet_5 = bet_5.Sum();
        int tripplebet_6 = bet_6.Sum();
        int tripplebet_7 = bet_7.Sum();
        int tripplebet_8 = bet_8.Sum();
        int tripplebet_9 = bet_9.Sum();

        totalbet = tripplebet_0 + tripplebet_1 + tripplebet_2 + tripplebet_3 + tripplebet_4 + tripplebet_5 + tripplebet_6 + tripplebet_7 + tripplebet_8 + tripplebet_9 + singlebet + doublebet;

        return current_balance - totalbet;
    }

    public void TriplePanelSelection(int index) {
        string number = index.ToString();
        current_tpanel = index;
        // Later siblings draw on top in Unity UI. Moving the mask and then the panel to the end
        // leaves the chosen panel above the mask, and the mask above every other panel.
        mask.transform.SetAsLastSibling();
        t_panels[index].transform.SetAsLastSibling();

        // Each label is the panel digit followed by the button's object name. On panel 3, a button
        // named 07 reads 307, both on the button and on its nested child label.
        for(int i=0; i<t_buttons.Length; i++){
            t_buttons[i].GetComponent<TextMeshProUGUI>().text = number + t_buttons[i].name;
            t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = number + t_buttons[i].name;
        }

        DisplayBet(current_tpanel);
    }


    /// <summary>
    /// Adds the selected coin to the slot's existing stake, but only if one coin fits in
    /// temp_balance. The redraw then recomputes temp_balance.
    /// </summary>
    public void OnSingleClick(int button) {
        if(selected_coin <= temp_balance){
            bet_single[button] += selected_coin;
            OnSlotClick();
            DisplayBet(bet_single, s_buttons);
        }
    }

    public void OnDoubleClick(int button) {
        if(selected_coin <= temp_balance){
            bet_double[button] += selected_coin;
            OnSlotClick();
            DisplayBet(bet_double, d_buttons);
        }
    }

    /// <summary>
    /// Routes the stake to the bet list of the visible panel. A panel index outside 0 to 9 only
    /// logs a message.
    /// </summary>
    public void OnTripleClick(int button) {

        if(selected_coin <= temp_balance){
            switch (current_tpanel) {
                case 0:
                    bet_0[button] += selected_coin;
                    break;

                case 1:
                    bet_1[button] += selected_coin;
                    break;

                case 2:
                    bet_2[button] += selected_coin;
                    break;

                case 3:
                    bet_3[button] += selected_coin;
                    break;

                case 4:
                    bet_4[button] += selected_coin;
                    break;

                case 5:
                    bet_5[button] += selected_coin;
                    break;

                case 6:
                    bet_6[button] += selected_coin;
                    break;

                case 7:
                    bet_7[button] += selected_coin;
                    break;

                case 8:
                    bet_8[button] += selected_coin;
                    break;

                case 9:
                    bet_9[button] += selected_coin;
                    break;

                default:
                    Debug.Log("Unknown Error");
                    break;
            }
        }

        // These run whether or not a stake was added, so the balance and panel are redrawn either
        // way.
        OnSlotClick();
        DisplayBet(current_tpanel);
    }

    /// <summary>
    /// Rotation of every chip is reset, so the previously spinning chip stops upright. The new
    /// anim_chip value then picks which chip RotateChip turns next tick.
    /// </summary>
    public void OnCoinClick(int coinValue) {
        selected_coin = coinValue;
        anim_chip = coinValue;
        TriggerAudio(speaker, tripple_SO.chip_click);

        for (int i = 0; i < chips.Length; i++) {
            chips[i].transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// A value with no matching case, for example 3, rotates no chip.
    /// </summary>
    public void RotateChip(int anim_chip) {
        switch (anim_chip) {
            case 2:
                chips[0].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 5:
                chips[1].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 10:
                chips[2].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 20:
                chips[3].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 50:
                chips[4].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 100:
                chips[5].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 500:
                chips[6].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

            case 1000:
                chips[7].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;

        }
    }

    /// <summary>
    /// Shared follow-up after a stake change: click sound, fresh temp_balance from GetBalance,
    /// balance label and total label.
    /// </summary>
    public void OnSlotClick() {
        TriggerAudio(speaker, tripple_SO.slot_click);
        temp_balance = GetBalance();
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
    }

    /// <summary>
    /// Clears every stake first, including singles and triple panels, then places the selected coin
    /// on count distinct double slots. The balance check comes after the clear, so it compares
    /// against the full balance. Count 10 with coin 5 needs 50.
    /// </summary>
    public void OnRandomClickDouble(int count) {
        int total_slots = 100;
        List<int> random_bet = new List<int>();
        for (int i = 0; i < 100; i++) {
            random_bet.Add(i);
        }
        Clear_BTN();

        if(selected_coin*count <= temp_balance){
            while (count > 0) {
                // Random.Range with int arguments excludes the maximum, and total_slots is kept
                // equal to the list's current length. Every draw is therefore a valid index into
                // the remaining slots.
                int rand_num = random_bet[Random.Range(0, total_slots)];
                // Slot numbers in the list are unique, so removing by value takes out exactly the
                // slot just picked, and it cannot be drawn again.
                random_bet.Remove(rand_num);
                // Sets rather than adds, which is safe here because Clear_BTN just zeroed every
                // slot.
                bet_double[rand_num] = selected_coin;
                count--;
                total_slots--;
            }

            Debug.Log(ListToJson(random_bet));
        }

        // Runs even when the balance check fails, so the cleared board and full balance are shown.
        temp_balance = GetBalance();
        DisplayBet(bet_double, d_buttons);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
    }

    /// <summary>
    /// Same draw-without-repeats as OnRandomClickDouble, written into the visible panel's list.
    /// Unlike the double version, the board and balance are redrawn only when the check passes;
    /// otherwise the display is left as Clear_BTN drew it.
    /// </summary>
    public void OnRandomClickTripple(int count) {
        int total_slots = 100;
        List<int> random_bet = new List<int>();
        for (int i = 0; i < 100; i++) {
            random_bet.Add(i);
        }
        Clear_BTN();

        if(selected_coin*count <= temp_balance){
            while (count > 0) {
                int rand_num = random_bet[Random.Range(0, total_slots)];
                random_bet.Remove(rand_num);

                switch (current_tpanel) {
                    case 0:
                        bet_0[rand_num] = selected_coin;
                        break;

                    case 1:
                        bet_1[rand_num] = selected_coin;
                        break;

                    case 2:
                        bet_2[rand_num] = selected_coin;
                        break;

                    case 3:
                        bet_3[rand_num] = selected_coin;
                        break;

                    case 4:
                        bet_4[rand_num] = selected_coin;
                        break;

                    case 5:
                        bet_5[rand_num] = selected_coin;
                        break;

                    case 6:
                        bet_6[rand_num] = selected_coin;
                        break;

                    case 7:
                        bet_7[rand_num] = selected_coin;
                        break;

                    case 8:
                        bet_8[rand_num] = selected_coin;
                        break;

                    case 9:
                        bet_9[rand_num] = selected_coin;
                        break;
                }
                count--;
                total_slots--;
            }

            temp_balance = GetBalance();
            DisplayBet(current_tpanel);
            DisplayBalance(balance_txt, temp_balance);
            OnUIPlayWin();

            Debug.Log(ListToJson(random_bet));
        }
    }

    /// <summary>
    /// Needs room for ten coins, then adds one coin to each of ten consecutive slots starting at
    /// rownumber. A rownumber of 30 covers slots 30 to 39.
    /// </summary>
    public void DoubleRowSelection(int rownumber) {
        if(selected_coin*10 > temp_balance) return;
        Debug.Log("Double Row Clicked");
        for (int i = rownumber; i < rownumber + 10; i++) {
            bet_double[i] += selected_coin;
        }
        OnSlotClick();
        DisplayBet(bet_double, d_buttons);
    }

    /// <summary>
    /// Steps by 10 from the given start, so column 4 covers slots 4, 14, 24 and so on up to 94.
    /// </summary>
    public void DoubleColumnSelection(int columnnumber) {
        if(selected_coin*10 > temp_balance) return;
        for (int i = 0; i < 10; i++) {
            bet_double[columnnumber] += selected_coin;
            columnnumber += 10;
        }
        OnSlotClick();
        DisplayBet(bet_double, d_buttons);
    }

    /// <summary>
    /// Row version for the visible triple panel: ten consecutive slots from rownumber in that
    /// panel's list, after the same ten-coin balance check.
    /// </summary>
    public void TrippleRowSelection(int rownumber) {
        if(selected_coin*10 > temp_balance) return;
        switch (current_tpanel) {
            case 0:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_0[i] += selected_coin;
                }
                break;

            case 1:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_1[i] += selected_coin;
                }
                break;

            case 2:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_2[i] += selected_coin;
                }
                break;

            case 3:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_3[i] += selected_coin;
                }
                break;

            case 4:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_4[i] += selected_coin;
                }
                break;

            case 5:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_5[i] += selected_coin;
                }
                break;

            case 6:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_6[i] += selected_coin;
                }
                break;

            case 7:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_7[i] += selected_coin;
                }
                break;

            case 8:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_8[i] += selected_coin;
                }
                break;

            case 9:
                for (int i = rownumber; i < rownumber + 10; i++) {
                    bet_9[i] += selected_coin;
                }
                break;
        }
        OnSlotClick();
        DisplayBet(current_tpanel);
    }

    /// <summary>
    /// Column version for the visible triple panel. The counter is declared once because only one
    /// case runs per call.
    /// </summary>
    public void TrippleColumnSelection(int columnnumber) {
        if(selected_coin*10 > temp_balance) return;
        int i = 0;
        switch (current_tpanel) {
            case 0:
                while (i < 10) {
                    bet_0[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 1:
                while (i < 10) {
                    bet_1[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 2:
                while (i < 10) {
                    bet_2[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 3:
                while (i < 10) {
                    bet_3[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 4:
                while (i < 10) {
                    bet_4[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 5:
                while (i < 10) {
                    bet_5[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 6:
                while (i < 10) {
                    bet_6[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 7:
                while (i < 10) {
                    bet_7[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 8:
                while (i < 10) {
                    bet_8[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;

            case 9:
                while (i < 10) {
                    bet_9[columnnumber] += selected_coin;
                    columnnumber += 10;
                    i++;
                }
                break;
        }
        OnSlotClick();
        DisplayBet(current_tpanel);
    }

    /// <summary>
    /// Shows the last totalbet computed by GetBalance, or an empty label when nothing is staked.
    /// </summary>
    public void OnUIPlayWin(){
        if(totalbet > 0){
            play.text = totalbet.ToString();
        }else{
            play.text = "";
        }
    }

    /// <summary>
    /// Recomputes the balance and copies totalbet into the inherited total_bet before building the
    /// request.
    /// </summary>
    public void Bet_BTN() {  
        temp_balance = GetBalance();
        total_bet = totalbet;

        Debug.Log(temp_balance + " - " + total_bet);

        // The request object holds references to the same twelve lists, not copies. Later changes
        // to those lists, such as Clear_BTN zeroing them, show through it.
        TripleBetList bets = new TripleBetList();
        bets.singleBet = bet_single;
        bets.doubleBet = bet_double;
        bets.bet0 = bet_0;
        bets.bet1 = bet_1;
        bets.bet2 = bet_2;
        bets.bet3 = bet_3;
        bets.bet4 = bet_4;
        bets.bet5 = bet_5;
        bets.bet6 = bet_6;
        bets.bet7 = bet_7;
        bets.bet8 = bet_8;
        bets.bet9 = bet_9;

        Debug.Log(bet_0.Sum());

        // Sends only when something is staked and the game type is LIVE. In every other case the
        // "Empty Bet!!" message appears, including a non-zero stake outside LIVE.
        if (totalbet > 0 && tripple_SO.game_type == GameType.LIVE) {
            PlaceBet(tripple_SO, temp_balance.ToString(), bets);
        }else{
            StartCoroutine(PullText("Empty Bet!!", notification_txt));
        }
        TriggerAudio(speaker, tripple_SO.bet_click);
    }

    /// <summary>
    /// Zeroes all stakes, which makes GetBalance return current_balance and set totalbet to 0. The
    /// triple loop is bounded by bet_0.Count and writes bet_1 to bet_9 at the same indexes, so
    /// those lists are expected to be at least as long as bet_0.
    /// </summary>
    public void Clear_BTN() {
        for (int i = 0; i < bet_single.Count; i++) {
            bet_single[i] = 0;
        }

        for (int i = 0; i < bet_double.Count; i++) {
            bet_double[i] = 0;
        }

        for (int i = 0; i < bet_0.Count; i++) {
            bet_0[i] = 0;
            bet_1[i] = 0;
            bet_2[i] = 0;
            bet_3[i] = 0;
            bet_4[i] = 0;
            bet_5[i] = 0;
            bet_6[i] = 0;
            bet_7[i] = 0;
            bet_8[i] = 0;
            bet_9[i] = 0;
        }
        temp_balance = GetBalance();
        OnUIPlayWin();

        DisplayBet(bet_single, s_buttons);
        DisplayBet(bet_double, d_buttons);
        DisplayBet(current_tpanel);
        DisplayBalance(balance_txt, temp_balance);

        TriggerAudio(speaker, tripple_SO.clear_click);
    }

    public void Double_BTN() {
        // totalbet < current_balance - totalbet means the doubled total must stay below
        // current_balance. With balance 100, stakes of 30 double to 60; stakes of 50 are refused.
        if(totalbet < temp_balance){
            for (int i = 0; i < bet_single.Count; i++) {
                bet_single[i] = bet_single[i] * 2;
            }

            for (int i = 0; i < bet_double.Count; i++) {
                bet_double[i] = bet_double[i] * 2;
            }

            for (int i = 0; i < bet_0.Count; i++) {
                bet_0[i] = bet_0[i] * 2;
                bet_1[i] = bet_1[i] * 2;
                bet_2[i] = bet_2[i] * 2;
                bet_3[i] = bet_3[i] * 2;
                bet_4[i] = bet_4[i] * 2;
                bet_5[i] = bet_5[i] * 2;
                bet_6[i] = bet_6[i] * 2;
                bet_7[i] = bet_7[i] * 2;
                bet_8[i] = bet_8[i] * 2;
                bet_9[i] = bet_9[i] * 2;
            }
            temp_balance = GetBalance();
            OnUIPlayWin();

            DisplayBet(bet_single, s_buttons);
            DisplayBet(bet_double, d_buttons);
            DisplayBet(current_tpanel);
            DisplayBalance(balance_txt, temp_balance);
            TriggerAudio(speaker, tripple_SO.doouble_click);
        }
    }

    public void Info_BTN() {
    }

    public void SpeakerOnOff(GameObject icon) {
        AudioMuteUnmute(speaker, icon);
    }

    /// <summary>
    /// Maps the toggle to the auto_claim value in tripple_SO: 2 when on, 1 when off.
    /// </summary>
    public void AutoClaim() {
        if(autoclaim_toggle.isOn){
            tripple_SO.auto_claim = 2;
            Debug.Log(2);
        }else{
            tripple_SO.auto_claim = 1;
            Debug.Log(1);
        }
    }

    /// <summary>
    /// Flips the flag that BetSettle passes to PrintTicket.
    /// </summary>
    public void PrintOnOff() {
        if(tripple_SO.print_stat){
            tripple_SO.print_stat = false;
        }else{
            tripple_SO.print_stat = true;
        }
    }

    /// <summary>
    /// Navigates to the "LY" scene and copies the balance held in tripple_SO back into UserData.
    /// </summary>
    public void CloseTripple() {
        NavigateToScene("LY");
        UserData.instance.userdata.usercredit = tripple_SO.balance.ToString();
    }

    /// <summary>
    /// Takes the credit returned in placeBet as the new balance and clears the board, since the
    /// stakes are now part of that credit. It shows the ticket id and starts printing and
    /// TimerUpdate. After 2 seconds input reopens, and after 4 seconds the message clears.
    /// </summary>
    public IEnumerator BetSettle() {
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;
        Clear_BTN();
        OnUIPlayWin();

        notification_txt.text = "BetAccepted With ID: \n " + GameData.instance.placeBet.unique_id;

        StartCoroutine(TicketManager.instance.PrintTicket(TripleChanceTicketDetails(), GameData.instance.placeBet.unique_id, tripple_SO.print_stat));
        StartCoroutine(TimerUpdate(tripple_SO));
        yield return new WaitForSeconds(2.0f);
        notification_txt.text = "Place Your Bets";
        block_panel.SetActive(false);
        yield return new WaitForSeconds(2.0f);
        notification_txt.text = "";
        yield return null;
    }
    /// <summary>
    /// Plays each wheel animator from normalized time 0, so the full spin shows, and waits 10
    /// seconds before revealing the result. The waits total 17 seconds after the timer reset to
    /// 120, so win_light turns off at about 103 seconds left, well before the new round's
    /// last-chance stage.
    /// </summary>
    public IEnumerator BeginAnimation(string win) {
        wheel_center.SetActive(false);
        bonus_anim.SetActive(true);
        win_highlight.SetActive(false);

        _single.Play(win[2].ToString(), 0, 0.0f);
        _double.Play(win[1].ToString(), 0, 0.0f);
        _triple.Play(win[0].ToString(), 0, 0.0f);
        TriggerAudio(speaker, tripple_SO.spin_sound);
        yield return new WaitForSeconds(10.0f);

        bonus_anim.SetActive(false);
        win_highlight.SetActive(true);
        // Shows the bonus multiplier from drawGame with an X suffix.
        wheel_center.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.tripple_doublebonus + "X";
        wheel_center.SetActive(true);

        // Resets balance, history, wheel and stage flags once the spin finishes, about 110 seconds
        // into the new countdown.
        ResetForNextDraw();

        // The win panel appears only for a non-zero win amount, but the win light turns on either
        // way.
        if(GameData.instance.drawGame.tripple_winamount != 0){
            win_panel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.tripple_winamount.ToString();
            win_panel.SetActive(true);
            TriggerAudio(speaker, tripple_SO.win_sound);
        }
        win_light.SetActive(true);
        yield return new WaitForSeconds(4.0f);

        win_panel.SetActive(false);
        TriggerAudio(speaker, tripple_SO.placeyourbet);
        yield return new WaitForSeconds(3.0f);

        win_light.SetActive(false);
    }

    /// <summary>
    /// Handles an expired bet: clears the board, restores the credit sent back in placeBet, and
    /// reopens input after 2 seconds.
    /// </summary>
    public IEnumerator FalseBet() {
        StartCoroutine(PullText("Bet Expired", notification_txt));
        Clear_BTN();

        current_balance = float.Parse(GameData.instance.placeBet.credit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;
        OnUIPlayWin();

        yield return new WaitForSeconds(2.0f);

        block_panel.SetActive(false);

    }

    /// <summary>
    /// Takes the post-draw credit from drawGame and sets game_play to the server's gameplay value
    /// plus one. It then refills history and wheel and clears the three stage flags so
    /// TimeController runs its stages again next round.
    /// </summary>
    public virtual void ResetForNextDraw() {
        current_balance = float.Parse(GameData.instance.drawGame.usercredit);
        tripple_SO.balance = current_balance;
        temp_balance = current_balance;
        
        tripple_SO.game_play = GameData.instance.drawGame.gameplay + 1;

        DisplayBalance(balance_txt, temp_balance);
        SetHistory(GameData.instance.drawGame.tripple_history_draw_time, GameData.instance.drawGame.tripple_history_tripples, GameData.instance.drawGame.tripple_history_doubles, GameData.instance.drawGame.tripple_history_singles);
        SetWheel(GameData.instance.drawGame.tripple_winnumber);

        block_panel.SetActive(false);

        nomorebet_called = false;
        drawbet_called = false;
        lastchance_called = false;

    }

    /// <summary>
    /// Child 0 of each slot is its stake marker, and that marker's child 1 is the amount label. A
    /// zero stake hides the marker. slots needs at least as many entries as bets.
    /// </summary>
    public void DisplayBet(List<int> bets, GameObject[] slots) {
        for (int i = 0; i < bets.Count; i++) {
            if (bets[i] != 0) {
                slots[i].transform.GetChild(0).gameObject.SetActive(true);
                slots[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bets[i].ToString();
            }
            else {
                slots[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same marker logic as the list overload, applied to t_buttons with the list of the given
    /// panel. Every case loops up to bet_0.Count, and a panel outside 0 to 9 draws nothing.
    /// </summary>
    public void DisplayBet(int panel_number) {
        switch (panel_number) {
            case 0:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_0[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_0[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 1:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_1[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_1[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 2:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_2[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_2[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 3:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_3[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_3[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 4:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_4[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_4[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 5:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_5[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_5[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 6:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_6[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_6[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 7:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_7[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_7[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 8:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_8[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_8[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;

            case 9:
                for(int i=0; i<bet_0.Count; i++){
                    if (bet_9[i] != 0) {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(true);
                        t_buttons[i].transform.GetChild(0).gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = bet_9[i].ToString();
                    }
                    else {
                        t_buttons[i].transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The methods from here to Cancel pass their argument or tripple_SO through to the inherited
    /// panel, history, report and claim routines.
    /// </summary>
    public void InfoPanel() {
        InfoVisibility(info_panel);
    }

    public void InfoPanelSelection(int index) {
        InfoPanel_UiManager(index);
    }

    public void ShowCalender(int cal) {
        CalenderVisibility(cal);
    }

    public void ViewGameHistory() {
        GameHistory(tripple_SO);
    }

    public void ViewUnclaimed() {
        UnclaimedTickets(tripple_SO);
    }
    
    public void ViewGameResult() {
        GameResult(tripple_SO);
    }

    public void ViewReport() {
        SalesReport(tripple_SO);
    }

    public void Refresh() {
    }

    public void AllClaim() {
        AllClaimInfo(tripple_SO);
    }

    public void Details() {
        Details_Info(tripple_SO);
    }

    public void Claim() {
        Claim_Info(tripple_SO);
    }

    public void ManualClaim() {
        // Stores the typed ticket id in selectedTicket first, so Claim_Info uses it. Claim uses
        // whatever selectedTicket already holds.
        selectedTicket = manual_claim.text.ToString();
        Claim_Info(tripple_SO);
    }

    public void RePrint() {
        Reprint_Info(tripple_SO);
    }

    public void Cancel() {
        Cancel_Info(tripple_SO);
    }

    /// <summary>
    /// Builds the printed ticket text from the user name, the game id and the latest placeBet
    /// response, so it only holds current data after a bet has been accepted. The draw-time and
    /// ticket-time labels sit on their own lines, with the value on the next line.
    /// </summary>
    public string TripleChanceTicketDetails(){
        Debug.Log("ticket script");
        string game = "For Amusement Only";
        string agent_string = "Agent : ";
        string agent = UserData.instance.userdata.username;
        string game_id_string = "Game ID : ";
        string game_id = tripple_SO.game_id.ToString();
        string draw_time_string = "Draw Time : ";
        string draw_time = GameData.instance.placeBet.tripple_drawtime;
        string ticket_id_string = "Ticket ID : ";
        string ticket_id = GameData.instance.placeBet.unique_id;
        string ticket_time_string = "Ticket Time : ";
        string ticket_time = GameData.instance.placeBet.tripple_bettime;
        string total_point_string = "Total Point : ";
        string total_point = GameData.instance.placeBet.tripple_totalbet;

        return game + "\n" + 
        agent_string + agent + "\n" + 
        game_id_string + game_id + "\n" + 
        draw_time_string + "\n" +  
        draw_time + "\n" + 
        ticket_id_string + ticket_id + "\n" + 
        ticket_time_string + "\n" + 
        ticket_time + "\n" + 
        total_point_string + total_point;
    }
}
