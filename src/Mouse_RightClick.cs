/*
 * Forwards right-clicks on a bet slot to the running game, passing this slot's number; other mouse
 * buttons do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Mouse_RightClick : MonoBehaviour, IPointerClickHandler
{
    public int slot_num;
    public int game_id;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Ids 1 and 14 both call JeetoJoker.OnRightClick and 23 calls FunTarget's; any other id
        // ignores the click. The game object is looked up on every click, before the button is
        // checked.
        switch (game_id)
        {
            case 1:
                {
                    JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                    if (eventData.button == PointerEventData.InputButton.Right)
                    {
                        _joker.OnRightClick(slot_num);
                    }
                    break;
                }
            case 14:
                {
                    JeetoJoker _joker = FindObjectOfType<JeetoJoker>();
                    if (eventData.button == PointerEventData.InputButton.Right)
                    {
                        _joker.OnRightClick(slot_num);
                    }
                    break;
                }
            case 23:
                {
                    FunTarget _fun = FindObjectOfType<FunTarget>();
                    if (eventData.button == PointerEventData.InputButton.Right)
                    {
                        _fun.OnRightClick(slot_num);
                    }
                    break;
                }
        }
    }
}
