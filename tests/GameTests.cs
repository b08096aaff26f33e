/*
 * End-to-end tests that drive the three games through a Harness. Each test opens a game scene and
 * feeds it text commands: "call Class.Method arg", click, rightclick, hover, leave, toggle, and
 * "wait seconds", which moves game time forward. The tests then check the games' sheet arrays, the
 * texts named Play, Balance and Notification, and the bet and draw replies kept in
 * GameData.instance. Every game starts from a balance of 5000. The helpers share the
 * asset-to-scene mapping, so a new game needs an entry in Of to join the theories.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>Each game's scene, class and a sheet of 100 or 120 points that wins whatever is drawn.</summary>
    public static (string scene, string cls, string[] sheet) Of(string asset)
    {
        switch (asset)
        {
            case "JeetoJoker": return ("JJ", "JeetoJoker", new[] { "call JeetoJoker.OnCoinClick 10", "call JeetoJoker.OnSlotClick 12", "call JeetoJoker.OnSlotClick 13", "call JeetoJoker.OnSlotClick 14" });
            case "FunTarget": return ("FT", "FunTarget", new[] { "call FunTarget.OnCoinClick 10", "call FunTarget.OnSlotClick 10", "call FunTarget.OnSlotClick 11" });
            // Any other asset name falls through to Tripple Chance. Its sheet stakes a coin of 10
            // on each single number 0 to 9, which makes 100 points.
            default: return ("TC", "TrippleChance", new[] { "call TrippleChance.OnCoinClick 10" }.Concat(Enumerable.Range(0, 10).Select(i => "call TrippleChance.OnSingleClick " + i)).ToArray());
        }
    }

    /// <summary>
    /// Harness.Open gives the game as a GamePlayManager, so the casts to JeetoJoker, FunTarget and
    /// TrippleChance only succeed because those classes derive from it.
    /// </summary>
    static GamePlayManager Open(Harness h, string asset) => h.Open<GamePlayManager>(asset, Of(asset).scene);

    /// <summary>
    /// Type.GetField(string) finds public fields only, so a named field that is private gives null
    /// here and SetValue throws.
    /// </summary>
    static void Set(object game, string field, object value) => game.GetType().GetField(field).SetValue(game, value);

    static string Ticket => GameData.instance.placeBet.unique_id;

    [Fact]
    public void JeetoJokerSheetTakesChipsGroupsAndRightClicks()
    {
        using (var h = new Harness())
        {
            var jj = (JeetoJoker)Open(h, "JeetoJoker");
            // Slot 3 stakes index 3, and slot 15 spreads the coin over indices 0, 4 and 8. That
            // makes 40 in play, leaving 5000 − 40 = 4960.
            h.Run("call JeetoJoker.OnCoinClick 10", "call JeetoJoker.OnSlotClick 3", "call JeetoJoker.OnSlotClick 15");
            Assert.Equal(new[] { 10, 0, 0, 10, 10, 0, 0, 0, 10, 0, 0, 0 }, jj.bet_sheet);
            Assert.Equal("40", h.Text("Play"));
            Assert.Equal("4960", h.Text("Balance"));
            Assert.Equal("10", Commands.Find("Slot3").transform.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text);
            // Slot 3 rises to 20, and two right-clicks take it back to 0 and hide its chip. That
            // leaves 30 on indices 0, 4 and 8, which Double raises to 60.
            h.Run("call JeetoJoker.OnSlotClick 3", "rightclick Slot3", "rightclick Slot3");
            Assert.Equal(0, jj.bet_sheet[3]);
            Assert.False(jj.slots[3].transform.GetChild(2).gameObject.activeSelf);
            h.Run("call JeetoJoker.Double_BTN");
            Assert.Equal("60", h.Text("Play"));
            // After Clear the balance is 5000 again, so only five of the six 1000 coins fit on
            // slot 0, and the sixth is refused.
            h.Run("call JeetoJoker.Clear_BTN", "call JeetoJoker.OnCoinClick 1000");
            for (int i = 0; i < 6; i++) h.Run("call JeetoJoker.OnSlotClick 0");
            Assert.Equal(5000, jj.bet_sheet[0]);
            Assert.Equal("0", h.Text("Balance"));
        }
    }

    [Fact]
    public void FunTargetSheetTakesOddEvenAndRightClicks()
    {
        using (var h = new Harness())
        {
            var ft = (FunTarget)Open(h, "FunTarget");
            // Slot 10 puts the coin of 5 on each odd index, and slot 11 (next line) puts it on
            // each even index.
            h.Run("call FunTarget.OnCoinClick 5", "call FunTarget.OnSlotClick 10");
            Assert.Equal(new[] { 0, 5, 0, 5, 0, 5, 0, 5, 0, 5 }, ft.bet_sheet);
            // Ten cells of 5 make 50, and the right-click takes slot 1's 5 off and blanks its
            // label, which leaves 45.
            h.Run("call FunTarget.OnSlotClick 11", "rightclick Slot1");
            Assert.Equal("45", h.Text("Play"));
            Assert.Equal("", Commands.Find("Slot1").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
            // Doubling 45 gives 90, so the balance is 5000 − 90 = 4910; Clear then empties Play
            // and restores 5000.
            h.Run("call FunTarget.Double_BTN");
            Assert.Equal("4910", h.Text("Balance"));
            h.Run("call FunTarget.Clear_BTN");
            Assert.Equal("", h.Text("Play"));
            Assert.Equal("5000", h.Text("Balance"));
        }
    }

    [Fact]
    public void TrippleChanceSheetTakesPanelsRowsColumnsAndRandomPicks()
    {
        using (var h = new Harness())
        {
            var tc = (TrippleChance)Open(h, "TrippleChance");
            // The triple panel chosen first (7) becomes the prefix of triple cell 12's label,
            // "712", and the stake lands in bet_7.
            h.Run("call TrippleChance.OnCoinClick 5", "call TrippleChance.OnSingleClick 3", "call TrippleChance.OnDoubleClick 42",
                "call TrippleChance.TriplePanelSelection 7", "call TrippleChance.OnTripleClick 12");
            Assert.Equal("712", h.Text("12"));
            Assert.Equal("5", Commands.Find("12").transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(5, tc.bet_7[12]);
            // Row and column picks fill both sheets to 21 cells' worth of 5, the earlier triple
            // and double picks included. totalbet is the single 5 plus 105 from each sheet.
            h.Run("call TrippleChance.TrippleRowSelection 30", "call TrippleChance.TrippleColumnSelection 4",
                "call TrippleChance.DoubleRowSelection 10", "call TrippleChance.DoubleColumnSelection 0");
            Assert.Equal(5 * 21, tc.bet_7.Sum());
            Assert.Equal(5 * 21, tc.bet_double.Sum());
            Assert.Equal(5 + 5 * 21 * 2, tc.totalbet);
            h.Run("call TrippleChance.Double_BTN");
            // Double doubles every stake, so 215 becomes 430.
            Assert.Equal((5 + 5 * 21 * 2) * 2 + "", h.Text("Play"));
            // A random double pick replaces the whole bet: exactly ten double cells hold 5, and a
            // totalbet of 50 shows that the single and triple stakes are gone.
            h.Run("call TrippleChance.OnRandomClickDouble 10");
            Assert.Equal(10, tc.bet_double.Count(b => b == 5));
            Assert.Equal(50, tc.totalbet);
            h.Run("call TrippleChance.OnRandomClickTripple 5");
            Assert.Equal(5, tc.bet_7.Count(b => b == 5));
            h.Run("call TrippleChance.Clear_BTN");
            Assert.Equal("5000", h.Text("Balance"));
            // At a coin of 1000 the group selections are refused outright rather than filled in
            // part: both sheets stay empty and the balance stays 5000.
            h.Run("call TrippleChance.OnCoinClick 1000", "call TrippleChance.TrippleRowSelection 30", "call TrippleChance.TrippleColumnSelection 4",
                "call TrippleChance.DoubleRowSelection 10", "call TrippleChance.DoubleColumnSelection 0");
            Assert.Equal(0, tc.bet_7.Sum() + tc.bet_double.Sum());
            Assert.Equal("5000", h.Text("Balance"));
        }
    }

    [Theory]
    [InlineData("TrippleChance")]
    [InlineData("JeetoJoker")]
    [InlineData("FunTarget")]
    public void BetIsAcceptedRefusedOrEmptyAndCloseShowsTheBalance(string asset)
    {
        using (var h = new Harness())
        {
            var game = Open(h, asset);
            var (_, cls, sheet) = Of(asset);
            // Bet with nothing staked only gives the empty-bet notice.
            h.Run("call " + cls + ".Bet_BTN");
            Assert.Equal("Empty Bet!!", h.Text("Notification"));

            h.Run(sheet);
            int total = int.Parse(h.Text("Play"));
            // After the short wait, the bet is accepted, the notice carries the ticket id, the
            // stake is taken, and a Ticket_<id>.pdf lies in the temporary cache folder.
            h.Run("call " + cls + ".Bet_BTN", "wait 0.1");
            Assert.True(GameData.instance.placeBet.status);
            Assert.Contains(Ticket, h.Text("Notification"));
            Assert.Equal((5000 - total).ToString(), h.Text("Balance"));
            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "Ticket_" + Ticket + ".pdf")));
            Assert.NotNull(GameData.instance.gameTime);
            // Repeat stakes the last sheet again and takes a second total; Tripple Chance is left
            // out of this check.
            if (asset != "TrippleChance")
            {
                h.Run("call " + cls + ".Repeat_BTN");
                Assert.Equal((5000 - 2 * total).ToString(), h.Text("Balance"));
            }

            // The agent's credit drops to 5, so the next bet is refused as expired, and the game's
            // balance is set to that credit.
            h.Agent.credit = 5;
            h.Run(sheet.Take(2).ToArray());
            h.Run("call " + cls + ".Bet_BTN");
            Assert.Equal("Bet Expired", h.Text("Notification"));
            Assert.Equal(5, game.current_balance);

            // Close returns to the lobby scene "LY", and one more short step lets it show the
            // balance of 5.
            h.Run("click Close");
            h.Until(() => Engine.SceneName == "LY");
            Engine.Step(0.02f);
            Assert.Equal("5", h.Text("Balance"));
        }
    }

    /// <summary>Also the round that a bet goes out for, and Fun Target's credit after an auto-claimed win.</summary>
    [Theory]
    [InlineData("TrippleChance")]
    [InlineData("JeetoJoker")]
    [InlineData("FunTarget")]
    public void RoundRunsToTheDrawPaysTheWinAndOpensTheNext(string asset)
    {
        using (var h = new Harness())
        {
            var game = Open(h, asset);
            var (_, cls, sheet) = Of(asset);
            h.Run(sheet);
            // game_timer is set through reflection to move the round on, and one more second later
            // the last-chance notice shows.
            h.Run("call " + cls + ".Bet_BTN", "wait 4.5");
            Set(game, "game_timer", 20.5f);
            h.Run("wait 1");
            Assert.Equal("Last Chance", h.Text("Notification"));
            // Stakes made this late are dropped when betting closes. Play is cleared and the block
            // panel is shown before any draw has arrived.
            h.Run(sheet);
            h.Run("wait 10");
            Assert.Equal("No More Bets", h.Text("Notification"));
            Assert.Equal("", h.Text("Play"));
            Assert.True(game.block_panel.activeSelf);
            Assert.Null(GameData.instance.drawGame);
            // Within five more seconds the draw reply is stored in GameData.
            h.Run("wait 5");
            var draw = GameData.instance.drawGame;
            Assert.NotNull(draw);
            h.Run("wait 5.5");
            Assert.True(Commands.Find("BonusAnim").activeSelf);
            // The sheets from Of cover every result, so the win is positive; Tripple Chance reads
            // its own win field.
            h.Run("wait 11");
            int win = asset == "TrippleChance" ? draw.tripple_winamount : draw.win_amount;
            Assert.True(win > 0);
            Assert.Equal(win.ToString(), Commands.Find("WinPanel").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(h.Agent.credit.ToString(), h.Text("Balance"));
            Assert.False(game.block_panel.activeSelf);
            // The first history entry shows the winning number. For Tripple Chance the int round
            // trip drops leading zeros, so "007" would show as "7"; the others name a sprite such
            // as card_main_ or number_ followed by the number.
            if (asset == "TrippleChance") Assert.Equal(int.Parse(draw.tripple_winnumber).ToString(), h.Text("Triple0"));
            else Assert.Equal((asset == "JeetoJoker" ? "card_main_" : "number_") + draw.win_number, Commands.Find("History0").GetComponent<Image>().sprite.name);

            h.Run(sheet);
            h.Run("call " + cls + ".Bet_BTN");
            Assert.True(GameData.instance.placeBet.status);
        }
    }

    [Theory]
    [InlineData("TrippleChance")]
    [InlineData("JeetoJoker")]
    [InlineData("FunTarget")]
    public void SettingsSwitchAutoClaimPrintAndSound(string asset)
    {
        using (var h = new Harness())
        {
            var game = Open(h, asset);
            var cls = Of(asset).cls;
            // The settings are kept per game name, so each theory checks its own entry.
            var settings = Scenes.Games[asset];
            // With the toggle off, AutoClaim stores 1, PrintOnOff turns printing on, and
            // SpeakerOnOff mutes the game sound and shows the sound_off sprite; the second calls
            // turn sound and printing back.
            h.Run("toggle AutoClaimToggle off", "call " + cls + ".AutoClaim", "call " + cls + ".PrintOnOff", "call " + cls + ".SpeakerOnOff SoundIcon");
            Assert.Equal(1, settings.auto_claim);
            Assert.True(settings.print_stat);
            Assert.True(Object.FindObjectOfType<Audio_Animation>().gameSound.mute);
            Assert.Equal("sound_off", Commands.Find("SoundIcon").GetComponent<Image>().sprite.name);
            h.Run("call " + cls + ".SpeakerOnOff SoundIcon", "call " + cls + ".PrintOnOff");
            Assert.False(Object.FindObjectOfType<Audio_Animation>().gameSound.mute);
            Assert.False(settings.print_stat);
        }
    }

    [Fact]
    public void HoverGrowsAButtonAndLeavingShrinksItBack()
    {
        using (var h = new Harness())
        {
            Open(h, "JeetoJoker");
            // A hover grows the Bet button's scale to about 1.1 within a second, and leaving
            // brings it back to about 1.
            h.Run("hover Bet", "wait 1");
            Assert.InRange(Commands.Find("Bet").transform.localScale.x, 1.09f, 1.1f);
            h.Run("leave Bet", "wait 1");
            Assert.InRange(Commands.Find("Bet").transform.localScale.x, 1f, 1.01f);
        }
    }
}
