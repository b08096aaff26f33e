/*
 * One draw-result row. DisplayData fills the draw time and result labels from a ResultItem and
 * wires a click that only logs the draw time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameResult : MonoBehaviour
{
    public TextMeshProUGUI draw_time;
    public TextMeshProUGUI result;
    public void DisplayData(ResultItem item)
    {
        result.text = item.result;
        draw_time.text = item.draw_time;
        GetComponent<Button>().onClick.AddListener(OnItemClick);
    }
    public void OnItemClick()
    {
        Debug.Log("item is " + draw_time.text);
    }
}
public class ResultItem
{
    public string draw_time;
    public string result;
}
