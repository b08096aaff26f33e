/*
 * Sends form posts to the game server and routes each reply into shared state and into the running
 * game. Each coroutine posts a WWWForm, usually to a URL taken from the GameSettings' all_url, and
 * waits for the request. It logs a request error, or else parses the JSON body with JsonUtility
 * into a field of GameData.instance or UserData.instance, replacing the earlier value. For most
 * endpoints it then finds the game object in the scene by game_id (1 TrippleChance, 14 JeetoJoker,
 * 23 FunTarget) and calls it. Coroutines started here run on this component, so they stop if it is
 * disabled or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class Game_Api : MonoBehaviour
{
    /// <summary>
    /// Posts the caller's login form to url. On success the parsed login_response replaces
    /// UserData.instance.userdata, and GameSettup later takes its api_token from there.
    /// </summary>
    public IEnumerator SendRequest(string url, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        {
            //validation of user login with username and password 
            yield return www.SendWebRequest();
            // Any failed request sets error, so only replies without one reach the parsing below.
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log("Login response received");
                    UserData.instance.userdata = JsonUtility.FromJson<login_response>(www.downloadHandler.text);
                    // A true status starts the lobby load with its progress bar and plays the
                    // login sound. A false status instead puts the server's message into the login
                    // screen's warning text.
                    if (UserData.instance.userdata.status == true)
                    {
                        AddressablesLoader.instance.LoadLY("LY");
                        AudioClip gameAudio = FindAnyObjectByType<Audio_Animation>().login_Scene.login_sound;
                        FindAnyObjectByType<Audio_Animation>().gameSound.PlayOneShot(gameAudio);
                    }
                    else
                    {
                        BC_Login_UI login_UI = FindAnyObjectByType<BC_Login_UI>();
                        login_UI.warningtext.text = UserData.instance.userdata.message;
                    }
                }
                else
                {
                    Debug.Log("Unknown Error Occured");
                }
            }
        }
    }
    /// <summary>
    /// Stores the start-game reply and then loads the scene for the game id: 1 loads TC, 14 loads
    /// JJ and 23 loads FT. Any other id stores the reply but loads nothing.
    /// </summary>
    public IEnumerator StartGame(GameSettings gameinfo, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gameinfo.all_url.startGame_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.startGame = JsonUtility.FromJson<StartGame>(www.downloadHandler.text);
                    switch (gameinfo.game_id)
                    {
                        case 1:
                            {
                                AddressablesLoader.instance.LoadScene("TC");
                                break;
                            }
                        case 14:
                            {
                                AddressablesLoader.instance.LoadScene("JJ");
                                break;
                            }
                        case 23:
                            {
                                AddressablesLoader.instance.LoadScene("FT");
                                break;
                            }
                    }
                }
                else
                {
                    Debug.Log("Unknown Error Occured");
                }
            }
        }
    }
    /// <summary>
    /// Posts a placed bet and hands the outcome to the running game. A failed request reopens
    /// input, a false status runs the game's FalseBet coroutine and a true status runs BetSettle.
    /// </summary>
    public IEnumerator PlayBet(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.placeBet_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
                // Hiding the game's block_panel is the only step taken when the request fails,
                // which makes the game usable again.
                switch (gamedata.game_id)
                {
                    case 1:
                        TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                        _tripple.block_panel.SetActive(false);
                        break;
                    case 14:
                        JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                        _joker.block_panel.SetActive(false);
                        break;
                    case 23:
                        FunTarget _fun = FindObjectOfType<FunTarget>();
                        _fun.block_panel.SetActive(false);
                        break;
                }
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.placeBet = JsonUtility.FromJson<PlaceBet>(www.downloadHandler.text);
                    // JsonUtility leaves status false when the field is missing from the body, so
                    // such a reply takes the FalseBet path.
                    switch (GameData.instance.placeBet.status)
                    {
                        case false:
                            {
                                switch (gamedata.game_id)
                                {
                                    case 1:
                                        TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                                        // The game's coroutine is started on this component rather
                                        // than on the game object, so it stops if this Game_Api is
                                        // disabled or destroyed.
                                        StartCoroutine(_tripple.FalseBet());
                                        break;
                                    case 14:
                                        JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                                        StartCoroutine(_joker.FalseBet());
                                        break;
                                    case 23:
                                        FunTarget _fun = FindObjectOfType<FunTarget>();
                                        StartCoroutine(_fun.FalseBet());
                                        break;
                                }
                                break;
                            }
                        case true:
                            {
                                switch (gamedata.game_id)
                                {
                                    case 1:
                                        TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                                        StartCoroutine(_tripple.BetSettle());
                                        break;
                                    case 14:
                                        JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                                        StartCoroutine(_joker.BetSettle());
                                        break;
                                    case 23:
                                        FunTarget _fun = FindObjectOfType<FunTarget>();
                                        StartCoroutine(_fun.BetSettle());
                                        break;
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // A reply without a Success result writes a reload message into JeetoJoker's
                    // notification text, whatever the game id.
                    JeetoJoker _notification = FindObjectOfType<JeetoJoker>();
                    _notification.notification_txt.text = "Unknown Error! try reload game";
                }
            }
        }
    }
    /// <summary>
    /// Stores the draw reply in GameData.instance.drawGame and calls nothing else on success. A
    /// failed request only reopens the game's input, as in PlayBet.
    /// </summary>
    public IEnumerator Draw_Bet(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.drawBet_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
                switch (gamedata.game_id)
                {
                    case 1:
                        TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                        _tripple.block_panel.SetActive(false);
                        break;
                    case 14:
                        JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                        _joker.block_panel.SetActive(false);
                        break;
                    case 23:
                        FunTarget _fun = FindObjectOfType<FunTarget>();
                        _fun.block_panel.SetActive(false);
                        break;
                }
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.drawGame = JsonUtility.FromJson<DrawGame>(www.downloadHandler.text);
                }
            }
        }
    }
    /// <summary>
    /// Loads the game summary into GameData.instance.gamehistory and has GameInfoManager rebuild
    /// its history view from it, passing the same gamedata.
    /// </summary>
    public IEnumerator Game_History(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.gameSummary_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.gamehistory = JsonUtility.FromJson<GameHistory>(www.downloadHandler.text);
                    GameInfoManager gameInfo = FindAnyObjectByType<GameInfoManager>();
                    gameInfo.PopulateGameHistory(gamedata);
                }
            }
        }
    }
    /// <summary>
    /// Posts to the same summary URL as Game_History and follows the same path: it replaces
    /// gamehistory and repopulates the history view. Only the caller's form differs.
    /// </summary>
    public IEnumerator Unclaimed_Ticket(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.gameSummary_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.gamehistory = JsonUtility.FromJson<GameHistory>(www.downloadHandler.text);
                    GameInfoManager gameInfo = FindAnyObjectByType<GameInfoManager>();
                    gameInfo.PopulateGameHistory(gamedata);
                }
            }
        }
    }
    /// <summary>
    /// Unlike most requests here, this one parses the body whenever error is null, without checking
    /// for a Success result, then has GameInfoManager show the result.
    /// </summary>
    public IEnumerator Game_Result(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.gameresult_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                GameData.instance.gameresult = JsonUtility.FromJson<Result>(www.downloadHandler.text);
                GameInfoManager gameInfo = FindAnyObjectByType<GameInfoManager>();
                gameInfo.PopulateGameResult(gamedata);
            }
        }
    }
    /// <summary>
    /// Same shape as Game_Result: it parses without a Success check, stores the report and asks
    /// GameInfoManager to show it.
    /// </summary>
    public IEnumerator Sales_Report(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.gamereport_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                GameData.instance.salesreport = JsonUtility.FromJson<SalesReport>(www.downloadHandler.text);
                GameInfoManager gameInfo = FindAnyObjectByType<GameInfoManager>();
                gameInfo.PopulateSalesReport(gamedata);
            }
        }
    }
    /// <summary>
    /// Does not parse the reply; any error-free response starts a balance refresh so the game shows
    /// the server's new balance.
    /// </summary>
    public IEnumerator All_Claim(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.allClaim_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log(www.downloadHandler.text);
                StartCoroutine(UpdateUserBalance(gamedata));
            }
        }
    }
    /// <summary>
    /// The reply body is only logged; a successful claim is followed by a fresh balance fetch
    /// through UpdateUserBalance.
    /// </summary>
    public IEnumerator Claim_Bet(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.claimBet_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    StartCoroutine(UpdateUserBalance(gamedata));
                }
            }
        }
    }
    /// <summary>
    /// Works like Claim_Bet, but for deleting a bet: success is followed by a fresh balance fetch.
    /// </summary>
    public IEnumerator Delete_Bet(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.deletebet_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    StartCoroutine(UpdateUserBalance(gamedata));
                }
            }
        }
    }
    /// <summary>
    /// Only stores the bet details for later readers. Reprint_Ticket fills the same field from a
    /// different URL and also prints.
    /// </summary>
    public IEnumerator Get_Details(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.betdetails_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.printdetails = JsonUtility.FromJson<PrintDetails>(www.downloadHandler.text);
                }
            }
        }
    }
    /// <summary>
    /// Fetches a ticket's details into printdetails and, when status is true, prints the ticket
    /// again.
    /// </summary>
    public IEnumerator Reprint_Ticket(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.reprint_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.printdetails = JsonUtility.FromJson<PrintDetails>(www.downloadHandler.text);
                    PrintDetails details = GameData.instance.printdetails;
                    if (details.status)
                    {
                        // Each label sits on its own line with its value on the next, in a fixed
                        // order from the agent's username to the total points.
                        string ticket = "For Amusement Only" + "\n" +
                                        "Agent : " + "\n" + UserData.instance.userdata.username + "\n" +
                                        "Game ID : " + "\n" + gamedata.game_id + "\n" +
                                        "Draw Time : " + "\n" + details.drawtime + "\n" +
                                        "Ticket ID : " + "\n" + details.unique_id + "\n" +
                                        "Ticket Time : " + "\n" + details.bettime + "\n" +
                                        "Total Point : " + "\n" + details.totalbet;
                        // PrintTicket is a coroutine, so it is started here along with the ticket
                        // id and the GameSettings print_stat.
                        StartCoroutine(TicketManager.instance.PrintTicket(ticket, details.unique_id, gamedata.print_stat));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds its own form holding only api_token and stores the reply in
    /// GameData.instance.updatebalance. It then tells the running game to redraw through
    /// UpdateBalance. All_Claim, Claim_Bet and Delete_Bet all end here.
    /// </summary>
    public IEnumerator UpdateUserBalance(GameSettings gamedata)
    {
        WWWForm form = new WWWForm();
        form.AddField("api_token", gamedata.api_token);
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.updateUserbalance_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                if (www.result == UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.downloadHandler.text);
                    GameData.instance.updatebalance = JsonUtility.FromJson<UpdateUserBalance>(www.downloadHandler.text);
                    switch (gamedata.game_id)
                    {
                        case 1:
                            TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                            _tripple.UpdateBalance();
                            break;
                        case 14:
                            JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                            _joker.UpdateBalance();
                            break;
                        case 23:
                            FunTarget _fun = FindObjectOfType<FunTarget>();
                            _fun.UpdateBalance();
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Turns the server's elapsed seconds into a countdown for a 120-second round: 45 elapsed
    /// seconds give a game_timer of 75. A reported value above 120 makes the timer negative. It
    /// parses without checking for a Success result.
    /// </summary>
    public IEnumerator UpdateTimer(GameSettings gamedata, WWWForm form)
    {
        UnityWebRequest www = UnityWebRequest.Post(gamedata.all_url.updateTimer_url, form);
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
            }
            else
            {
                //Stroing the responce in to the class variable
                Debug.Log(www.downloadHandler.text);
                GameData.instance.gameTime = JsonUtility.FromJson<UpdateTimer>(www.downloadHandler.text);
                // _time is used only for the log line; each game's game_timer is set from the same
                // expression.
                float _time = 120 - GameData.instance.gameTime.seconds;
                Debug.Log(_time.ToString()+" is time");
                switch (gamedata.game_id)
                {
                    case 1:
                        TrippleChance _tripple = FindObjectOfType<TrippleChance>();
                        _tripple.game_timer = 120 - GameData.instance.gameTime.seconds;
                        break;
                    case 14:
                        JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                        _joker.game_timer = 120 - GameData.instance.gameTime.seconds;
                        break;
                    case 23:
                        FunTarget _fun = FindObjectOfType<FunTarget>();
                        _fun.game_timer = 120 - GameData.instance.gameTime.seconds;
                        break;
                }
            }
        }
    }
}
