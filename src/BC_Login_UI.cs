/*
 * Holds the login form's two input fields and its warning label, and writes either a warning or
 * prefilled credentials into them.
 */
using TMPro;
using UnityEngine;

public class BC_Login_UI : MonoBehaviour
{
    public TMP_InputField username;
    public TMP_InputField password;
    public TextMeshProUGUI warningtext;

    public void PullWarning(string message)
    {
        warningtext.text = message.ToString();
    }

    public void DisplayUser(string uname, string pword)
    {
        username.text = uname;
        password.text = pword;
    }

    public void DisplayUser(string uname)
    {
        username.text = uname;
    }
}
