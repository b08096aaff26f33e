/*
 * Runs the client side of a timed ten-slot draw round. Start loads the opening state from
 * GameData, FixedUpdate counts game_timer down, and TimeController fires the last-chance,
 * no-more-bets and draw steps once per round using three flags. Slot clicks add each chip to a
 * per-slot total in bet_sheet and to a per-slot chip stack in bet_list, and temp_balance is
 * recomputed through the inherited GetBalance after every change. Bet_BTN hands the sheet to
 * PlaceBet, and BetSettle or FalseBet then resets balances from the placeBet credit. Once the
 * timer drops below zero, BeginAnimation spins the wheel and ResetForNextDraw reloads balance and
 * history and clears the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class FunTarget : GamePlayManager
{

    [Header("Game setting SO")]
    public GameSettings funtarget_SO;

    /// <summary>
    /// Working balance shown in balance_txt while bets are staged. It is replaced by server credit
    /// after a settle, a false bet, a balance update or a draw.
    /// </summary>
    public float temp_balance;

    /// <summary>
    /// Holds one WholeBet per slot, sized in Awake. Each slot_bet list records chips in the order
    /// they were placed, so OnRightClick can take back the most recent one.
    /// </summary>
    public WholeBet[] bet_list = new WholeBet[0];

    /// <summary>
    /// Seconds left in the round. Start derives it from the server's gametime, and TimeController
    /// puts it back to 120 once it goes below zero.
    /// </summary>
    public float game_timer = 100;

    public Toggle autoclaim_toggle;

    public TextMeshProUGUI play;
    public TextMeshProUGUI win;

    public GameObject[] slots = new GameObject[10];

    public GameObject[] chips = new GameObject[7];

    public GameObject win_panel;

    public GameObject history_object;

    public GameObject bonus_anim;

    public GameObject wheel_center;

    public Animator wheel_animator;

    public Sprite[] history_items = new Sprite[10];

    public Sprite[] bonus_sprite = new Sprite[5];
    /// <summary>
    /// Degrees per second for the spinning chip icon, scaled by Time.deltaTime in RotateChip.
    /// </summary>
    private float rotate_speed = 160;

    /// <summary>
    /// Per-slot bet totals, indexed like slots and bet_list; its Sum is the play total. OnSlotClick
    /// indexes it up to 9, so it needs an entry for each slot before the first click.
    /// </summary>
    public List<int> bet_sheet = new List<int>();
    /// <summary>
    /// Filled from bet_sheet in BetSettle and replayed by Repeat_BTN.
    /// </summary>
    public List<int> repeat_sheet = new List<int>();

    /// <summary>
    /// Chip value whose icon spins. It starts at 5, the same value Start gives selected_coin.
    /// </summary>
    private int anim_chip = 5;
    /// <summary>
    /// Maps a result digit string to the animator state that lands the wheel on that result.
    /// </summary>
    private Dictionary<string, string> win_anim = new Dictionary<string, string>();
    /// <summary>
    /// Each flag is set when its timer step runs so that step fires only once per round;
    /// ResetForNextDraw clears all three.
    /// </summary>
    private bool drawbet_called, nomorebet_called, lastchance_called;

    //sound
    private AudioSource speaker;
    public GameObject sound_icon;

    //info panel
    public GameObject info_panel;

    /// <summary>
    /// Finds the Audio_Animation sound source and sets the icon to the inherited mute or unmute
    /// sprite to match its current state.
    /// </summary>
    public void SetSound()
    {
        speaker = FindObjectOfType<Audio_Animation>().gameSound;
        if (speaker.mute)
        {
            sound_icon.GetComponent<Image>().sprite = mute;
        }
        else
        {
            sound_icon.GetComponent<Image>().sprite = unmute;
        }
    }

    private void Awake()
    {
        SetSound();
        // Every entry is constructed here so that slot_bet exists before any click reaches it.
        bet_list = new WholeBet[funtarget_SO.no_of_slots];
        for (int i = 0; i < bet_list.Length; i++)
        {
            bet_list[i] = new WholeBet();
        }
    }
    
      
    /// <summary>
    /// Child i of parent takes the sprite history_items[int.Parse(history[i])], so each entry must
    /// parse to 0 through 9. The parent needs at least history.Count children, and t_history must
    /// be at least as long as history.
    /// </summary>
    public virtual void SetHistory(List<string> history,List<string> t_history, GameObject parent)
    {
        for (int i = 0; i < history.Count; i++)
        {
            GameObject node = parent.transform.GetChild(i).gameObject;
            node.GetComponent<Image>().sprite = history_items[int.Parse(history[i])];
            node.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = t_history[i];
        }
        
    }

    /// <summary>
    /// Writes the first drawGame bonus value with an "X" suffix into the wheel centre label; a
    /// bonus of 3 shows "3X".
    /// </summary>
    public  virtual void SetWheel(List<string> item, List<int> bonus)
    {
        wheel_center.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = GameData.instance.drawGame.funtargethistory_bonus[0]+"X";
    }

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the device awake through the timed rounds.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        win_anim["0"] = "Anim_0";
        win_anim["1"] = "Anim_1";
        win_anim["2"] = "Anim_2";
        win_anim["3"] = "Anim_3";
        win_anim["4"] = "Anim_4";
        win_anim["5"] = "Anim_5";
        win_anim["6"] = "Anim_6";
        win_anim["7"] = "Anim_7";
        win_anim["8"] = "Anim_8";
        win_anim["9"] = "Anim_9";
        // A normalized time of 1 jumps straight to the end of the last result's animation, so the
        // wheel shows the previous outcome without spinning. BeginAnimation plays the same states
        // from 0.
        wheel_animator.Play(win_anim[GameData.instance.startGame.funtargethistory[0]],0,1);
        info_panel.SetActive(false);
        bonus_anim.SetActive(false);
        wheel_center.SetActive(true);
        // With gametime 45 the round starts with 75 seconds left.
        game_timer = 120 - GameData.instance.startGame.gametime;
        current_balance = float.Parse(GameData.instance.startGame.usercredit);
        temp_balance = current_balance;
        selected_coin = 5;
        // Starts in the same state that AutoClaim sets when the toggle is on.
        funtarget_SO.auto_claim = 2;
        funtarget_SO.game_play = GameData.instance.startGame.gameplay;
        SetHistory(GameData.instance.startGame.funtargethistory,GameData.instance.startGame.funtargettime_history,history_object);
        OnUIPlayWin();       
        GameSettup(funtarget_SO);
        // The opening prompt plays only while betting is still open, because below 10 seconds
        // TimeController closes bets.
        if (game_timer > 10)
        {
            TriggerAudio(speaker, funtarget_SO.placeyourbet);
        }        
    }

// Update is called once per frame
void Update()
    {
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The int cast truncates toward
    /// zero, so a timer of -0.5 still passes 0 and the draw starts only once game_timer reaches -1.
    /// </summary>
    void FixedUpdate()
    {
        game_timer -= Time.deltaTime;
        TimeController((int)game_timer);
        RotateChip(anim_chip);
    }

    /// <summary>
    /// Branches are tested from the lowest bound. Below 0 the draw animation starts; 0 to 4 calls
    /// DrawBet; 5 to 9 closes betting; 10 to 19 gives the last-chance warning.
    /// </summary>
    public void TimeController(int time)
    {
        if (time < 0)
        {
             // The reset comes before the coroutine starts, so the next fixed step reads 120 and
             // cannot start the animation a second time.
             game_timer = 120;
            // win_number must be one of the keys "0" to "9" in win_anim, or the dictionary lookup
            // in BeginAnimation throws.
            StartCoroutine(BeginAnimation(GameData.instance.drawGame.win_number));
        }
        else if (time < 5)
        {
            if (drawbet_called == false)
            {
                DrawBet(funtarget_SO);
                drawbet_called = true;
            }
        } 
        else if(time < 10)
        {
            if (nomorebet_called == false)
            {                
                StartCoroutine(PullText("No More Bets", notification_txt));               
                TriggerAudio(speaker, funtarget_SO.nomorebets);
                Debug.Log("done");
                // Staged bets that were not sent are cleared through Clear_BTN. block_panel then
                // stops any further input until a reset.
                Clear_BTN();
                TriggerAudio(speaker, funtarget_SO.countdown);
                DisplayBet(slots, bet_sheet);
                nomorebet_called = true;
                block_panel.SetActive(true);
                info_panel.SetActive(false);
            }            
        }
        else if(time < 20) {
            if(lastchance_called ==  false)
            {
                StartCoroutine(PullText("Last Chance", notification_txt));
                TriggerAudio(speaker, funtarget_SO.lastchance);
                lastchance_called = true;
            }
            
        }

        timer_txt.text = "" + time;
    }

    /// <summary>
    /// Takes the credit from the updatebalance response as both the real and the working balance,
    /// and drops any staged bets.
    /// </summary>
    public void UpdateBalance()
    {
        current_balance = float.Parse(GameData.instance.updatebalance.credit);
        temp_balance = current_balance;
        funtarget_SO.balance = temp_balance;
        Clear_BTN();
        OnUIPlayWin();
        DisplayBalance(balance_txt, temp_balance);
    }

    /// <summary>
    /// Every chip is turned back upright, so only the newly selected one spins, starting from its
    /// rest angle.
    /// </summary>
    public void OnCoinClick(int coinValue)
    {
        selected_coin = coinValue;
        anim_chip = coinValue;
        TriggerAudio(speaker, funtarget_SO.chip_click);
        for (int i = 0; i < chips.Length; i++)
        {
            chips[i].transform.rotation = Quaternion.identity;
        }
    }

    public void RotateChip(int anim_chip )
    {

        // Chip values 1, 2, 5, 10, 50, 100 and 500 map to chips[0] through chips[6]; any other
        // value spins nothing.
        switch (anim_chip)
        {
            case 1:
                chips[0].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 2:
                chips[1].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 5:
                chips[2].transform.Rotate(Vector3.forward, rotate_speed * Time.deltaTime);
                break;
            case 10:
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
            default:
                break;
        }
    }

    /// <summary>
    /// Removes the last chip placed on a slot. With 5 then 10 on slot 3, bet_sheet[3] is 15, and
    /// one right-click pops the 10 and leaves 5. An empty slot only refreshes the display.
    /// </summary>
    public void OnRightClick(int slotIndex)
    {
        if (bet_list[slotIndex].slot_bet.Count > 0)
        {
            int index = bet_list[slotIndex].slot_bet.Count - 1;
            int value = bet_list[slotIndex].slot_bet[index];
            temp_balance += value;
            bet_sheet[slotIndex] -= value;
            bet_list[slotIndex].slot_bet.RemoveAt(index);
        }
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
        DisplayBet(slots, bet_sheet);
    }

    /// <summary>
    /// Indices 0 to 9 bet on one slot. Index 10 puts the chip on every odd slot and 11 on every
    /// even slot, which needs five chips' worth of balance. With chip 10 and a balance of 40, index
    /// 10 is refused because 50 exceeds 40.
    /// </summary>
    public void OnSlotClick(int index)
    {
        int[] odd_half = { 1, 3, 5, 7, 9 };
        int[] even_half = { 0, 2, 4, 6, 8 };
        switch (index)
        {
            case 10:
                if (selected_coin * 5 <= temp_balance)
                {
                    for (int i = 0; i < odd_half.Length; i++)
                    {
                        bet_sheet[odd_half[i]] += selected_coin;
                        bet_list[odd_half[i]].slot_bet.Add(selected_coin);
                    }
                }
                break;
            case 11:
                if (selected_coin * 5 <= temp_balance)
                {
                    for (int i = 0; i < even_half.Length; i++)
                    {
                        bet_sheet[even_half[i]] += selected_coin;
                        bet_list[even_half[i]].slot_bet.Add(selected_coin);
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
       
        TriggerAudio(speaker, funtarget_SO.slot_click);
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBalance(balance_txt, temp_balance);
        OnUIPlayWin();
        DisplayBet(slots, bet_sheet);
    }

    /// <summary>
    /// Each nonzero total goes into the slot's first child label and zero shows blank. The loop
    /// runs over bet.Count, so slots must have at least that many entries.
    /// </summary>
    public void DisplayBet(GameObject[] slots, List<int> bet)
    {
        for (int i = 0; i < bet.Count; i++)
        {
            if (bet[i] != 0)
            {
                slots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + bet[i];
            }
            else
            {
                slots[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "";
            }
        }
    }

    public void OnUIPlayWin()
    {
        if (bet_sheet.Sum() > 0)
        {
            play.text = "" + bet_sheet.Sum();
        }
        else
        {
            play.text = "";
        }
        
    }

    /// <summary>
    /// Empties the staged bets, blanks every slot label and the play total, and recomputes the
    /// working balance.
    /// </summary>
    public void Clear_BTN()
    {
        ClearBet(bet_sheet, bet_list);
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "";
        }
        play.text = "";
        temp_balance = GetBalance(temp_balance, bet_sheet);
        DisplayBalance(balance_txt, temp_balance);
        TriggerAudio(speaker, funtarget_SO.clear_click);
    }

    public void Bet_BTN()
    {
       
        // block_panel holds input until BetSettle or FalseBet lifts it after two seconds.
        if (bet_sheet.Sum() > 0 && funtarget_SO.game_type == GameType.SinglePlayer)
        {
            block_panel.SetActive(true);
            PlaceBet(funtarget_SO, temp_balance.ToString(), bet_sheet);
        }
        else
        {
            StartCoroutine(PullText("Empty Bet!!", notification_txt));
        }
        TriggerAudio(speaker, funtarget_SO.bet_click);
    }

    /// <summary>
    /// Toggle on sets auto_claim to 2 and toggle off sets it to 1.
    /// </summary>
    public void AutoClaim()
    {
        if (autoclaim_toggle.isOn)
        {
            funtarget_SO.auto_claim = 2;
            Debug.Log(2);
        }
        else
        {
            funtarget_SO.auto_claim = 1;
            Debug.Log(1);
        }
    }

    /// <summary>
    /// Flips print_stat, which BetSettle passes to PrintTicket.
    /// </summary>
    public void PrintOnOff()
    {
        if (funtarget_SO.print_stat)
        {
            funtarget_SO.print_stat = false;
        }
        else
        {
            funtarget_SO.print_stat = true;
        }
    }

    /// <summary>
    /// Clear_BTN runs first so the staged bets are emptied before RepeatBet fills bet_sheet from
    /// repeat_sheet.
    /// </summary>
    public void Repeat_BTN()
    {
        TriggerAudio(speaker, funtarget_SO.repeate_click);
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
        TriggerAudio(speaker, funtarget_SO.doouble_click);
    }

    public void SpeakerOnOff(GameObject icon)
    {
        AudioMuteUnmute(speaker, icon);
    }

    /// <summary>
    /// Copies the settings balance into the shared user data as it leaves for the "LY" scene.
    /// </summary>
    public void CloseFunTarget()
    {
        NavigateToScene("LY");
        UserData.instance.userdata.usercredit = funtarget_SO.balance.ToString();
    }

    public IEnumerator BetSettle()
    {        
        // This runs before Clear_BTN empties bet_sheet, so the sheet being settled is the one
        // Repeat_BTN replays later.
        CopyList(bet_sheet, repeat_sheet);
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        funtarget_SO.balance = current_balance;
        temp_balance = current_balance;
        Clear_BTN();
        OnUIPlayWin();
        notification_txt.text = "ID: "+GameData.instance.placeBet.unique_id;
        StartCoroutine(TicketManager.instance.PrintTicket(FunTargetTicketDetails(),GameData.instance.placeBet.unique_id,funtarget_SO.print_stat));
        StartCoroutine(TimerUpdate(funtarget_SO));
        // The ticket ID stays up for two seconds, then input unblocks under "Place Your Bets", and
        // the text clears two seconds after that.
        yield return new WaitForSeconds(2f);
        notification_txt.text = "Place Your Bets";
        block_panel.SetActive(false);
        yield return new WaitForSeconds(2f);
        notification_txt.text = "";
        yield return null;
    }

    /// <summary>
    /// Drops the staged bets and takes the placeBet credit as the balance, then unblocks input
    /// after two seconds.
    /// </summary>
    public IEnumerator FalseBet()
    {
        StartCoroutine(PullText("Bet Expired",notification_txt));
        Clear_BTN();
        current_balance = float.Parse(GameData.instance.placeBet.credit);
        funtarget_SO.balance = current_balance;
        temp_balance = current_balance;
        OnUIPlayWin();
        yield return new WaitForSeconds(2f);
        block_panel.SetActive(false);
    }

    public IEnumerator BeginAnimation(string win)
    {
        wheel_center.SetActive(false);
        bonus_anim.SetActive(true);
        wheel_animator.Play(win_anim[win], 0, 0);
        TriggerAudio(speaker, funtarget_SO.spin_sound);
        // The round flags stay set during this 10-second spin. That causes no harm, because the
        // timer has already restarted at 120 and the guarded steps fire only below 20.
        yield return new WaitForSeconds(10f);
        bonus_anim.SetActive(false);
        wheel_center.SetActive(true);
        ResetForNextDraw();
        // The win panel shows only for a nonzero win amount, and it closes after four seconds
        // either way.
        if (GameData.instance.drawGame.win_amount != 0)
        {
            win_panel.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "" +GameData.instance.drawGame.win_amount;
            win_panel.SetActive(true);
            TriggerAudio(speaker, funtarget_SO.win_sound);
        }       
        yield return new WaitForSeconds(4f);
        win_panel.SetActive(false);
        TriggerAudio(speaker, funtarget_SO.placeyourbet);
    }

    public virtual void ResetForNextDraw()
    {
        current_balance = float.Parse(GameData.instance.drawGame.usercredit);
        funtarget_SO.balance = current_balance;
        temp_balance = current_balance;
        DisplayBalance(balance_txt, temp_balance);
        block_panel.SetActive(false);
        SetHistory(GameData.instance.drawGame.funtargethistory, GameData.instance.drawGame.funtargethistory_time, history_object);
        SetWheel(GameData.instance.drawGame.funtargethistory, GameData.instance.drawGame.funtargethistory_bonus);
        // Records the round after the draw just reported.
        funtarget_SO.game_play = GameData.instance.drawGame.gameplay+1;
        Debug.Log("next draw ");
        nomorebet_called = false; drawbet_called = false; lastchance_called = false;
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
        GameHistory(funtarget_SO);
    }

    public void ViewUnclaimed()
    {
        UnclaimedTickets(funtarget_SO);
    }

    public void ViewGameResult()
    {
        GameResult(funtarget_SO);
    }

    public void ViewReport()
    {
        SalesReport(funtarget_SO);
    }

    public void Refresh()
    {
    }

    public void AllClaim()
    {
        AllClaimInfo(funtarget_SO);
    }

    public void Details()
    {
        Details_Info(funtarget_SO);
    }

    public void Claim()
    {
        Claim_Info(funtarget_SO);
    }

    /// <summary>
    /// Uses the typed ticket text as the selected ticket, then runs the same claim as Claim.
    /// </summary>
    public void ManualClaim()
    {
        selectedTicket = manual_claim.text + "";
        Claim_Info(funtarget_SO);
    }
    public void RePrint()
    {
        Reprint_Info(funtarget_SO);
    }

    public void Cancel()
    {
        Cancel_Info(funtarget_SO);
    }

    /// <summary>
    /// Builds newline-separated ticket text. The draw-time and ticket-time labels sit on their own
    /// lines with the value on the next line, while the other labels share a line with their value.
    /// </summary>
    public string FunTargetTicketDetails()
    {
        Debug.Log("ticket script");
        string marquee_copyright = "For Amusement Only";
        string agent_name = "Agent : ";
        string agent_nameData = UserData.instance.userdata.username;
        string game_id = "Game ID : ";
        string game_idData = "" + funtarget_SO.game_id;
        string draw_time = "Draw Time : ";
        string draw_timeData = "" + GameData.instance.placeBet.drawtime;
        string ticket_id = "Ticket ID : ";
        string ticket_idData = GameData.instance.placeBet.unique_id;
        string ticket_time = "Ticket Time : ";
        string ticket_timeData = "" + GameData.instance.placeBet.bettime;       
        string ticket_total = "Total Point : ";
        string ticket_totalData = GameData.instance.placeBet.totalbet;

        return marquee_copyright + "\n"+agent_name + agent_nameData + "\n" + game_id + game_idData + "\n" + draw_time + "\n" + draw_timeData + "\n" + ticket_id + ticket_idData + "\n" + ticket_time + "\n" + ticket_timeData  + "\n" + ticket_total + ticket_totalData;
    }

}
