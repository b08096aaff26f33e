/*
 * Drives the info panel. Tab buttons pick one of five panels and which date fields show, and two
 * calendars fill the from and to dates. Each request method packs the token, game id, dates or
 * selected ticket into a form and starts the matching coroutine. The Populate methods clear the
 * shared parent list and rebuild it from the replies held in GameData. selectedTicket is set by
 * clicking a history row and is sent as unique_id by claim, cancel, details and reprint.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameInfoManager : Game_Api
{
    [Header("Info Panel Variables")]
    public TMP_InputField start_date;
    public TMP_InputField to_date;
    public TMP_InputField manual_claim;
    public GameObject fromCalender;
    public GameObject toCalender;
    public string startDate;
    public string endDate;
    public GameObject prefab_GH;
    public GameObject prefab_SR;
    public GameObject prefab_GR;
    public Transform parent;
    public string selectedTicket;
    /// <summary>
    /// Toggles the given panel and always closes both calendars, so no calendar stays open over a
    /// panel that was just hidden or shown.
    /// </summary>
    public void InfoVisibility(GameObject infopanel)
    {
        fromCalender.SetActive(false);
        toCalender.SetActive(false);

        if (infopanel.activeInHierarchy)
        {
            infopanel.SetActive(false);
        }
        else
        {
            infopanel.SetActive(true);
        }
    }
    /// <summary>
    /// cal_index 1 toggles the from calendar, and any other value toggles the to calendar. Opening
    /// one always closes the other, so at most one is open, which SetDate relies on.
    /// </summary>
    public void CalenderVisibility(int cal_index)
    { 
        if (cal_index == 1)
        {
            if (fromCalender.activeInHierarchy)
            {
                fromCalender.SetActive(false);
            }
            else
            { 
                fromCalender.SetActive(true);
            }
            toCalender.SetActive(false);
        }
        else
        {
            if (toCalender.activeInHierarchy)
            {
                toCalender.SetActive(false);
            }
            else
            {
                toCalender.SetActive(true);
            }
            fromCalender.SetActive(false);
        }
    }
    /// <summary>
    /// The four arrays are indexed together by tab number, and InfoPanel_UiManager reads indexes 0
    /// to 4, so each needs at least five entries.
    /// </summary>
    public GameObject[] info_buttns = new GameObject[5];
    public GameObject[] info_panels = new GameObject[5];
    public Sprite[] button_on = new Sprite[5];
    public Sprite[] button_off = new Sprite[5];
    public void InfoPanel_UiManager(int index)
    {
        // Destroy is deferred to the end of the frame, so the old rows stay children while this
        // loop walks the parent.
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < 5; i++)
        {
            if (i == index)
            {
                info_buttns[i].GetComponent<Image>().sprite = button_on[i];
                info_panels[i].SetActive(true);

            }
            else
            {
                info_buttns[i].GetComponent<Image>().sprite = button_off[i];
                info_panels[i].SetActive(false);
            }
        }
        // Tab 0 shows only the start date, tab 2 hides both, and tabs 1, 3 and 4 show both. An index
        // outside 0 to 4 turns every tab off and leaves the date fields as they were.
        switch(index)
        {
            case 0:
                start_date.gameObject.SetActive(true);
                to_date.gameObject.SetActive(false);                
                break;
            case 1:
                start_date.gameObject.SetActive(true);
                to_date.gameObject.SetActive(true);                
                break;
            case 2:
                start_date.gameObject.SetActive(false);
                to_date.gameObject.SetActive(false);
                break;
            case 3:
                start_date.gameObject.SetActive(true);
                to_date.gameObject.SetActive(true);
                break;
            case 4:
                start_date.gameObject.SetActive(true);
                to_date.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Writes the picked date into whichever calendar is open, both into its input field and into
    /// the stored string that the requests send. With no calendar open, the pick is ignored.
    /// </summary>
    public void SetDate(string sel)
    {
        if (fromCalender.activeInHierarchy)
        {
            start_date.text = sel;
            startDate = sel;
            fromCalender.SetActive(false);
        }
        if (toCalender.activeInHierarchy)
        {
            to_date.text = sel;
            endDate = sel;
            toCalender.SetActive(false);
        }
    }

    #region Game History
    /// <summary>
    /// Sends the history request with unclaimed 1 and all 2. UnclaimedTickets sends the same fields
    /// except unclaimed 2, and starts a different coroutine.
    /// </summary>
    public void GameHistory(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("game_id", gamedata.game_id);
        form.AddField("api_token", gamedata.api_token);
        form.AddField("dt1", endDate);
        form.AddField("dt2", startDate);
        form.AddField("unclaimed", 1);
        form.AddField("all", 2);
        StartCoroutine(Game_History(gamedata, form));
    }
    public void PopulateGameHistory(GameSettings gamedata)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
        // Rows are counted by game_play and every other column is read at the same index, so the
        // parallel lists must be at least that long. Each GHItem is a fresh copy handed to a newly
        // made row.
        for (int i = 0; i < GameData.instance.gamehistory.game_play.Count; i++)
        {
            GameHistoryItems temp = Instantiate(prefab_GH, parent).GetComponent<GameHistoryItems>();
            GHItem historyitem = new GHItem();
            historyitem.game_play = GameData.instance.gamehistory.game_play[i];
            historyitem.game_id = GameData.instance.gamehistory.game_id[i];
            historyitem.play = GameData.instance.gamehistory.play[i];
            // win and result are already strings, so ToString returns them unchanged and throws if
            // an entry is null.
            historyitem.win = GameData.instance.gamehistory.win[i].ToString();
            historyitem.claim = GameData.instance.gamehistory.claim_point[i];
            historyitem.start_point = GameData.instance.gamehistory.start_point[i];
            historyitem.end_point = GameData.instance.gamehistory.end_point[i];
            historyitem.result = GameData.instance.gamehistory.result[i].ToString();
            historyitem.draw_time = GameData.instance.gamehistory.draw_time[i];
            historyitem.ticket_time = GameData.instance.gamehistory.ticket_time[i];
            temp.DisplayData(historyitem);
        }
    }
    public void UnclaimedTickets(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("game_id", gamedata.game_id);
        form.AddField("api_token", gamedata.api_token);
        form.AddField("dt1", endDate);
        form.AddField("dt2", startDate);
        form.AddField("unclaimed", 2);
        form.AddField("all", 2);
        StartCoroutine(Unclaimed_Ticket(gamedata, form));
    }
    #endregion

    #region Game Result
    public void GameResult(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("dt", startDate);
        StartCoroutine(Game_Result(gamedata, form));
    }
    public void PopulateGameResult(GameSettings gamedata)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
        // One row is made per entry in data, so an empty list leaves the list cleared with no
        // rows.
        for (int i = 0; i < GameData.instance.gameresult.data.Count; i++)
        {
            GameResult temp = Instantiate(prefab_GR, parent).GetComponent<GameResult>();
            ResultItem resultitem = new ResultItem();
            resultitem.draw_time = GameData.instance.gameresult.data[i].drawtime;
            resultitem.result = GameData.instance.gameresult.data[i].result;
            temp.DisplayData(resultitem);
        }
    }
    #endregion

    #region Sales Report
    public void SalesReport(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("dt1", endDate);
        form.AddField("dt2", startDate);
        StartCoroutine(Sales_Report(gamedata, form));
    }
    public void PopulateSalesReport(GameSettings gamedata)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
        // The loop runs once, because the report is a single summary shown as one row.
        for (int i = 0; i < 1; i++)
        {
            SalesReportItem temp = Instantiate(prefab_SR, parent).GetComponent<SalesReportItem>();
            ReportItem reportitem = new ReportItem();
            reportitem.namee = GameData.instance.salesreport.name;
            reportitem.play = GameData.instance.salesreport.play_point;
            reportitem.win = GameData.instance.salesreport.win_point;
            reportitem.claim = GameData.instance.salesreport.claim_point;
            reportitem.unclaim = GameData.instance.salesreport.unclaim_point;
            reportitem.end = GameData.instance.salesreport.end_point;
            reportitem.comm = GameData.instance.salesreport.commission_point;
            reportitem.ntp = GameData.instance.salesreport.ntp_point;
            temp.DisplayData(reportitem);
        }
    }
    #endregion
    public void RefreshInfo()
    {
    }
    #region All Claim
    /// <summary>
    /// Sends only the token and game id, with no dates or ticket, to the claim-all call.
    /// </summary>
    public void AllClaimInfo(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        StartCoroutine(All_Claim(gamedata, form));
    }
    #endregion
    #region Reprint
    public void Reprint_Info(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("unique_id", selectedTicket);
        StartCoroutine(Reprint_Ticket(gamedata, form));
    }
    #endregion
    #region Claim
    /// <summary>
    /// The form captures selectedTicket before manual_claim is cleared, so clearing the field does
    /// not change the request. The ticket sent is selectedTicket.
    /// </summary>
    public void Claim_Info(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("game_id", gamedata.game_id);
        form.AddField("unique_id", selectedTicket);
        form.AddField("api_token", gamedata.api_token);
        StartCoroutine(Claim_Bet(gamedata, form));
        manual_claim.text = "";
    }
    #endregion
    #region Cancel
    /// <summary>
    /// Cancel and details send the same token, game id and selectedTicket as claim, and differ only
    /// in the coroutine they start.
    /// </summary>
    public void Cancel_Info(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("unique_id", selectedTicket);
        form.AddField("game_id", gamedata.game_id);
        StartCoroutine(Delete_Bet(gamedata, form));
    }
    #endregion
    #region Get Details
    public void Details_Info(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        form.AddField("game_id", gamedata.game_id);
        form.AddField("unique_id", selectedTicket);
        StartCoroutine(Get_Details(gamedata, form));
    }
    #endregion

}
