/*
 * Payout per credit bet for each scoring hand; GameplayScene multiplies each by the current bet
 * from 1 to 5.
 */
using UnityEngine;
using NUnit.Framework;

[System.Serializable]
public class Payout
{
	public int RoyalFlush;
	public int FourDeuces;
	public int WildRoyalFlush;
	public int FiveOfAKind;
	public int StraightFlush;
	public int FourOfAKind;
	public int FullHouse;
	public int Flush;
	public int Straight;
	public int ThreeOfAKind;
}
