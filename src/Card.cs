using UnityEngine;

/// <summary>
/// One instance per deck card; its GameObject's CardScript refers back to this same object.
/// </summary>
public class Card 
{
	// Rank 2 .. Ace
	public RankType Rank { get; set; }
	// Suit type, Diamonds, Spades, Hearts or Clubs
	public SuitType Suit { get; set; }
	// Image of card
	public Sprite Sprite { get; set; }
	// Game Object
	public GameObject GameObject { get; set; }
	// Indicates if card is being held
	public bool Held { get; set; }
}
