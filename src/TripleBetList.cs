/*
 * Groups the twelve bet lists sent by the matching PlaceBet overload. The lists start null and
 * must be assigned before that call, which joins each one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TripleBetList
{
    public List<int> singleBet{ get; set; }
    public List<int> doubleBet{ get; set; }
    public List<int> bet0{ get; set; }
    public List<int> bet1{ get; set; }
    public List<int> bet2{ get; set; }
    public List<int> bet3{ get; set; }
    public List<int> bet4{ get; set; }
    public List<int> bet5{ get; set; }
    public List<int> bet6{ get; set; }
    public List<int> bet7{ get; set; }
    public List<int> bet8{ get; set; }
    public List<int> bet9{ get; set; }
}
