/*
 * Keeps the logged-in user's reply, including token, credit and name, in one object reached
 * through instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserData : MonoBehaviour
{
    public static UserData instance;
    public login_response userdata;
    private void Awake()
    {
        instance = this;
        // The object survives scene loads, so the login data outlives the scene it was loaded in.
        DontDestroyOnLoad(gameObject);
    }
}
[System.Serializable]
public class login_response
{
    public bool status;
    public string message;
    public int userid;
    public string api_token;
    public string usercredit;
    public string username;
    public int useragent;
    public int userstocke;
    public List<object> blockedgames;
    public string welcome_message;
    public string gameversion;
}
