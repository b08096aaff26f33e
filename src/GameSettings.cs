/*
 * One asset per game, holding its id, type, endpoint set, current session values and sound clips,
 * created from the asset menu.
 */
using UnityEngine;
using TMPro;
[CreateAssetMenu(menuName = "Bitcoin/New Game", fileName = "New Game")]
public class GameSettings : ScriptableObject
{
    public int game_id;
    public Game game_Name;
    public GameType game_type;
    public Url_Data all_url;
    [Header("Current Game Data")]
    public int no_of_slots;
    public float balance;
    public int game_play;
    public string next_draw;
    public string api_token;
    public int auto_claim;
    public bool print_stat;
    public int dev;
    [Header("Audio Files")]
    public AudioClip chip_click;
    public AudioClip slot_click;
    public AudioClip bet_click;
    public AudioClip clear_click;
    public AudioClip doouble_click;
    public AudioClip repeate_click;
    public AudioClip lastchance;
    public AudioClip nomorebets;
    public AudioClip placeyourbet;
    public AudioClip win_sound;
    public AudioClip spin_sound;
    public AudioClip countdown;
    /// <summary>
    /// OnValidate runs in the Editor whenever the asset changes and overwrites game_id with the
    /// integer value of game_Name, so game_id cannot be set by hand.
    /// </summary>
    private void OnValidate()
    {
        game_id = (int)game_Name;
    }
}
public enum Game
{
    TrippleChance = 1,
    JeetoJoker = 14,
    FunTarget = 23
}
public enum GameType
{
    LIVE,
    SinglePlayer,
    Jeeto_Joker
}
