/*
 * Extends the shared betting manager with a serializable login struct holding one integer user
 * credit.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using System;

public class CasinoGame: GamePlayManager
{
    [Serializable]
    public struct login
    {
        public int usercredit;
    }
}
