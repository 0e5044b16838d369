/*
 * Holds the one persistent game object that owns the 52-card deck, the current hand, the payout
 * table, the sounds and the save. Start loads the save and builds the deck. GameplayScene later
 * gives each card its GameObject, which RenderCards needs. Dealing or drawing calls
 * PokerHand.NewHand or DrawHand. RenderCards then lays out the five slots, shows held cards at
 * once and reveals the rest one by one through a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameControl : MonoBehaviour {

	public List<Sprite> CardImages;
	public List<Card> Cards = new List<Card>();
	public PokerHand PokerHand = new PokerHand();
	public Payout Payout;
	public GameObject CardPrefab;
	public Sprite FaceUpCardSprite;
	public Transform CardParent;
	public AudioClip DealSound;
	public AudioClip CoinSound;
	public AudioClip HoldCardSound;
	public AudioClip GoodHandSound;
	[HideInInspector]
	public GameSave GameSave;

	Coroutine DealCardsAnimationCoroutine;

	// Singleton instance
	public static GameControl Instance { get; private set; }
	
	/// <summary>
	/// A second copy, such as one in a reloaded scene, destroys itself so Instance keeps the first
	/// one and its deck.
	/// </summary>
	void Awake()
	{
		// If there is already an instance, delete myself.
		
		if (Instance != null) 
		{
			Destroy(this.gameObject);
		} 
		else 
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {

		GameSave = GameSave.Load();
	
		// Initalize deck
		for (int suitId = 0; suitId < 4; suitId++)
		{
			for (int rankId = 0; rankId < 13; rankId++)
			{
				Card newCard = new Card();
				// Ranks start at Two, so rankId 0 is a Two and rankId 12 an Ace.
				newCard.Rank = RankType.Two + rankId;
				newCard.Suit = (SuitType) suitId;
				// CardImages must hold at least 52 sprites in suit-major order, so suitId 2 with
				// rankId 12 reads index 38.
				newCard.Sprite = CardImages[suitId * 13 + rankId];
				Cards.Add(newCard);
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	IEnumerator DealCardsAnimation()
	{
		for (int i=0; i < 5; i++) 
		{
			if (! PokerHand.Cards[i].Held)
			{
				GetComponent<AudioSource>().PlayOneShot(DealSound, 1f);

				PokerHand.Cards[i].GameObject.SetActive(true);
				PokerHand.Cards[i].GameObject.GetComponent<CardScript>().ShowOrHideHeld();
				// Staggers the non-held cards by 0.05 seconds, each with its own deal sound.
				yield return new WaitForSeconds(0.05f);
			}
		}
	}

	public void DealPokerHand()
	{
		foreach (Transform cardTransform in CardParent.transform)
		{
			cardTransform.gameObject.SetActive(false);
		}

		PokerHand.NewHand();
		RenderCards();

		GetComponent<AudioSource>().PlayOneShot(DealSound, 1f);
	}

	public void DrawHand()
	{
		PokerHand.DrawHand();
		RenderCards();
	}

	public void RenderCards()
	{
		// Hide cards if already playing
		if (DealCardsAnimationCoroutine != null)
		{
			// Stopping a running reveal first keeps two coroutines from revealing cards at once.
			StopCoroutine(DealCardsAnimationCoroutine);
		}
		
		foreach (Transform cardTransform in CardParent.transform)
		{
			cardTransform.gameObject.SetActive(false);
		}

		// Position cards and show if held
		for (int i = 0; i < PokerHand.Cards.Length; i++)
		{
			// Slots step 138 units from -276, so slot 0 sits at -276 and slot 4 at 276.
			PokerHand.Cards[i].GameObject.transform.localPosition = new Vector3(-276f + i * 138, 0f);
			if (PokerHand.Cards[i].Held)
			{
				PokerHand.Cards[i].GameObject.SetActive(true);
				PokerHand.Cards[i].GameObject.GetComponent<CardScript>().ShowOrHideHeld();
			}
		}

		// Start coroutine to activate not held cards
		DealCardsAnimationCoroutine = StartCoroutine(DealCardsAnimation());
	}
}
