/*
 * NUnit tests that write five cards into a PokerHand's Cards slots, call CheckHand and assert the
 * returned HandType. Some tests reuse one hand for several cases, which works because CheckHand
 * hands Cards back in the order they were written. Every card is a Club, so each hand is also a
 * flush and the expected type has to come earlier in CheckHand's order.
 */
using NUnit.Framework;
using UnityEngine;

public enum SuitType { Hearts, Diamonds, Clubs, Spades, }
/// <summary>
/// This order drives scoring. Wild = 0 sorts wilds to the front, LowAce sits just below Two for
/// Ace-low straights, and straight gaps are differences of these values: Ace (14) minus Five (5)
/// leaves 8 missing ranks.
/// </summary>
public enum RankType { Wild, LowAce, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King, Ace, }

public class PokerHandTests
{
    // A Test behaves as an ordinary method
    [Test]
    public void Ace_Through_5_Straight()
    {
        PokerHand hand = new PokerHand();
        // One wild with Ace, Three, Four, Five. Ace high leaves 8 gaps, but Ace low leaves only
        // Two, which the wild fills.
        hand.Cards[0] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Three, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.StraightFlush, result);

        // Two wilds with Three, Four, Five sort into a gapless run. The top would be Five + 2 =
        // Seven, so WildRoyalFlush is passed over.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Three, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.StraightFlush, result);

        // Ace low still leaves Two and Four missing, one more gap than the single wild covers, so
        // the hand falls back to Flush.
        hand.Cards[0] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Three, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Six, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreNotEqual(PokerHand.HandType.StraightFlush, result);

        // Ace low with Four leaves Two and Three missing, and three wilds cover them. RoyalFlush
        // fails because wilds are present.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.StraightFlush, result);
    }

    [Test]
    public void Royal_Wild_Flush()
    {
        PokerHand hand = new PokerHand();
        // The wild fills the Jack gap and the sorted top card is Ace. RoyalFlush is refused for
        // holding a wild, so WildRoyalFlush matches.
        hand.Cards[0] = new Card { Rank = RankType.King, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Ten, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.WildRoyalFlush, result);

        // One of three wilds fills the Jack gap, and the two spare lift Queen to Ace.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Ten, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.WildRoyalFlush, result);

        // Nine, Ten, Jack have no gaps, so both wilds extend the top only to King.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Ten, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Jack, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Nine, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreNotEqual(PokerHand.HandType.WildRoyalFlush, result);
    }

    [Test]
    public void Royal_Flush()
    {
        PokerHand hand = new PokerHand();
        // No wilds, no gaps from Ten to Ace, and the sorted top card is Ace.
        hand.Cards[0] = new Card { Rank = RankType.King, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Jack, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Ten, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.RoyalFlush, result);        
    }

    [Test]
    public void Four_Deuces()
    {
        PokerHand hand = new PokerHand();
        // Four wilds with a Queen also make a straight flush and five of a kind, but FourDeuces is
        // checked before both.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.FourDeuces, result);        
    }

    [Test]
    public void Five_Of_A_Kind()
    {
        PokerHand hand = new PokerHand();
        // Three Queens plus two wilds give 3 + 2 = 5. The repeated Queens rule out a straight
        // first.
        hand.Cards[0] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.FiveOfAKind, result);
    }

    [Test]
    public void Four_Of_A_Kind()
    {
        PokerHand hand = new PokerHand();
        // The wilds join the Queen pair for 2 + 2 = 4, while the Jack reaches only 1 + 2 = 3.
        hand.Cards[0] = new Card { Rank = RankType.Jack, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.FourOfAKind, result);        
    }

    [Test]
    public void Full_House()
    {
        PokerHand hand = new PokerHand();
        hand.Cards[0] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };

        var result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.FullHouse, result);

        // One wild with two natural pairs matches IsFullHouse's one-wild rule. The repeated ranks
        // block a straight, and FullHouse is checked before Flush.
        hand.Cards[0] = new Card { Rank = RankType.Wild, Suit = SuitType.Clubs };
        hand.Cards[1] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };
        hand.Cards[2] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };
        hand.Cards[3] = new Card { Rank = RankType.Four, Suit = SuitType.Clubs };
        hand.Cards[4] = new Card { Rank = RankType.Five, Suit = SuitType.Clubs };

        result = hand.CheckHand();
        Assert.AreEqual(PokerHand.HandType.FullHouse, result);
    }
}
