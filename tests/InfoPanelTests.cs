/*
 * Tests the info panel code shared by the games, driven through Jeeto Joker's buttons against the
 * live server. The tests cover the tab and date fields, history details, cancel, results, claiming
 * and the report. OpenWithTicket places one bet so the panels have data to list. Row reads one
 * labelled cell of a listed row.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The info panel's shared code, through Jeeto Joker's buttons.</summary>
public class InfoPanelTests
{
    /// <summary>
    /// The commands in before run ahead of the bet, for example to turn auto-claim off. The bet
    /// puts coin 10 on slots 12, 13 and 14.
    /// </summary>
    static JeetoJoker OpenWithTicket(Harness h, params string[] before)
    {
        var jj = h.Open<JeetoJoker>("JeetoJoker", "JJ");
        h.Run(before);
        h.Run("call JeetoJoker.OnCoinClick 10", "call JeetoJoker.OnSlotClick 12", "call JeetoJoker.OnSlotClick 13",
            "call JeetoJoker.OnSlotClick 14", "call JeetoJoker.Bet_BTN", "wait 0.1");
        return jj;
    }

    /// <summary>
    /// Looks only at the direct children of the row object. First throws if no child has the label.
    /// </summary>
    static string Row(string row, string label) => Commands.Find(row).transform.Cast<Transform>()
        .First(t => t.name == label).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void TabsShowTheirDateFieldsAndTheCalendarsFillThem()
    {
        using (var h = new Harness())
        {
            var jj = h.Open<JeetoJoker>("JeetoJoker", "JJ");
            h.Run("call JeetoJoker.InfoPanel", "call JeetoJoker.InfoPanelSelection 0");
            Assert.True(jj.info_panel.activeSelf);
            Assert.True(jj.start_date.gameObject.activeSelf);
            // Tab 0 shows only the start date. Tab 3 shows both dates, and tab 2 shows neither.
            Assert.False(jj.to_date.gameObject.activeSelf);
            h.Run("call JeetoJoker.InfoPanelSelection 3");
            Assert.True(jj.to_date.gameObject.activeSelf);
            Assert.Equal("info_tab_on_3", jj.info_buttns[3].GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.True(jj.info_panels[3].activeSelf && !jj.info_panels[0].activeSelf);
            h.Run("call JeetoJoker.InfoPanelSelection 2");
            Assert.False(jj.start_date.gameObject.activeSelf || jj.to_date.gameObject.activeSelf);
            h.Run("call JeetoJoker.InfoPanelSelection 1", "call JeetoJoker.ShowCalender 1", "call JeetoJoker.GetInfoDate 2026-12-01",
                "call JeetoJoker.ShowCalender 2", "call JeetoJoker.GetInfoDate 2026-12-31");
            Assert.Equal(("2026-12-01", "2026-12-31"), (jj.start_date.text, jj.to_date.text));
            Assert.Equal(("2026-12-01", "2026-12-31"), (jj.startDate, jj.endDate));
            Assert.False(jj.fromCalender.activeSelf || jj.toCalender.activeSelf);
            h.Run("call JeetoJoker.InfoPanel");
            Assert.False(jj.info_panel.activeSelf);
        }
    }

    [Fact]
    public void HistoryRowsSelectATicketForDetailsAndCancelAndResultsListTheDraws()
    {
        using (var h = new Harness())
        {
            var jj = OpenWithTicket(h);
            string id = GameData.instance.placeBet.unique_id;
            h.Run("call JeetoJoker.InfoPanel", "call JeetoJoker.ViewGameHistory", "wait 0.1");
            Assert.Equal(1, jj.parent.childCount);
            // One ticket plays 120, so the balance goes from 5000 to 4880.
            Assert.Equal(("120", "5000", "4880"), (Row("HistoryRow", "play"), Row("HistoryRow", "start_point"), Row("HistoryRow", "end_point")));
            h.Run("click HistoryRow", "call JeetoJoker.Details", "wait 0.1");
            Assert.Equal(id, jj.selectedTicket);
            Assert.Equal(id, GameData.instance.printdetails.unique_id);
            h.Run("call JeetoJoker.Cancel", "wait 0.2");
            // Cancelling the selected ticket refunds it, so the balance is back at 5000.
            Assert.Equal("5000", h.Text("Balance"));
            h.Run("call JeetoJoker.ViewGameResult", "wait 0.1");
            // The result list shows 10 draws, and its first row matches the server's first result.
            Assert.Equal(10, jj.parent.childCount);
            Assert.Equal(GameData.instance.gameresult.data[0].result, Row("ResultRow", "result"));
        }
    }

    [Fact]
    public void WinsWaitForAClaimByRowManualIdOrAllAndTheReportCountsThem()
    {
        using (var h = new Harness())
        {
            // With auto-claim off, wins stay on the server until claimed.
            var jj = OpenWithTicket(h, "toggle AutoClaimToggle off", "call JeetoJoker.AutoClaim");
            string first = GameData.instance.placeBet.unique_id;
            for (int i = 0; i < 2; i++)
                h.Run("call JeetoJoker.OnSlotClick 12", "call JeetoJoker.OnSlotClick 13", "call JeetoJoker.OnSlotClick 14", "call JeetoJoker.Bet_BTN", "wait 0.1");
            int credit = h.Agent.credit;
            // Shortening the countdown puts the draw inside the one-second wait below. Credit
            // stays the same because nothing is claimed yet.
            jj.game_timer = 5.5f;
            h.Run("wait 1");
            Assert.Equal(credit, h.Agent.credit);
            h.Run("call JeetoJoker.InfoPanel", "call JeetoJoker.ViewUnclaimed", "wait 0.1");
            Assert.Equal(3, jj.parent.childCount);

            // Three ways of claiming are checked in turn: one selected row, one ticket ID typed by
            // hand, then all remaining wins. Each must raise the credit.
            h.Run("click HistoryRow#2", "call JeetoJoker.Claim", "wait 0.2");
            Assert.True(h.Agent.credit > credit);
            Assert.Equal(h.Agent.credit.ToString(), h.Text("Balance"));
            credit = h.Agent.credit;
            h.Run("type ManualClaimId " + first, "call JeetoJoker.ManualClaim", "wait 0.2");
            Assert.True(h.Agent.credit > credit);
            // A manual claim clears its input field afterwards.
            Assert.Equal("", jj.manual_claim.text);
            credit = h.Agent.credit;
            h.Run("call JeetoJoker.AllClaim", "wait 0.2");
            Assert.True(h.Agent.credit > credit);
            Assert.Equal(h.Agent.credit.ToString(), h.Text("Balance"));

            h.Run("call JeetoJoker.ViewReport", "wait 0.1");
            Assert.Equal(GameData.instance.drawGame.win_amount.ToString(), Row("ReportRow", "win"));
            // The report's play total covers all three tickets: 3 × 120 = 360.
            Assert.Equal("360", Row("ReportRow", "play"));
        }
    }

    [Theory]
    [InlineData("TrippleChance")]
    [InlineData("JeetoJoker")]
    [InlineData("FunTarget")]
    public void ReprintMakesTheSelectedTicketAgain(string asset)
    {
        using (var h = new Harness())
        {
            // GameTests.Of gives the scene name, the manager class name and the commands that
            // stake a bet for that game.
            var (scene, cls, sheet) = GameTests.Of(asset);
            h.Open<GamePlayManager>(asset, scene);
            h.Run(sheet);
            h.Run("call " + cls + ".Bet_BTN", "wait 0.1");
            string pdf = Path.Combine(Application.temporaryCachePath, "Ticket_" + GameData.instance.placeBet.unique_id + ".pdf");
            // Deletes the PDF printed with the bet, so File.Exists below proves that the reprint
            // wrote it again.
            File.Delete(pdf);
            h.Run("call " + cls + ".InfoPanel", "call " + cls + ".ViewGameHistory", "wait 0.1", "click HistoryRow", "call " + cls + ".RePrint", "wait 0.1");
            Assert.NotNull(GameData.instance.printdetails.copytime);
            Assert.True(File.Exists(pdf));
        }
    }
}
