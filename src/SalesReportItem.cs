/*
 * One sales-report row. DisplayData writes a ReportItem's name and point totals into the labels as
 * text and wires a click that only logs the name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SalesReportItem : MonoBehaviour
{
    public TextMeshProUGUI namee;
    public TextMeshProUGUI play;
    public TextMeshProUGUI win;
    public TextMeshProUGUI claim;
    public TextMeshProUGUI unclaim;
    public TextMeshProUGUI end;
    public TextMeshProUGUI comm;
    public TextMeshProUGUI ntp;
    public void DisplayData(ReportItem item)
    {
        // Calling ToString on a null namee throws, so a report without a name breaks the row.
        namee.text = item.namee.ToString();
        play.text = item.play.ToString();
        win.text = item.win.ToString();
        claim.text = item.claim.ToString();
        unclaim.text = item.unclaim.ToString();
        end.text = item.end.ToString();
        comm.text = item.comm.ToString();
        ntp.text = item.ntp.ToString();
        GetComponent<Button>().onClick.AddListener(OnItemClick);
    }
    public void OnItemClick()
    {
        Debug.Log("item is " + namee.text);
    }
}
public class ReportItem
{
    public string namee;
    public int play;
    public int win;
    public int claim;
    public int unclaim;
    public int end;
    public int comm;
    public int ntp;
}
