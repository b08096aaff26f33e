/*
 * One ticket-history row. DisplayData copies a GHItem into its labels and wires the row's button,
 * and a click records the row's ticket as the info panel's selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameHistoryItems : MonoBehaviour
{
    public TextMeshProUGUI ticket_id;
    public TextMeshProUGUI game_id;
    public TextMeshProUGUI start_point;
    public TextMeshProUGUI play;
    public TextMeshProUGUI win;
    public TextMeshProUGUI end_point;
    public TextMeshProUGUI claim;
    public TextMeshProUGUI result;
    public TextMeshProUGUI draw_time;
    public TextMeshProUGUI ticket_time;
    public void DisplayData(GHItem item)
    {
        ticket_id.text = item.game_id;
        game_id.text = item.game_play.ToString();
        start_point.text = item.start_point.ToString();
        play.text = item.play;
        win.text = item.win;
        end_point.text = item.end_point.ToString();
        claim.text = item.claim;
        result.text = item.result;
        draw_time.text = item.draw_time;
        ticket_time.text = item.ticket_time;
        GetComponent<Button>().onClick.AddListener(OnItemClick);
    }
    public void OnItemClick()
    {
        // The ticket_id label holds the row's game_id string. Stored as selectedTicket, it becomes
        // the unique_id sent by the claim, cancel, details and reprint requests. FindObjectOfType takes the
        // first active GameInfoManager it finds.
        FindObjectOfType<GameInfoManager>().selectedTicket = ticket_id.text;
        Debug.Log("item is "+ ticket_id.text);
    }
}
public class GHItem
{
    public int game_play;
    public string game_id;
    public string play;
    public string win;
    public string claim;
    public int start_point;
    public int end_point;
    public string result;
    public string draw_time;
    public string ticket_time;
}
