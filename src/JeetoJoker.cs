/*
 * Runs the betting table for one timed wheel game. Start loads the opening state from
 * GameData.instance.startGame, FixedUpdate counts game_timer down, and TimeController fires each
 * phase action once per round through three flags. ResetForNextDraw clears those flags after
 * BeginAnimation has shown the draw. Player clicks build two parallel per-slot structures:
 * bet_sheet holds running totals and bet_list holds each chip value in order, for undo. After
 * every change temp_balance is recomputed through GetBalance, and the chip markers, play total and
 * balance labels are redrawn. BetSettle, FalseBet and UpdateBalance replace the working balance
 * with server credit and discard pending chips.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JeetoJoker : GamePlayManager
{
    [Header("Game UI Variables")]
    public GameObject timer_progress_bar;
    /// <summary>
    /// Fill image of the timer bar, cached in Start; TimeController sets its fill on each tick.
    /// </summary>
    Image time_fill;

    [Header("Game setting SO")]
    public GameSettings jeeto_SO;

    #region UI Variables
    /// <summary>
    /// Working balance shown while chips are being placed. Start, UpdateBalance, BetSettle,
    /// FalseBet and ResetForNextDraw replace it with server credit.
    /// </summary>
    public float temp_balance = 0;
    public Toggle autoclaim_toggle;
    public TextMeshProUGUI play;
    public TextMeshProUGUI win;
    public TextMeshProUGUI balance_2;
    public GameObject win_panel;
    public GameObject coin_prefab;
    public GameObject history_object;
    public GameObject bonus_anim;
    public GameObject win_highlight;
    public GameObject wheel_center;
    public Animator outer_animator;
    public Animator inner_animator;
    /// <summary>
    /// Once-per-round guards for the draw, no-more-bets and last-chance phases; ResetForNextDraw
    /// sets all three back to false.
    /// </summary>
    private bool drawbet_called = false;
    private bool nomorebet_called = false;
    private bool lastchance_called = false;
    /// <summary>
    /// Assigned in SetSound, which Awake calls, so it is set before Start plays the first sound.
    /// </summary>
    AudioSource speaker;
    #endregion

    public GameObject sound_icon;
    public GameObject info_panel;

    #region UI Functions

    public void SetSound()
    {
        speaker = FindObjectOfType<Audio_Animation>().gameSound;
        if (speaker.mute)
        {
            sound_icon.GetComponent<Image>().sprite = mute;
            return;
        }
        sound_icon.GetComponent<Image>().sprite = unmute;
    }

    #endregion

    #region Jeeto Variables
    //Bet variables
    [Header("Jeeto Variables")]
    public WholeBet[] bet_list = new WholeBet[0];
    /// <summary>
    /// Seconds left in the round. Start sets it from the server's elapsed time, and TimeController
    /// puts it back to 120 after each draw.
    /// </summary>
    public float game_timer = 100f;
    /// <summary>
    /// Total stake per slot. Slot indices 0 to 11 and DisplayBet's loop index it directly, so it
    /// must hold an entry for every slot before the first click.
    /// </summary>
    public List<int> bet_sheet = new List<int>();
    /// <summary>
    /// The last accepted bet, copied in BetSettle and replayed by Repeat_BTN.
    /// </summary>
    public List<int> repeat_sheet = new List<int>();
    public Sprite[] coin_sprites = new Sprite[7];
    public GameObject[] slots = new GameObject[12];
    public GameObject[] chips = new GameObject[7];
    public Sprite[] history_items = new Sprite[12];
    public Sprite[] history_items_main = new Sprite[12];
    public Sprite[] bonus_sprite = new Sprite[9];

    /// <summary>
    /// Degrees per second applied to the selected chip.
    /// </summary>
    private float rotate_speed = 160f;
    /// <summary>
    /// Value of the chip whose button spins. It starts at 5 to match the coin chosen in Start, so
    /// chips[1] spins at first.
    /// </summary>
    private int anim_chip = 5;

    /// <summary>
    /// Maps a result index string to the outer and inner wheel animation states that land on that
    /// result.
    /// </summary>
    Dictionary<string, string[]> win_anim = new Dictionary<string, string[]>();

    #endregion

    private void Awake()
    {
        SetSound();
        // One WholeBet per slot, sized from the settings asset; each holds that slot's chip values
        // in the order they were placed.
        bet_list = new WholeBet[jeeto_SO.no_of_slots];
        for (int i = 0; i < bet_list.Length; i++)
        { 
            bet_list[i] = new WholeBet(); 
        }
    }

    public virtual void SetHistory(List<string> history,List<string> t_history, GameObject parent)
    {
        // Entry 0 is the latest result and uses history_items_main; the rest use history_items.
        // Each entry is a sprite index stored as a string, so a non-numeric value makes int.Parse
        // throw. parent needs at least history.Count children, and t_history at least as many
        // entries.
        for (int i=0; i < history.Count; i++)
        {
            if (i != 0)
            {
                var obj = parent.transform.GetChild(i).gameObject;
                obj.GetComponent<Image>().sprite = history_items[int.Parse(history[i])];
                obj.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = t_history[i].ToString();
            }
            else
            {
                var obj = parent.transform.GetChild(i).gameObject;
                obj.GetComponent<Image>().sprite = history_items_main[int.Parse(history[i])];
                obj.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = t_history[i].ToString();
            }
        }
    }

    public virtual void SetWheel(List<string> item, List<int> bonus)
    {
        // The wheel centre shows the newest result and its bonus, both taken from element 0.
        wheel_center.GetComponent<Image>().sprite = history_items_main[int.Parse(item[0])];
        wheel_center.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = bonus_sprite[bonus[0]];
    }

    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Index r picks the outer state by r / 4 (0-3 J, 4-7 Q, 8-11 K) and the inner state by r %
        // 4 (H, S, D, C). For example, "6" gives OuterWheel_Q and InnerWheel_D.
        win_anim["0"] = new string[] { "OuterWheel_J", "InnerWheel_H" };
        win_anim["1"] = new string[] { "OuterWheel_J", "InnerWheel_S" };
        win_anim["2"] = new string[] { "OuterWheel_J", "InnerWheel_D" };
        win_anim["3"] = new string[] { "OuterWheel_J", "InnerWheel_C" };
        win_anim["4"] = new string[] { "OuterWheel_Q", "InnerWheel_H" };
        win_anim["5"] = new string[] { "OuterWheel_Q", "InnerWheel_S" };
        win_anim["6"] = new string[] { "OuterWheel_Q", "InnerWheel_D" };
        win_anim["7"] = new string[] { "OuterWheel_Q", "InnerWheel_C" };
        win_anim["8"] = new string[] { "OuterWheel_K", "InnerWheel_H" };
        win_anim["9"] = new string[] { "OuterWheel_K", "InnerWheel_S" };
        win_anim["10"] = new string[] { "OuterWheel_K", "InnerWheel_D" };
        win_anim["11"] = new string[] { "OuterWheel_K", "InnerWheel_C" };

        info_panel.SetActive(false);

        win_highlight.SetActive(false);
        bonus_anim.SetActive(false);

        time_fill = timer_progress_bar.GetComponent<Image>();

        // Normalized time 1 jumps to the last frame, so the wheel rests on the previous result
        // without spinning.
        outer_animator.Play(win_anim[GameData.instance.startGame.jeetojokerhistory[0]][0], 0,1);
        inner_animator.Play(win_anim[GameData.instance.startGame.jeetojokerhistory[0]][1],0,1);
        // The server reports elapsed seconds; for example, a gametime of 35 leaves 85 seconds.
        game_timer = 120 - GameData.instance.startGame.gametime;
        current_balance = float.Parse(GameData.instance.startGame.usercredit);
        temp_balance = current_balance;

        selected_coin = 5;
        // 2 is the same value AutoClaim sets when the toggle is on.
        jeeto_SO.auto_claim = 2;

        jeeto_SO.game_play = GameData.instance.startGame.gameplay;

        SetHistory(GameData.instance.startGame.jeetojokerhistory, GameData.instance.startGame.jeetojokertime_history, history_object);
        SetWheel(GameData.instance.startGame.jeetojokerhistory, GameData.instance.startGame.jeetojokerbonus_history);

        OnUIPlayWin();
        GameSettup(jeeto_SO);
        // Above 20 seconds the round is still in open betting, so the prompt plays; later joins
        // skip it.
        if (game_timer > 20)
        {
            TriggerAudio(speaker, jeeto_SO.placeyourbet);
        }
    }
    private void Update()
    {

    }

    private void FixedUpdate()
    {
        // The cast in TimeController truncates toward zero, so values from 0 down to -0.99 still
        // count as 0. The draw therefore starts only once game_timer reaches -1.
        game_timer -= Time.deltaTime;
        TimeController((int)game_timer);
        RotateChip(anim_chip);
    }

    public void TimeController(int time)
    {
        // Branches are checked from the smallest threshold up, so each second falls into one phase
        // only; for example, 7 takes the below-10 branch. A round joined with under 10 seconds
        // left never runs the last-chance step. After the draw the flags stay true until
        // ResetForNextDraw runs, so resetting the timer to 120 does not retrigger any phase.
        if (time < 0)
        {
            game_timer = 120;
            StartCoroutine(BeginAnimation(GameData.instance.drawGame.win_number));
        }
        else if (time < 5)
        {
            if(!drawbet_called)
            {
                DrawBet(jeeto_SO);
                drawbet_called = true;
            }
        }
        else if (time < 10)
        {
            if(!nomorebet_called)
            {
                StartCoroutine(PullText("No More Bets", notification_txt));
                TriggerAudio(speaker, jeeto_SO.nomorebets);
                Debug.Log("done");
                // Unsent chips are dropped at the no-more-bets mark and the cleared sheet is
                // redrawn. block_panel then blocks further input until ResetForNextDraw, BetSettle
                // or FalseBet hides it.
                Clear_BTN();
                TriggerAudio(speaker, jeeto_SO.countdown);

                DisplayBet(slots, bet_sheet);
                nomorebet_called = true;
                block_panel.SetActive(true);
                info_panel.SetActive(false);
            }
            
        }
        else if (time < 20)
        {
            if (!lastchance_called)
            {
                StartCoroutine(PullText("Last Chance", notification_txt));
                TriggerAudio(speaker, jeeto_SO.lastchance);
                lastchance_called = true;
            }
                
        }

        timer_txt.text = time.ToString();
        // The bar spans 0 to 100 seconds and InverseLerp clamps, so any time above 100 shows a
        // full bar; 50 gives half.
        time_fill.fillAmount = Mathf.InverseLerp(0, 100, time);
    }

    public void UpdateBalance()
    {
        // Server credit replaces both balances, and pending chips are discarded.
        current_balance = float.Parse(GameData.instance.updatebalance.credit);
        temp_balance = current_balance;
        jeeto_SO.balance = temp_balance;
        Clear_BTN();
        OnUIPlayWin();
        DisplayBalance(balance_txt,temp_balance);
    }

    public void OnCoinClick(int coinValue)
    {
        selected_coin = coinValue;
        anim_chip = coinValue;
        TriggerAudio(speaker, jeeto_SO.chip_click);
        
        // Every chip is set upright, so only the newly selected one turns, and it starts from
        // upright.
        for (int i = 0; i < chips.Length; i++)
        {
            chips[i].transform.rotation = Quaternion.identity;
        }
    }


    public void RotateChip(int anim_chip)
    {
        // Chip values 2, 5, 10, 50, 100, 500 and 1000 map to chips 0 to 6; any other value turns
        // no chip. With a 0.02-second step, one tick turns the chip 3.2 degrees.
        switch (anim_chip)
        {
            case 2:
                chips[0].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 5:
                chips[1].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 10:
                chips[2].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 50:
                chips[3].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 100:
                chips[4].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 500:
                chips[5].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 1000:
                chips[6].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
        }
    }

    public void OnRightClick(int slotIndex)
    {
        // Right-click undoes only the most recent chip on that slot. Its value goes back to the
        // working balance and is removed from both the total and the chip list. On an empty slot
        // nothing changes, but the display is still refreshed.
        if (bet_list[slotIndex].slot_bet.Count > 0)
        {
            int last = bet_list[slotIndex].slot_bet.Count - 1;
            int value = bet_list[slotIndex].slot_bet[last];
            temp_balance += value;
            bet_sheet[slotIndex] -= value;
            bet_list[slotIndex].slot_bet.RemoveAt(last);
        }
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
        DisplayBet(slots, bet_sheet);
    }

    public void OnSlotClick(int index)
    {
        int[] joker = { 0, 1, 2, 3 };
        int[] queen = { 4, 5, 6, 7 };
        int[] king = { 8, 9, 10, 11 };
        int[] heart = { 0, 4, 8 };
        int[] diamond = { 1, 5, 9 };
        int[] spade = { 2, 6, 10 };
        int[] clover = { 3, 7, 11 };

        // Indices 0 to 11 are single slots. Cases 12, 13 and 14 put the chip on each of four slots
        // in a row, and 15 to 18 on each of three slots in a column. A group needs the coin times
        // the group size in balance. With coin 10 and balance 35, case 12 needs 40 and is refused,
        // while case 15 needs 30 and adds 10 to slots 0, 4 and 8. Each slot gets its own bet_list
        // entry, so right-click undoes a group one slot at a time.
        switch (index)
        {
            case 12:
                if (selected_coin * 4 <= temp_balance)
                {
                    for (int i = 0; i < joker.Length; i++)
                    {
                        bet_sheet[joker[i]] += selected_coin;
                        bet_list[joker[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 13:
                if (selected_coin * 4 <= temp_balance)
                {
                    for (int i = 0; i < queen.Length; i++)
                    {
                        bet_sheet[queen[i]] += selected_coin;
                        bet_list[queen[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 14:
                if (selected_coin * 4 <= temp_balance)
                {
                    for (int i = 0; i < king.Length; i++)
                    {
                        bet_sheet[king[i]] += selected_coin;
                        bet_list[king[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 15:
                if(selected_coin * 3 <= temp_balance)
                {
                    for (int i = 0; i < heart.Length; i++)
                    {
                        bet_sheet[heart[i]] += selected_coin;
                        bet_list[heart[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 16:
                if (selected_coin * 3 <= temp_balance)
                {
                    for (int i = 0; i < diamond.Length; i++)
                    {
                        bet_sheet[diamond[i]] += selected_coin;
                        bet_list[diamond[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 17:
                if (selected_coin * 3 <= temp_balance)
                {
                    for (int i = 0; i < spade.Length; i++)
                    {
                        bet_sheet[spade[i]] += selected_coin;
                        bet_list[spade[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 18:
                if (selected_coin * 3 <= temp_balance)
                {
                    for (int i = 0; i < clover.Length; i++)
                    {
                        bet_sheet[clover[i]] += selected_coin;
                        bet_list[clover[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            default:
                if (selected_coin <= temp_balance)
                {
                    bet_sheet[index] += selected_coin;
                    bet_list[index].slot_bet.Add(selected_coin);
                }
                break;
        }

        // Plays whether or not the chip was accepted.
        TriggerAudio(speaker,jeeto_SO.slot_click);
        //Balance calculation
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
        DisplayBet(slots, bet_sheet);
    }

    public void DisplayBet(GameObject[] slots, List<int> bet)
    {
        for (int i = 0; i < bet.Count; i++)
        {
            if (bet[i] != 0)
            {
                // Child 2 of each slot is the chip marker, and its first child shows the total.
                var selectedslot = slots[i].transform.GetChild(2).gameObject;
                selectedslot.SetActive(true);
                selectedslot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = bet[i].ToString();

                // The marker sprite follows the total: below 5 uses sprite 0, below 10 sprite 1,
                // and so on through 50, 100, 500 and 1000. For example, 60 uses coin_sprites[3],
                // and 1000 or more uses coin_sprites[6].
                if (bet[i] < 5)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[0];
                }
                else if (bet[i] < 10)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[1];
                }
                else if (bet[i] < 50)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[2];
                }
                else if (bet[i] < 100)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[3];
                }
                else if (bet[i] < 500)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[4];
                }
                else if (bet[i] < 1000)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[5];
                }
                else if (bet[i] >= 1000)
                {
                    selectedslot.GetComponent<Image>().sprite = coin_sprites[6];
                }
            }
            else
            { 
                slots[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    public void OnUIPlayWin()
    {
        balance_2.text = temp_balance.ToString();

        // An empty or all-zero sheet shows a blank play total rather than 0.
        if (bet_sheet.Sum() > 0)
        {
            play.text = bet_sheet.Sum().ToString();
        }
        else
        { 
            play.text = "";
        }        
    }

    public void Clear_BTN()
    {
        ClearBet(bet_sheet,bet_list);

        // Finding by tag returns only active objects, so each chip marker still showing is blanked
        // and hidden.
        GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("coin");
        foreach (GameObject obj in gameObjectsWithTag)
        {
            obj.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "";
            obj.SetActive(false);
        }

        play.text = "";
        // Recomputed from the sheet as ClearBet left it.
        temp_balance = GetBalance(temp_balance,bet_sheet);

        DisplayBalance(balance_txt, temp_balance);
        TriggerAudio(speaker, jeeto_SO.clear_click);
    }

    public void Bet_BTN()
    {
        // Sends only when the total is positive and the settings asset is for this game type.
        // block_panel stays up until BetSettle or FalseBet hides it a second later.
        if (bet_sheet.Sum() > 0 && jeeto_SO.game_type == GameType.Jeeto_Joker)
        {
            block_panel.SetActive(true);
            PlaceBet(jeeto_SO, temp_balance.ToString(), bet_sheet);
        }
        else
        {
            StartCoroutine(PullText("Empty Bet!!", notification_txt));
        }
        TriggerAudio(speaker, jeeto_SO.bet_click);
    }

    public void Repeat_BTN()
    {
        TriggerAudio(speaker, jeeto_SO.repeate_click);
        // The table is cleared first, so repeat_sheet is applied to an empty table.
        Clear_BTN();
        RepeatBet(repeat_sheet, bet_sheet);
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBet(slots, bet_sheet);
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);
    }
    public void Double_BTN()
    {
        DoubleBet(bet_sheet, temp_balance);
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBet(slots, bet_sheet);
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);
        TriggerAudio(speaker, jeeto_SO.doouble_click);
    }

    public void AutoClaim()
    {
        if (autoclaim_toggle.isOn)
        {
            // On sends 2 and off sends 1; Start also sets 2.
            jeeto_SO.auto_claim = 2;
            Debug.Log(2);
        }
        else
        {
            jeeto_SO.auto_claim = 1;
            Debug.Log(1);
        }
    }

    public void PrintOnOff()
    {
        // Flips the flag that BetSettle passes to PrintTicket.
        if (jeeto_SO.print_stat)
        {
            jeeto_SO.print_stat = false;
        }
        else
        {
            jeeto_SO.print_stat = true;
        }
    }

    public void SpeakerOnOff(GameObject icon)
    {
        AudioMuteUnmute(speaker, icon);
    }
    #region Enumerator

    public IEnumerator BetSettle()
    {
        // Copied before Clear_BTN below, so the accepted bet survives for Repeat_BTN.
        CopyList(bet_sheet, repeat_sheet);    //Copy last placed bet to Repeat list

        // The credit returned with the bet replaces both balances before the table is cleared.
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        jeeto_SO.balance = current_balance;
        temp_balance = current_balance;
        Clear_BTN();

        OnUIPlayWin();
        notification_txt.text = "BetAccepted With ID: \n " + GameData.instance.placeBet.unique_id;

        // The ticket text is built now, while GameData.instance.placeBet still holds this bet's
        // fields.
        StartCoroutine(TicketManager.instance.PrintTicket(JeetoTicketDetails(),
            GameData.instance.placeBet.unique_id,
            jeeto_SO.print_stat));
        StartCoroutine(TimerUpdate(jeeto_SO));

        // Shows the accepted message for one second and the prompt for one more, then clears it;
        // input is re-enabled after the first second.
        yield return new WaitForSeconds(1f);
        notification_txt.text = "Place Your Bets";
        block_panel.SetActive(false);

        yield return new WaitForSeconds(1f);
        notification_txt.text = "";

        yield return null;
    }

    public IEnumerator FalseBet()
    {
        StartCoroutine(PullText("Bet Expired", notification_txt));

        // Clear_BTN runs before the credit is read, so the balance it computes is overwritten by
        // placeBet.credit right after.
        Clear_BTN();
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        jeeto_SO.balance = current_balance;
        temp_balance = current_balance;
        OnUIPlayWin();
        yield return new WaitForSeconds(1f);
        block_panel.SetActive(false);
    }

    public IEnumerator BeginAnimation(string win)
    {
        wheel_center.SetActive(false);
        bonus_anim.SetActive(true);
        // Normalized time 0 starts each clip from its first frame, unlike the resting pose set in
        // Start.
        outer_animator.Play(win_anim[win][0], 0, 0f);
        inner_animator.Play(win_anim[win][1], 0, 0f);
        TriggerAudio(speaker, jeeto_SO.spin_sound);
        bonus_anim.SetActive(true);
        // The spin takes 10 seconds and the win panel then shows for 4, so one draw uses about 14
        // of the new 120 seconds.
        yield return new WaitForSeconds(10f);
        bonus_anim.SetActive(false);
        win_highlight.SetActive(true);
        wheel_center.SetActive(true);
        // Balances, history and the phase flags are reloaded from GameData.instance.drawGame only
        // after the spin, so the result stays hidden until the wheel stops.
        ResetForNextDraw();

        // A zero win amount skips the panel and the sound, but the 4-second wait still runs.
        if(GameData.instance.drawGame.win_amount != 0)
        {
            win_panel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.win_amount.ToString();
            win_panel.SetActive(true);
            TriggerAudio(speaker, jeeto_SO.win_sound);
        }
        
        yield return new WaitForSeconds(4f);

        win_highlight.SetActive(false);
        win_panel.SetActive(false);
        TriggerAudio(speaker,jeeto_SO.placeyourbet);
    }

    #endregion

    public virtual void ResetForNextDraw()
    {
        current_balance = float.Parse(GameData.instance.drawGame.usercredit);
        jeeto_SO.balance = current_balance;
        temp_balance = current_balance;
        // The next round's number is one above that of the draw just shown.
        jeeto_SO.game_play = GameData.instance.drawGame.gameplay + 1;
        DisplayBalance(balance_txt,temp_balance);
        SetHistory(GameData.instance.drawGame.jeetojokerhistory, GameData.instance.drawGame.jeetojokerhistory_time, history_object);
        SetWheel(GameData.instance.drawGame.jeetojokerhistory, GameData.instance.drawGame.jeetojokerhistory_bonus);
        block_panel.SetActive(false);
        nomorebet_called = false;
        drawbet_called = false;
        lastchance_called = false;
    }

    #region Button Click

    public void CloseJeeto()
    {
        // The settings asset's balance is written back to the shared user record, which the
        // lobby's Start displays.
        NavigateToScene("LY");
        UserData.instance.userdata.usercredit = jeeto_SO.balance.ToString();
    }

    public void InfoPanel()
    {
        InfoVisibility(info_panel);
    }

    public void InfoPanelSelection(int index)
    {
        InfoPanel_UiManager(index);
    }

    public void ShowCalender(int cal)
    { 
        CalenderVisibility(cal);
    }

    public void ViewGameHistory()
    {
        GameHistory(jeeto_SO);
    }

    public void ViewUnclaimed()
    {
        UnclaimedTickets(jeeto_SO);
    }

    public void ViewGameResult()
    {
        GameResult(jeeto_SO);
    }

    public void ViewReport()
    {
        SalesReport(jeeto_SO);
    }
    public void Refresh()
    {
    }

    public void AllClaim()
    {
        AllClaimInfo(jeeto_SO);
    }

    public void Details()
    {
        Details_Info(jeeto_SO);
    }

    public void Claim()
    {
        Claim_Info(jeeto_SO);
    }

    public void ManualClaim()
    {
        // Uses the typed ticket id as the selected ticket, then goes through the same claim path
        // as Claim.
        selectedTicket = manual_claim.text.ToString();
        Claim_Info(jeeto_SO);
    }

    public void RePrint()
    {
        Reprint_Info(jeeto_SO);
    }

    public void Cancel()
    {
        Cancel_Info(jeeto_SO);
    }
    #endregion

    /// <summary>
    /// Returns 13 lines joined by newlines, with no trailing newline: a fixed heading, then each
    /// label on its own line followed by its value. Values are read from UserData and
    /// GameData.instance.placeBet, so it must run while placeBet holds the bet being printed.
    /// </summary>
    public string JeetoTicketDetails()
    {
        Debug.Log("ticket script");
        string marquee_copyright = "For Amusement Only";
        string agent_name = "Agent : ";
        string agent_nameData = UserData.instance.userdata.username;
        string game_id = "Game ID : ";
        string game_idData = jeeto_SO.game_id.ToString();
        string draw_time = "Draw Time : ";
        string draw_timeData = GameData.instance.placeBet.drawtime;
        string ticket_id = "Ticket ID : ";
        string ticket_idData = GameData.instance.placeBet.unique_id;
        string ticket_time = "Ticket Time : ";
        string ticket_timeData = GameData.instance.placeBet.bettime;
        string ticket_total = "Total Point : ";
        string ticket_totalData = GameData.instance.placeBet.totalbet;

        string details = marquee_copyright + "\n" +
                         agent_name        + "\n" +
                         agent_nameData    + "\n" +
                         game_id           + "\n" +
                         game_idData       + "\n" +
                         draw_time         + "\n" +
                         draw_timeData     + "\n" +
                         ticket_id         + "\n" +
                         ticket_idData     + "\n" +
                         ticket_time       + "\n" +
                         ticket_timeData   + "\n" +
                         ticket_total      + "\n" +
                         ticket_totalData;

        return details; 
    }
}
