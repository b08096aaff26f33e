/*
 * Holds the lobby's scene references: the header labels, the game settings asset, and the panels,
 * tab sprites and tab buttons as parallel lists that Lobby_Manager reads by the same index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class LobbyUI : MonoBehaviour
{
    [Header("Header Panel References")]
    public TextMeshProUGUI username;
    public TextMeshProUGUI balance;

    [Header("Game Scriptable Object")]
    public GameSettings game_info;

    [Header("Panel references")]
    public List<GameObject> panels = new List<GameObject>();

    [Header("Panel Button Sprites")]
    public List<Sprite> button_off = new List<Sprite>();
    public List<Sprite> button_on = new List<Sprite>();
    
    [Header("Button References")]
    public List<GameObject> panel_buttons = new List<GameObject>();
    
}
