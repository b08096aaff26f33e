/*
 * Holds the latest server replies in one scene object. GameData exposes a static instance whose
 * fields each carry one reply shape, and the info panel reads them back to build its rows. The
 * other classes are serializable data shapes whose field names are the keys the data is mapped by,
 * so renaming a field stops it being filled. Many list fields are parallel columns, where index i
 * across every list describes the same row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. When a scene holds several GameData objects, readers see the last one to
    /// wake.
    /// </summary>
    public static GameData instance;
    public UpdateTimer gameTime;
    public StartGame startGame;
    public PlaceBet placeBet;
    public DrawGame drawGame;
    public GameHistory gamehistory;
    public Result gameresult;
    public SalesReport salesreport;
    public UpdateUserBalance updatebalance;
    public PrintDetails printdetails;

    private void Awake()
    {
        instance = this;
    }
}
[Serializable]
public class StartGame
{
    public int gameplay;
    public int gametime;
    public string usercredit;
    public List<string> jeetojokerhistory;
    public List<string> jeetojokertime_history;
    public List<int> jeetojokerbonus_history;
    public List<string> funtargethistory;
    public List<string> funtargettime_history;
    public int tripple_gameplay;
    public int tripple_gametime;
    public string tripple_win_position;
    public List<string> tripple_history_draw_time;
    public List<int> tripple_doublebonus;
    public List<int> tripple_history_tripples;
    public List<int> tripple_history_doubles;
    public List<int> tripple_history_singles;
}
[Serializable]
public class UpdateTimer
{
    public int seconds;
}
[Serializable]
public class PlaceBet
{
    public bool status;
    public int gametime;
    public string unique_id;
    public int betvalue;
    public List<int> playdetails;
    public string totalbet;
    public int gameplay;
    public string bettime;
    public string credit;
    public string drawtime;

    /// <summary>
    /// The Header attributes only group fields in the Inspector and do not change the data.
    /// </summary>
    [Header("Triple Data")]
    public int tripple_gametime;
    public string tripple_totalbet;
    public string tripple_bettime;
    public string tripple_drawtime;
    public List<int> tripple_single_bets;
    public List<int> tripple_double_bets;
    public List<int> tripple_bets0;
    public List<int> tripple_bets1;
    public List<int> tripple_bets2;
    public List<int> tripple_bets3;
    public List<int> tripple_bets4;
    public List<int> tripple_bets5;
    public List<int> tripple_bets6;
    public List<int> tripple_bets7;
    public List<int> tripple_bets8;
    public List<int> tripple_bets9;
}
[Serializable]
public class DrawGame
{
    public bool status;
    public string jeetojokernext_draw;
    public int gameplay;
    public string win_number;
    public int gametime;
    public List<string> jeetojokerhistory;
    public string usercredit;
    public int gamebonus;
    public int win_amount;
    public List<int> jeetojokerhistory_bonus;
    public List<string> jeetojokerhistory_time;
    [Header("Funtarget Data")]
    public string next_draw;
    public List<string> funtargethistory;
    public List<int> funtargethistory_bonus;
    public List<string> funtargethistory_time;
    [Header("Tripple Chance Data")]
    public string tripple_nextdraw;
    public int tripple_gameplay;
    public string tripple_winnumber;
    public int tripple_doublebonus;
    public int tripple_winamount;
    public int tripple_gametime;
    public List<int> tripple_history_singles;
    public List<int> tripple_history_doubles;
    public List<int> tripple_history_tripples;
    public List<string> tripple_history_draw_time;
    public List<int> tripple_doublebonus_history;
}
/// <summary>
/// Each list is one column of the history table. PopulateGameHistory counts rows by game_play and
/// reads play, win, claim_point, start_point, end_point, result, draw_time and ticket_time at the
/// same index, so each of these must be at least as long as game_play or the loop throws.
/// </summary>
[Serializable]
public class GameHistory
{
    public bool status;
    public int msg;
    public List<int> game_play;
    public List<string> game_id;
    public List<string> play;
    public List<string> win;
    public List<string> claim_point;
    public List<string> ticket_status;
    public List<string> draw_time;
    public List<string> result;
    public List<string> ticket_time;
    public List<object> cancel_time;
    public List<int> double_bonus;
    public List<int> start_point;
    public List<int> end_point;
    public List<string> play_status;
    public List<object> end;
    public int total_summary_act;
    public int total_summary;
    public int current_page;
    public int total_pages;
}
[Serializable]
public class ResultContent
{
    public string drawtime;
    public string result;
    public int double_bonus;
}
/// <summary>
/// PopulateGameResult makes one row from the drawtime and result of each entry. An empty data list
/// gives no rows, and a null one throws.
/// </summary>
[Serializable]
public class Result
{
    public bool status;
    public List<ResultContent> data;
}
/// <summary>
/// This holds a single summary rather than a list, and PopulateSalesReport turns it into exactly
/// one row.
/// </summary>
[Serializable]
public class SalesReport
{
    public bool status;
    public int play_point;
    public string from_date;
    public string to_date;
    public int win_point;
    public int commission_point;
    public int ntp_point;
    public string name;
    public int claim_point;
    public int unclaim_point;
    public int end_point;
    public int agent_point;
}

[Serializable]
public class UpdateUserBalance
{
    public bool status;
    public string credit;
}
/// <summary>
/// Describes one ticket in detail. It has both joined and underscored spellings of the time and
/// total fields, plus single, double and ten tripple_bets lists, as separate fields that fill
/// independently.
/// </summary>
[Serializable]
public class PrintDetails
{
    public bool status;
    public string unique_id;
    public string bettime;
    public string drawtime;
    public string totalbet;
    public string winposition;
    public string winamount;
    public int gameplay;
    public string copytime;
    public List<int> play_details;
    public string credit;
    public string bet_time;
    public string total_bet;
    public string draw_time;
    public object single_won;
    public object double_won;
    public object triple_won;
    public string win_position;
    public List<int> single_bets;
    public List<int> double_bets;
    public List<int> tripple_bets0;
    public List<int> tripple_bets1;
    public List<int> tripple_bets2;
    public List<int> tripple_bets3;
    public List<int> tripple_bets4;
    public List<int> tripple_bets5;
    public List<int> tripple_bets6;
    public List<int> tripple_bets7;
    public List<int> tripple_bets8;
    public List<int> tripple_bets9;
}
