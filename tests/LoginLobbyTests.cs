/*
 * Tests login, remembered credentials, quitting, the lobby tabs and the trip into each game and
 * back, all through Player commands on a fresh harness. Each test checks scene names, UI text,
 * printed sound lines or the prefs file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginLobbyTests
{
    [Fact]
    public void RightLoginLoadsTheLobbyWithTheLoadingSliderMoving()
    {
        using (var h = new Harness())
        {
            h.Run("type Username agent1", "type Password secret1", "call BC_LoginManager.TriggerLogin");
            var slider = Object.FindObjectOfType<Slider>();
            // The loading slider must move while the scene is still Login, before the lobby loads.
            h.Until(() => slider.value > 0);
            Assert.Equal("Login", Engine.SceneName);
            h.Until(() => Engine.SceneName == "LY");
            // The stored username is the account's display name, not the login name.
            Assert.Equal("Agent One", UserData.instance.userdata.username);
            Assert.Contains("[sound] login_sound", h.Output.ToString());
        }
    }

    [Theory]
    [InlineData("agent1", "wrong", "Wrong password")]
    [InlineData("", "secret1", "Please enter your username")]
    public void WrongLoginShowsTheServersMessage(string username, string password, string message)
    {
        using (var h = new Harness())
        {
            h.Run("type Username " + username, "type Password " + password, "call BC_LoginManager.TriggerLogin", "wait 1");
            Assert.Equal(message, h.Text("Warning"));
            Assert.Equal("Login", Engine.SceneName);
        }
    }

    [Theory]
    [InlineData("on", "secret1")]
    [InlineData("off", "")]
    public void RememberMeKeepsThePasswordOnlyWhenOn(string remember, string password)
    {
        using (var h = new Harness())
        {
            h.Run("toggle Remember " + remember);
            h.LogIn();
            // Resetting and reloading Login acts as a fresh start. Prefs survive because they live
            // in the file under h.Folder.
            Engine.Reset();
            Engine.LoadScene("Login");
            Engine.Step(0.02f);
            Assert.Equal("agent1", Commands.Find("Username").GetComponent<TMPro.TMP_InputField>().text);
            Assert.Equal(password, Commands.Find("Password").GetComponent<TMPro.TMP_InputField>().text);
            string prefs = File.ReadAllText(Path.Combine(h.Folder, "PlayerPrefs.json"));
            Assert.Contains("Device ID", prefs);
            // The username is kept in both cases, and the password only with remember on. Even
            // then the prefs file holds a device ID but not the password text.
            Assert.DoesNotContain("secret1", prefs);
        }
    }

    [Fact]
    public void QuitEndsThePlayer()
    {
        using (var h = new Harness())
        {
            h.Run("call BC_LoginManager.QuitGame");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void LobbyShowsTheUserAndSwitchesTabs()
    {
        using (var h = new Harness())
        {
            h.LogIn();
            Assert.Equal("Agent One", h.Text("Username"));
            Assert.Equal("5000", h.Text("Balance"));
            h.Run("call Lobby_Manager.PanelSelection 2");
            // Once tab 2 is chosen, Find throws for Panel0. The button sprites swap to the on and
            // off versions.
            Assert.Throws<System.ArgumentException>(() => Commands.Find("Panel0"));
            Assert.True(Commands.Find("Panel2").activeSelf);
            Assert.Equal("tab_on_2", Commands.Find("PanelButton2").GetComponent<Image>().sprite.name);
            Assert.Equal("tab_off_0", Commands.Find("PanelButton0").GetComponent<Image>().sprite.name);
            Assert.Contains("[sound] lobby_button", h.Output.ToString());
        }
    }

    [Theory]
    [InlineData("TrippleChance", "TC")]
    [InlineData("JeetoJoker", "JJ")]
    [InlineData("FunTarget", "FT")]
    public void ChooseGameOpensItsSceneAndCloseLeadsBack(string asset, string scene)
    {
        using (var h = new Harness())
        {
            h.Open<GamePlayManager>(asset, scene);
            Assert.Equal("5000", h.Text("Balance"));
            Assert.NotEqual("", h.Text("Timer"));
            h.Run("click Close");
            h.Until(() => Engine.SceneName == "LY");
            // CloseLobby goes back to Login at once, without waiting.
            h.Run("call Lobby_Manager.CloseLobby");
            Assert.Equal("Login", Engine.SceneName);
        }
    }
}
