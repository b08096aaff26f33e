/*
 * Handles the login screen. On Start it loads or creates a persistent device id and prefills the
 * form from PlayerPrefs. TriggerLogin then posts the typed username, password, device id and build
 * flag to the login URL through the inherited SendRequest coroutine. PlayerPrefs stores all three
 * values under the key constants below, so reads and writes use the same names. The remember
 * toggle decides whether the password is saved, encrypted for the current user with ProtectedData;
 * the username is saved either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;
using System.Text;
using System;
using System.Security.Cryptography;

public class BC_LoginManager : Game_Api
{
    public BC_Login_UI bitcoiUi;
    public Url_Data urldata;
    public Toggle rememberCheck;
    /// <summary>
    /// Set once in Start and passed with each login; it stays empty until Start has run.
    /// </summary>
    string device_id = "";
    [Header("Apk(0) or Exe(1)")]
    public int dev;
    public const string id_key = "Device ID";
    public const string username_Key = "Username";
    public const string password_Key = "Password";

    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // A stored id is reused, so the device reports the same id on every launch. A new one is
        // created only on the first run, or after the key has been removed.
        if (PlayerPrefs.HasKey(id_key)) 
        {
            device_id = PlayerPrefs.GetString(id_key);
        }
        else
        {
            device_id = GetDeviceID();
        }

        AutofillData();
    }

    
    public string GetDeviceID()
    {
        try
        {
            string device_id = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString(id_key, device_id);
            PlayerPrefs.Save();
            return device_id;
        }
        catch
        {
            string device_id = "";
            // Fallback used when reading the platform identifier throws: 16 characters are drawn
            // from this 38-character set, each index coming from Random.Range(0, 38) with the
            // upper bound excluded. The result is saved like the platform id, so it is made only
            // once.
            string randomChars = "abcdefghijklmnopqrstuvwxyz123456789@#*";
            for (int i = 0; i < 16; i++)
            {
                device_id += randomChars[UnityEngine.Random.Range(0, randomChars.Length)];
            }
            PlayerPrefs.SetString(id_key, device_id);
            PlayerPrefs.Save();
            return device_id;
        }
    }

    public void AutofillData()
    {
        // Both keys give a full prefill, and a username alone fills just that field. With no saved
        // username nothing is filled, even if a password is stored.
        if (PlayerPrefs.HasKey(username_Key) && PlayerPrefs.HasKey(password_Key))
        {
            bitcoiUi.DisplayUser(PlayerPrefs.GetString(username_Key), SavedPassword());
        }
        else if (PlayerPrefs.HasKey(username_Key))
        {
            bitcoiUi.DisplayUser(PlayerPrefs.GetString(username_Key));
        }
    }

    // The password is kept encrypted for this user of the device; one saved in plain text before is read as it is.
    string SavedPassword()
    {
        string saved = PlayerPrefs.GetString(password_Key);
        try
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(saved), null, DataProtectionScope.CurrentUser));
        }
        catch
        {
            return saved;
        }
    }

    public void TriggerLogin()
    {
        string username = bitcoiUi.username.text;
        string password = bitcoiUi.password.text;
        
        // The credentials are saved in the same call, without waiting for the login reply.
        StartCoroutine(LoginUser(username, password, device_id));
        RememberPassword(username,password);
    }

    public void RememberPassword(string uname,string pword)
    {
        if (rememberCheck.isOn)
        {
            PlayerPrefs.SetString(username_Key, uname);
            // Stored as Base64 of the ProtectedData output, which is the form SavedPassword
            // reverses.
            PlayerPrefs.SetString(password_Key, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(pword), null, DataProtectionScope.CurrentUser)));
        }
        else
        {
            // The username is kept even when the box is unchecked; only the password is removed.
            PlayerPrefs.SetString(username_Key, uname);
            PlayerPrefs.DeleteKey(password_Key);
        }
        PlayerPrefs.Save();
    }

    public IEnumerator LoginUser(string uname, string pword,string id)
    {
        // Looks up the login UI in the scene again instead of using bitcoiUi, and clears any old
        // warning before sending.
        var node = FindObjectOfType<BC_Login_UI>();
        node.warningtext.text = "";
        WWWForm form = new WWWForm();
        form.AddField("username", uname);
        form.AddField("password", pword);
        form.AddField("store_id", id);
        form.AddField("dev", dev);

        StartCoroutine(SendRequest(urldata.login_url, form));
        // The request runs as its own coroutine, so this one ends after one frame and does not
        // wait for the reply.
        yield return null;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
