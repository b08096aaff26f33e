/*
 * Drives the lobby scene. It finds LobbyUI in Awake, fills the header from the shared UserData
 * record in Start, switches tabs, and asks the inherited StartGame coroutine to open a chosen
 * game.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Lobby_Manager : Game_Api
{
    LobbyUI ui;
    private void Awake()
    {
        // Found in Awake so that Start and the button handlers can use it; a scene without a
        // LobbyUI leaves it null.
        ui = FindAnyObjectByType<LobbyUI>();
    }
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ui.balance.text = UserData.instance.userdata.usercredit.ToString();
        ui.username.text = UserData.instance.userdata.username.ToString();
    }

    public void PanelSelection(int panel_index)
    {
        // The loop counts button_off, so panels, panel_buttons and button_on need at least as many
        // entries. Index 1 turns tab 1 on and every other tab off; an index outside the range
        // turns all tabs off.
        for (int i = 0; i < ui.button_off.Count; i++)
        {   
            if(i == panel_index)
            {
                ui.panel_buttons[i].GetComponent<Image>().sprite = ui.button_on[i];
                ui.panels[i].SetActive(true);
            }
            else
            {
                ui.panel_buttons[i].GetComponent<Image>().sprite = ui.button_off[i];
                ui.panels[i].SetActive(false);
            }
        }

        AudioClip click = FindAnyObjectByType<Audio_Animation>().lobby_Scene.button;
        FindAnyObjectByType<Audio_Animation>().gameSound.PlayOneShot(click);
    }

    public void ChooseGame(GameSettings gameInfo)
    { 
        //settings are based on Jeeto Joker. Repeating for each game.
        WWWForm form = new WWWForm();

        // Only game ids 1, 14 and 23 start a game, each with the same uid, api_token and game_id
        // fields; any other id does nothing.
        switch (gameInfo.game_id)
        {
            case 1:
                
                form.AddField("uid", UserData.instance.userdata.userid);
                form.AddField("api_token", UserData.instance.userdata.api_token);
                form.AddField("game_id", gameInfo.game_id);
                StartCoroutine(StartGame(gameInfo,form));
                break;
            case 14:
                
                form.AddField("uid", UserData.instance.userdata.userid);
                form.AddField("api_token", UserData.instance.userdata.api_token);
                form.AddField("game_id", gameInfo.game_id);
                StartCoroutine(StartGame(gameInfo, form));
                break;
            case 23:
                 form.AddField("uid", UserData.instance.userdata.userid);
                form.AddField("api_token", UserData.instance.userdata.api_token);
                form.AddField("game_id", gameInfo.game_id);
                StartCoroutine(StartGame(gameInfo, form));
                
                break;
            
            default:
                break;
        }
    }

    public void CloseLobby()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void MinimiseLobby()
    { 
    }
}
