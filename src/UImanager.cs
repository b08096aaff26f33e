/*
 * Extends the info panel manager with references to the shared timer, notification, balance and
 * username labels and a blocking panel.
 */
using Lean.Gui;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UImanager : GameInfoManager
{
    [Header("Common Parent Variables")]
    public TextMeshProUGUI timer_txt;
    public TextMeshProUGUI notification_txt;
    public TextMeshProUGUI balance_txt;
    public TextMeshProUGUI username_txt;
    public GameObject block_panel;

}
