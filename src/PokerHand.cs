/*
 * Deals and scores a five-card deuces-wild poker hand drawn from GameControl.Instance.Cards.
 * NewHand picks five distinct deck indices and turns each Two into Wild. DrawHand keeps held cards
 * and refills the rest without repeating any index from the hand. CheckHand sorts Cards by rank,
 * then asks IsValid about each hand type from best to worst, and the first match wins. The
 * straight, flush and group helpers read the shared Cards array in that sorted order, where wilds
 * sit at the front, and CheckHand puts the caller's card order back before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PokerHand : IComparable<PokerHand>
{
    /// <summary>
    /// CheckHand tries RoyalFlush through ThreeOfAKind in this order and falls back to HighCard.
    /// TwoPairs, OnePair and JacksOrBetter are reachable only by calling IsValid directly.
    /// </summary>
    public enum HandType { RoyalFlush, FourDeuces, WildRoyalFlush, FiveOfAKind, StraightFlush, FourOfAKind, FullHouse, Flush, Straight, ThreeOfAKind, TwoPairs, OnePair, HighCard, JacksOrBetter }

    public PokerHand()
    {
        Cards = new Card[5];
    }

    public Card[] Cards { get; private set; }

    public void NewHand()
    {
        int cardCount = 0;
        // Indices already taken this deal. A repeat from Random.Range (0 to 51, upper bound
        // exclusive) is simply redrawn, so the loop runs until five distinct cards are found.
        List<int> cardsUsed = new List<int>();

        while (cardCount < 5)
        {
            int newCardIndex = UnityEngine.Random.Range(0, 52);
            if (cardsUsed.Contains(newCardIndex))
                continue;
            else
                cardsUsed.Add(newCardIndex);

            Cards[cardCount] = GameControl.Instance.Cards[newCardIndex];
            Cards[cardCount].Held = false;

            // Deuces are rewritten as Wild on the card itself, so every later check treats them as
            // wild and sorting puts them first.
            if (Cards[cardCount].Rank == RankType.Two)
                Cards[cardCount].Rank = RankType.Wild;

            cardCount++;
        }
    }

    public void DrawHand()
    {
        // The whole hand's deck indices are reserved first so a replacement can never repeat a
        // card still held or just discarded.
        List<int> cardsUsed = new List<int>();
        //Get the cards dealt this round, held or not
        foreach(Card card in Cards) {
            cardsUsed.Add(GameControl.Instance.Cards.IndexOf(card));
        }

        //Replace the missing cards
        for (int i = 0; i < 5; i++)
        {
            // Held slots are skipped. Each unheld slot loops until it finds an index outside the
            // reserved list, and that index is reserved too, so two replacements can't match.
            if (!Cards[i].Held)
            {
                while (true)
                {
                    int newCardIndex = UnityEngine.Random.Range(0, 52);
                    if (cardsUsed.Contains(newCardIndex))
                        continue;
                    else
                        cardsUsed.Add(newCardIndex);

                    Cards[i] = GameControl.Instance.Cards[newCardIndex];
                    Cards[i].Held = false;

                    if (Cards[i].Rank == RankType.Two)
                        Cards[i].Rank = RankType.Wild;
                    break;
                }
            }
        }
    }

    public HandType CheckHand()
    {
        // Snapshot of the caller's order. Sort and IsStraight replace Cards with re-sorted arrays,
        // and the snapshot is put back at the end.
        Card[] cards = new Card[5];
        for (int j = 0; j < 5; j++)
            cards[j] = Cards[j];

        Sort();
        HandType handResult = HandType.HighCard;
        // The first passing check wins, so order matters. A wild Ace-high straight flush also
        // passes StraightFlush but is named WildRoyalFlush first, and RoyalFlush rejects any hand
        // holding a wild.
        if (IsValid(HandType.RoyalFlush))
            handResult = HandType.RoyalFlush;
        else if (IsValid(HandType.FourDeuces))
            handResult = HandType.FourDeuces;
        else if (IsValid(HandType.WildRoyalFlush))
            handResult = HandType.WildRoyalFlush;
        else if (IsValid(HandType.FiveOfAKind))
            handResult = HandType.FiveOfAKind;
        else if (IsValid(HandType.StraightFlush))
            handResult = HandType.StraightFlush;
        else if (IsValid(HandType.FourOfAKind))
            handResult = HandType.FourOfAKind;
        else if (IsValid(HandType.FullHouse))
            handResult = HandType.FullHouse;
        else if (IsValid(HandType.Flush))
            handResult = HandType.Flush;
        else if (IsValid(HandType.Straight))
            handResult = HandType.Straight;
        else if (IsValid(HandType.ThreeOfAKind))
            handResult = HandType.ThreeOfAKind;

        Cards = cards;
        return handResult;
    }

    void Sort()
    {
        // OrderBy is stable and Wild has the lowest rank value, so wilds come first and the rest
        // follow from LowAce up to Ace.
        Cards = Cards.OrderBy(c => c.Rank).ToArray<Card>();
    }

    public int CompareTo(PokerHand other)
    {
        // Walks from the last slot down, and the first differing rank decides. With both hands
        // sorted ascending, this compares highest cards first. Equal ranks in all five slots give
        // 0, and suits are ignored.
        for (int i = 4; i >= 0; i--)
        {
            RankType thisRank = this.Cards[i].Rank;
            RankType otherRank = other.Cards[i].Rank;

            if (thisRank > otherRank)
                return 1;
            if (thisRank < otherRank)
                return -1;
        }

        return 0;
    }

    /// <summary>
    /// The straight-based cases expect Cards sorted ascending, as CheckHand leaves them: they skip
    /// wilds by position and take Cards[4] as the top card.
    /// </summary>
    public bool IsValid(HandType handType)
    {
        switch (handType)
        {
            case HandType.RoyalFlush:      //No wild cards, must be straight flush with Ace high
                return IsValid(HandType.StraightFlush) && Cards[4].Rank == RankType.Ace && Cards.Count(c=>c.Rank == RankType.Wild) == 0;
            case HandType.FiveOfAKind:     //Five cards of same rank
                return GetGroupByRankCount(5) >= 1;
            case HandType.FourDeuces:      //Wilds - All 4 Deuces
                return Cards.Count(c => c.Rank == RankType.Wild) >= 4;
            case HandType.WildRoyalFlush:  //Needs wild cards, must be straight flush with Ace high
                return IsValid(HandType.StraightFlush) && GetHighestCardInStraight() == RankType.Ace;
            case HandType.StraightFlush:   //Same suit + straight
                return IsValid(HandType.Flush) && IsValid(HandType.Straight);
            case HandType.FourOfAKind:
                return GetGroupByRankCount(4) >= 1; //Any 4 cards of the same rank
            case HandType.FullHouse:
                return IsFullHouse();
            case HandType.Flush:
                // Wilds pad every suit group. Four Clubs plus one wild gives 4 + 1 = 5, so exactly
                // one group matches.
                return GetGroupBySuitCount(5) == 1; //Any 5 Cards of the same suit
            case HandType.Straight:
                return IsStraight(); //A, 2, 3, 4, 5 is considered a straight
            case HandType.ThreeOfAKind:
                return GetGroupByRankCount(3) >= 1;
            case HandType.TwoPairs:
                return GetGroupByRankCount(2) == 2;
            case HandType.OnePair:
                return GetGroupByRankCount(2) == 1;
            case HandType.HighCard:
                return GetGroupByRankCount(1) == 5; //All 5 cards must be different
            case HandType.JacksOrBetter:
                return IsJacksOrBetter();
            default:
                return false;
        }
    }

    /// <summary>
    /// Wilds left over after filling gaps extend the top. Sorted Wild, Ten, Queen, King, Ace has
    /// one gap (Jack) and one wild, so none is spare and the top stays Ace. Wild, Wild, Nine, Ten,
    /// Jack has no gaps, so the top is Jack + 2 = King.
    /// </summary>
    RankType GetHighestCardInStraight()
    {
        int wildCount = Cards.Count(c => c.Rank == RankType.Wild);
        int spacesBetweenCards = CalculateSpacesInStraight(wildCount);

        int spareWilds = wildCount - spacesBetweenCards;
        // Leftover wilds extend the top of the straight but never past Ace.
        return (RankType)Math.Min((int)Cards[4].Rank + spareWilds, (int)RankType.Ace);
    }

    bool IsFullHouse()
    {
        int wildCount = Cards.Count(c => c.Rank == RankType.Wild);
        // Some rank must reach exactly three with wilds added. Each wild count then has its own
        // rule, and with three or more wilds this returns false.
        if (GetGroupByRankCount(3) == 0)
            return false;

        //2 Wilds, at least two there and one more in a group
        if (wildCount == 2 && Cards.Where(c => c.Rank != RankType.Wild).GroupBy(c => c.Rank).Count(g => g.Count() >= 2) > 0)
            return true;

        //1 Wild, two pairs among the cards that aren't wilds
        if (wildCount == 1 && GetGroupByRankExactCountWithoutWild(2) == 2)
            return true;

        //No wilds, 2 in one group and 3 in another
        if (wildCount == 0 && GetGroupByRankExactCountWithoutWild(3) == 1 && GetGroupByRankExactCountWithoutWild(2) == 1)
            return true;

        return false;
    }

    /// <summary>
    /// Tries Ace high first. If that fails, every Ace becomes LowAce, the hand is re-sorted and the
    /// gaps are recounted, then Aces are restored and re-sorted so later checks see them high.
    /// Wild, Three, Four, Five, Ace has 8 gaps Ace-high but only one (Two) with LowAce, which the
    /// wild fills.
    /// </summary>
    bool IsStraight()
    {
        int wildCount = Cards.Count(c => c.Rank == RankType.Wild);
        int spacesBetweenCards = CalculateSpacesInStraight(wildCount);

        if (spacesBetweenCards - wildCount <= 0)
            return true;

        for (int i = 0; i < Cards.Length; i++)
        {
            if (Cards[i].Rank == RankType.Ace)
                Cards[i].Rank = RankType.LowAce;
        }
        Sort();

        spacesBetweenCards = CalculateSpacesInStraight(wildCount);

        for (int i = 0; i < Cards.Length; i++)
        {
            if (Cards[i].Rank == RankType.LowAce)
                Cards[i].Rank = RankType.Ace;
        }
        Sort();

        return spacesBetweenCards - wildCount <= 0;
    }

    /// <summary>
    /// Sums missing ranks between neighbours, starting at the first non-wild card (index
    /// wildCount). Sorted Three, Five, Six gives 1. A repeated rank sets a total no wild count can
    /// cover, so no straight is found. With four or five wilds the loop never runs and the total is
    /// 0.
    /// </summary>
    int CalculateSpacesInStraight(int wildCount)
    {
        int spacesBetweenCards = 0;
        for (int i = 1 + wildCount; i < Cards.Length; i++)
        {
            if (Cards[i].Rank == Cards[i - 1].Rank)
            {
                spacesBetweenCards = 1337;
                break;
            }
            spacesBetweenCards += Math.Abs((int)Cards[i].Rank - (int)Cards[i - 1].Rank) - 1;
        }

        return spacesBetweenCards;
    }

    bool IsJacksOrBetter()
    {
        // Wilds have rank 0, so they never form or join the pair. The group must be exactly two
        // cards of Jack or higher.
        return Cards.GroupBy(c => c.Rank).Count(g => g.Count() == 2 && g.First().Rank > RankType.Ten) > 0;
    }

    /// <summary>
    /// Wilds are added to each natural rank group, and only exact totals count, so a natural four
    /// of a kind doesn't count as three. If the wild count alone equals n, the result is 1. Queen,
    /// Queen, Queen, Wild, Wild gives 3 + 2 = 5 for n = 5.
    /// </summary>
    int GetGroupByRankCount(int n)
    {
        int wildCount = Cards.Count(c => c.Rank == RankType.Wild);
        if (wildCount == n)
            return 1;

        return Cards.Where(c => c.Rank != RankType.Wild).GroupBy(c => c.Rank).Count(g => g.Count() + wildCount == n);
    }

    int GetGroupByRankExactCountWithoutWild(int n)
    {
        return Cards.Where(c => c.Rank != RankType.Wild).GroupBy(c => c.Rank).Count(g => g.Count() == n);
    }

    int GetGroupBySuitCount(int n)
    {
        int wildCount = Cards.Count(c => c.Rank == RankType.Wild);
        if (wildCount == n)
            return 1;

        return Cards.Where(c => c.Rank != RankType.Wild).GroupBy(c => c.Suit).Count(g => g.Count() + wildCount == n);
    }

    public void TestHand()
    {
        // A fixed Ten-to-Ace clubs run with no wilds, which CheckHand scores as RoyalFlush.
        Cards[0] = new Card { Rank = RankType.Ten, Suit = SuitType.Clubs };
        Cards[1] = new Card { Rank = RankType.Jack, Suit = SuitType.Clubs };
        Cards[2] = new Card { Rank = RankType.Queen, Suit = SuitType.Clubs };
        Cards[3] = new Card { Rank = RankType.King, Suit = SuitType.Clubs };
        Cards[4] = new Card { Rank = RankType.Ace, Suit = SuitType.Clubs };
    }
}
