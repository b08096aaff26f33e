/*
 * Shared betting logic for the game scenes: it keeps the local balance and bet total, edits bet
 * lists in place (clear, double, repeat, copy) and turns them into form posts for the server.
 * GetBalance sums the bet list, stores the truncated sum in total_bet and returns what is left of
 * the balance. PlaceBet later sends that stored total_bet, so GetBalance has to run on the current
 * list first. GameSettup copies the local balance and the user's api_token into the GameSettings
 * that every request reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayManager : UImanager
{
    [Header("Game Local Storage")]
    public int selected_coin;
    /// <summary>
    /// Balance before the current bets; GetBalance and RepeatBet measure against it and GameSettup
    /// copies it into GameSettings.
    /// </summary>
    public float current_balance;
    /// <summary>
    /// Set only by GetBalance, from the summed bet list, and sent by both PlaceBet overloads.
    /// </summary>
    public int total_bet;
    public Sprite mute, unmute;
    /// <summary>
    /// Filled by GetInfoDate as hyphen-joined year, month and day.
    /// </summary>
    public string SelectedDate;

    public virtual void GameSettup(GameSettings gamedata)
    {
        print(current_balance);
        gamedata.balance = current_balance;
        gamedata.api_token = UserData.instance.userdata.api_token;
        balance_txt.text = gamedata.balance.ToString();
        block_panel.SetActive(false);
    }

    /// <summary>
    /// The temp_bal argument is ignored and overwritten. With current_balance 500 and bets 10, 20
    /// and 0, the sum is 30, so total_bet becomes 30 and 470 is returned.
    /// </summary>
    public float GetBalance(float temp_bal, List<int> bet_list)
    {
        float temp_sum = bet_list.Sum();
        total_bet = (int)temp_sum;
        temp_bal = current_balance - (temp_sum);
        return temp_bal;
    }

    public void DisplayBalance(TextMeshProUGUI bal_txt, float bal)
    {
        bal_txt.text = bal.ToString();
    }

    public void PlaceBet(GameSettings gamedata, string balance, List<int> list)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("total_bet", total_bet);
        form.AddField("current_balance", balance);
        form.AddField("dev", gamedata.dev);
        // The print_stat field is filled from gamedata.auto_claim, and house is always sent as 0.
        form.AddField("print_stat", gamedata.auto_claim);
        form.AddField("house", 0);
        form.AddField("game_play", gamedata.game_play);
        // The flat list goes as a bracketed array: bets 5, 0 and 10 are sent as [5,0,10].
        form.AddField("bet_values", ListToJson(list));
        StartCoroutine(PlayBet(gamedata, form));
    }
    public void PlaceBet(GameSettings gamedata, string balance, TripleBetList betvalues)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("total_bet", total_bet);
        form.AddField("current_balance", balance);
        form.AddField("dev", gamedata.dev);
        form.AddField("print_stat", gamedata.auto_claim);
        form.AddField("house", 0);
        form.AddField("game_play", gamedata.game_play);
        // Each of the twelve lists goes as a plain comma list without brackets. Every list must be
        // non-null, because string.Join throws on a null list.
        form.AddField("bet_single", ListToJson(betvalues.singleBet, true));
        form.AddField("bet_double", ListToJson(betvalues.doubleBet, true));
        form.AddField("bet_tripple0", ListToJson(betvalues.bet0, true));
        form.AddField("bet_tripple1", ListToJson(betvalues.bet1, true));
        form.AddField("bet_tripple2", ListToJson(betvalues.bet2, true));
        form.AddField("bet_tripple3", ListToJson(betvalues.bet3, true));
        form.AddField("bet_tripple4", ListToJson(betvalues.bet4, true));
        form.AddField("bet_tripple5", ListToJson(betvalues.bet5, true));
        form.AddField("bet_tripple6", ListToJson(betvalues.bet6, true));
        form.AddField("bet_tripple7", ListToJson(betvalues.bet7, true));
        form.AddField("bet_tripple8", ListToJson(betvalues.bet8, true));
        form.AddField("bet_tripple9", ListToJson(betvalues.bet9, true));
        StartCoroutine(PlayBet(gamedata, form));
    }

    public void DrawBet(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("game_id", gamedata.game_id);
        form.AddField("api_token", gamedata.api_token);
        StartCoroutine(Draw_Bet(gamedata, form));
    }

    /// <summary>
    /// Only starts the UpdateTimer request and yields one frame; it does not wait for the reply.
    /// </summary>
    public IEnumerator TimerUpdate(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        StartCoroutine(UpdateTimer(gamedata, form));
        yield return null;
    }

    public string ListToJson(List<int> bets)
    {
        return "[" + string.Join(",", bets) + "]";
    }

    /// <summary>
    /// The bool only selects this overload and its value is never read; bets 5, 0 and 10 become
    /// 5,0,10.
    /// </summary>
    public string ListToJson(List<int> bets, bool triple)
    {
        return string.Join(",", bets);
    }

    /// <summary>
    /// Zeros each amount but keeps the list length, so slot indexes stay valid; the WholeBet lists
    /// are emptied instead.
    /// </summary>
    public void ClearBet(List<int> bet_list, WholeBet[] bet_list2)
    {
        for (var i = 0; i < bet_list.Count(); i++)
        {
            bet_list[i] = 0;
        }
        for (var i = 0; i < bet_list2.Length; i++)
        {
            bet_list2[i].slot_bet.Clear();
        }

    }

    /// <summary>
    /// Doubles every amount only when twice the total fits in temp_balance. A total of 100 doubles
    /// when temp_balance is 200 but not when it is 150, and a refused double changes nothing.
    /// </summary>
    public void DoubleBet(List<int> bet_sheet, float temp_balance)
    {
        if ((2 * bet_sheet.Sum()) <= temp_balance)
        {
            for (var i = 0; i < bet_sheet.Count; i++)
            {
                bet_sheet[i] = bet_sheet[i] * 2;
            }
        }
    }

    /// <summary>
    /// Copies the saved sheet over the current one only if its total is within current_balance.
    /// CopyList writes by index, so bet_sheet needs at least as many entries as repeat_sheet, and
    /// any extra entries keep their values.
    /// </summary>
    public void RepeatBet(List<int> repeat_sheet, List<int> bet_sheet)
    {
        if (repeat_sheet.Sum() <= current_balance)
        {
            CopyList(repeat_sheet, bet_sheet);
        }
    }

    public void OddBet()
    {

    }

    public void EvenBet()
    {

    }

    /// <summary>
    /// Flips the source's mute flag and shows the unmute sprite while sound is playing; icon must
    /// carry an Image component.
    /// </summary>
    public void AudioMuteUnmute(AudioSource source, GameObject icon)
    {
        if (source.mute)
        {
            source.mute = false;
            icon.GetComponent<Image>().sprite = unmute;
        }
        else
        {
            source.mute = true;
            icon.GetComponent<Image>().sprite = mute;
        }
    }

    public void CopyList(List<int> origin, List<int> target)
    {
        for (var i = 0; i < origin.Count; i++)
        {
            target[i] = origin[i];
        }
    }

    public void NavigateToScene(string id)
    {
        AddressablesLoader.instance.LoadScene(id);
    }

    /// <summary>
    /// Shows msg for two seconds and then blanks the text, so it has to be started as a coroutine.
    /// If two calls overlap, the earlier one still blanks the text at its own two-second mark.
    /// </summary>
    public IEnumerator PullText(string msg, TextMeshProUGUI target)
    {
        target.text = msg.ToString();
        yield return new WaitForSeconds(2f);
        target.text = "";
    }

    public void TriggerAudio(AudioSource source, AudioClip clip)
    {
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Formats the date as a four-digit year, month and day joined by hyphens before handing it to
    /// SetDate.
    /// </summary>
    public void GetInfoDate(System.DateTime dt)
    {
        SelectedDate = dt.ToString("yyyy-MM-dd");
        SetDate(SelectedDate);
    }
}
