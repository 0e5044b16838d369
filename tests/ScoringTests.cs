using System.Linq;
using NUnit.Framework;

// The scoring rules the draw rests on, where src/PokerHandTests.cs leaves them open.
public class ScoringTests
{
	// A hand from cards such as "Qh": rank W (wild), A, 2..9, T, J, Q, K; suit h, d, c or s.
	static PokerHand Hand(string cards)
	{
		PokerHand hand = new PokerHand();
		string[] codes = cards.Split(' ');
		for (int i = 0; i < 5; i++)
		{
			int rank = "WA23456789TJQK".IndexOf(codes[i][0]);
			hand.Cards[i] = new Card { Rank = rank == 1 ? RankType.Ace : (RankType)rank, Suit = (SuitType)"hdcs".IndexOf(codes[i][1]) };
		}
		return hand;
	}

	[TestCase("Qh Qd 3c Qc Qs", PokerHand.HandType.FourOfAKind)]
	[TestCase("3h Jh 9h Kh 7h", PokerHand.HandType.Flush)]
	[TestCase("8h 6d 9c 5s 7h", PokerHand.HandType.Straight)]
	[TestCase("9h Kd 9c 4s 9d", PokerHand.HandType.ThreeOfAKind)]
	[TestCase("3h Kd 9c 5s Jd", PokerHand.HandType.HighCard)]
	public void CheckHand_RemainingRanks(string cards, PokerHand.HandType expected)
	{
		Assert.AreEqual(expected, Hand(cards).CheckHand());
	}

	[Test]
	public void CheckHand_NaturalAceToFiveStraight_KeepsTheAceHighAfterwards()
	{
		PokerHand hand = Hand("4h Ad 2c 5s 3d");
		Card[] dealt = hand.Cards.ToArray();

		Assert.AreEqual(PokerHand.HandType.Straight, hand.CheckHand());
		CollectionAssert.AreEqual(dealt, hand.Cards);
		Assert.AreEqual(RankType.Ace, dealt[1].Rank);
	}

	[Test]
	public void CompareTo_SortedHands_FromTheTopCardDown_SuitsNeverBreakTies()
	{
		Assert.AreEqual(1, Hand("3h 5d 7c 9s Kh").CompareTo(Hand("3d 5c 7s 9h Qh")));
		Assert.AreEqual(-1, Hand("3h 5d 6c 9s Kh").CompareTo(Hand("3d 5c 7s 9h Kd")));
		Assert.AreEqual(0, Hand("3h 5d 7c 9s Kh").CompareTo(Hand("3d 5c 7s 9h Kd")));
	}
}
