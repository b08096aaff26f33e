/*
 * An asset holding one endpoint address per server call, from login to bet details.
 * GameSettings.all_url points at it, so several games can share one set.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "newFile", menuName = "Bitcoin/Url")]
public class Url_Data : ScriptableObject
{
    public string login_url;
    public string startGame_url;
    public string placeBet_url;
    public string drawBet_url;
    public string updateTimer_url;
    public string gameSummary_url;
    public string gameresult_url;
    public string gamereport_url;
    public string allClaim_url;
    public string reprint_url;
    public string claimBet_url;
    public string updateUserbalance_url;
    public string deletebet_url;
    public string betdetails_url;
}
