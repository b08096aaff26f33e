/*
 * Holds one slot's bets in a list that starts out empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WholeBet
{
    public List<int> slot_bet = new List<int>();
}
