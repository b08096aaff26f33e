/*
 * A UImanager subclass that adds no members, so it behaves exactly as UImanager does.
 */
using UnityEngine;

public class UI_JeetoJoker : UImanager
{
   
}
