/*
 * Runs the play screen: it builds a GameObject for every deck card plus five face-down backs,
 * fills the payout table, and turns button presses into bets, deals and draws. A round takes two
 * presses of the deal button, and drawPhase records which half comes next. Each press flips
 * drawPhase before CheckHand scores the hand and ToggleDrawPhase updates buttons and credits. The
 * bet is taken when the deal starts and the win is added after the draw, and each change is saved
 * at once. An empty account is refilled only by a finished rewarded video, or directly when no
 * video is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameplayScene : MonoBehaviour
{
	public Transform HelpBetNames;
	public List<GameObject> HelpBetParents;
	public GameObject HelpBetHighlight;
	public Text BetAmountText;
	public Button DealButton;
	public Button BetButton;
	public Text SoundButtonText;
	public Text CreditText;
	public Text HandText;
	public GameObject HelpText;
	public AudioSource WinAudioSource;
	public GameObject GameOverDisplay;
	public Text GameOverText;

	/// <summary>
	/// Ranges from 1 to 5 while credits remain; it becomes 0 when credits run out, which hides the
	/// bet highlight.
	/// </summary>
	[HideInInspector]
	public int CurrentBet;

	List<GameObject> FaceDownCards = new List<GameObject>(5);

	/// <summary>
	/// False before a deal and true between the deal and the draw.
	/// </summary>
	bool drawPhase;
	Coroutine WinSoundsCoroutine;

	// Use this for initialization
	void Start () 
	{
		// Setup Card Objects
		foreach (Card card in GameControl.Instance.Cards)
		{
			// Each deck card gets one object, parented under CardParent and hidden until
			// RenderCards shows it.
			card.GameObject = Instantiate(GameControl.Instance.CardPrefab);
			card.GameObject.GetComponent<Image>().sprite = card.Sprite;
			card.GameObject.transform.SetParent(GameControl.Instance.CardParent);
			card.GameObject.name = card.Rank.ToString() + " of " + card.Suit.ToString();
			card.GameObject.GetComponent<CardScript>().Card = card;
			card.GameObject.transform.localScale = Vector3.one;
			card.GameObject.SetActive(false);
		}

		for (int i = 0; i < 5; i++)
		{
			// Five backs fill the slots at the start; they share CardParent, so the first deal
			// hides them with the rest.
			GameObject cardObj = Instantiate(GameControl.Instance.CardPrefab);
			cardObj.GetComponent<Image>().sprite = GameControl.Instance.FaceUpCardSprite;
			cardObj.transform.SetParent(GameControl.Instance.CardParent);
			cardObj.name = "Face Down Card";
			cardObj.transform.localScale = Vector3.one;
			cardObj.transform.localPosition = new Vector3(-276f + i * 138, 0f);
			// Removing CardScript keeps clicks on a back from reaching hold logic that needs a
			// Card.
			Destroy(cardObj.GetComponent<CardScript>());
			FaceDownCards.Add(cardObj);
		}

		// Setup Text
		for (int i = 0; i < HelpBetParents.Count; i++)
		{
			// Column i shows payouts for a bet of i+1, so with a RoyalFlush value of 250, column 4
			// reads 1250. Children "1" to "10" hold the hands in the order CheckHand highlights
			// them.
			Transform betAmountLayout = HelpBetParents[i].transform.Find("layout");
			Transform payoutText = betAmountLayout.Find("1");
			int payout = GameControl.Instance.Payout.RoyalFlush * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("2");
			payout = GameControl.Instance.Payout.FourDeuces * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("3");
			payout = GameControl.Instance.Payout.WildRoyalFlush * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("4");
			payout = GameControl.Instance.Payout.FiveOfAKind * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("5");
			payout = GameControl.Instance.Payout.StraightFlush * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("6");
			payout = GameControl.Instance.Payout.FourOfAKind * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("7");
			payout = GameControl.Instance.Payout.FullHouse * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("8");
			payout = GameControl.Instance.Payout.Flush * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("9");
			payout = GameControl.Instance.Payout.Straight * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();

			payoutText = betAmountLayout.Find("10");
			payout = GameControl.Instance.Payout.ThreeOfAKind * (i+1);
			payoutText.GetComponent<Text>().text = payout.ToString();
		}

		CreditText.text = "CREDITS " + GameControl.Instance.GameSave.Credits.ToString();
		if (GameControl.Instance.GameSave.Credits <= 0)
		{
			BetButton.transform.Find("Text").GetComponent<Text>().text = "ADD CREDITS";
		}

		// With credits, the bet starts at 1 and the highlight appears; without credits, both
		// buttons offer credits instead.
		if (GameControl.Instance.GameSave.Credits > 0)
		{
			CurrentBet = 1;
			MoveHelpHighlight();
		}
		else
		{
			DealButton.transform.Find("Text").GetComponent<Text>().text = "ADD CREDITS";
		}
	}

	/// <summary>
	/// Plays the win clip once per credit won, 0.1 seconds apart, so a 15-credit win takes 1.5
	/// seconds.
	/// </summary>
	public IEnumerator PlayWinSounds(int amount)
	{
		for (int i=0; i < amount; i++ )
		{
			WinAudioSource.Play();
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Only a finished video restores 15 credits, saves them and resets the buttons and the bet to
	/// 1; skipped or failed views change nothing.
	/// </summary>
	private void HandleAdShowResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
				GameControl.Instance.GameSave.Credits = 15;
				GameControl.Instance.GameSave.Save();
				CreditText.text = "CREDITS " + GameControl.Instance.GameSave.Credits.ToString();
				BetButton.transform.Find("Text").GetComponent<Text>().text = "BET ONE";
				DealButton.transform.Find("Text").GetComponent<Text>().text = "DEAL";
				CurrentBet = 1;
				MoveHelpHighlight();
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
		}
	}

	public void BetOneClicked()
	{

		if (GameControl.Instance.GameSave.Credits <= 0)
		{
			// With no credits, this button asks for a rewarded video and refills directly if none
			// is ready.
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleAdShowResult;
			if (Advertisement.IsReady ("rewardedVideo")) {
				Advertisement.Show("rewardedVideo", options);
			}
			else
			{
				GameControl.Instance.GameSave.Credits = 15;
				GameControl.Instance.GameSave.Save();
				CreditText.text = "CREDITS " + GameControl.Instance.GameSave.Credits.ToString();
				BetButton.transform.Find("Text").GetComponent<Text>().text = "BET ONE";
				DealButton.transform.Find("Text").GetComponent<Text>().text = "DEAL";
				CurrentBet = 1;
				MoveHelpHighlight();
			}
		}
		else
		{
			// Otherwise the bet steps up and wraps to 1 once it would pass 5 or the credits, so
			// with 3 credits it goes 1, 2, 3, then back to 1.
			if (CurrentBet >= 5 || CurrentBet + 1 > GameControl.Instance.GameSave.Credits)
			{
				CurrentBet = 0;
			}
			CurrentBet++;
			MoveHelpHighlight();
		}
	}

	void MoveHelpHighlight()
	{
		// A bet of 0 hides the highlight and leaves DealButton as it was.
		if (CurrentBet > 0)
		{
			HelpBetHighlight.SetActive(true);
			// Moves the highlight into the column for the current bet with small insets.
			HelpBetHighlight.transform.SetParent(HelpBetParents[CurrentBet-1].transform);
			HelpBetHighlight.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 2f);
			HelpBetHighlight.GetComponent<RectTransform>().offsetMax = new Vector2(-2f, -2f);
			// As the first sibling it is drawn before, and so behind, the payout texts.
			HelpBetHighlight.transform.SetAsFirstSibling();
			DealButton.interactable = true;
		}
		else
		{
			HelpBetHighlight.SetActive(false);
		}

		BetAmountText.text = "BET " + CurrentBet.ToString();
	}

	public void DealNewHand()
	{
		HelpText.SetActive(false);
		// The second press of a round draws replacement cards, while the first deals a new hand.
		if (drawPhase)
		{
			GameControl.Instance.DrawHand();
		}
		else
		{
			// Check if no credits
			if (GameControl.Instance.GameSave.Credits <= 0)
			{
				// An empty account turns the deal press into a credit request and leaves the round
				// unchanged.
				BetOneClicked();
				return;
			}

			// Deal Hand
			GameControl.Instance.DealPokerHand();
		}
		GameOverDisplay.SetActive(false);
		// Flipping before CheckHand matters: CheckHand pays only when drawPhase has just become
		// false, and ToggleDrawPhase charges the bet only when it has just become true.
		drawPhase = !drawPhase;
		// Update to winning hand if drawPhase is false
		CheckHand();
		ToggleDrawPhase();
	}

	void ShowGameOverDisplay()
	{
		GameOverDisplay.SetActive(true);
	}

	// Lightup Bet and Hand if need be
	void CheckHand()
	{
		// Every hand name and payout cell is reset to yellow first, so only the current result
		// stays white.
		foreach (Transform name in HelpBetNames)
		{
			name.GetComponent<Text>().color = new Color(1f, 1f, 0f);
		}

		// The loop reads five columns, so HelpBetParents needs at least five entries.
		for (int i = 0; i < 5; i++)
		{
			foreach (Transform payoutText in HelpBetParents[i].transform.Find("layout"))
			{
				payoutText.GetComponent<Text>().color = new Color(1f, 1f, 0f);
			}
		}

		// Each winning hand lights its row name and its cell in the current bet's column, which
		// needs a CurrentBet of at least 1. The payout is the table value times the bet, so a
		// Flush paying 5 at bet 3 gives 15.
		PokerHand.HandType hand = GameControl.Instance.PokerHand.CheckHand();

		int payout = 0;
		string endText = string.Empty;
		// Color Style
		if (hand == PokerHand.HandType.RoyalFlush)
		{
			HelpBetNames.Find("1").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("1").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.RoyalFlush * CurrentBet;
			endText = "ROYAL FLUSH!!";
		}
		else if (hand == PokerHand.HandType.FourDeuces)
		{
			HelpBetNames.Find("2").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("2").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.FourDeuces * CurrentBet;
			endText = "FOUR DEUCES!!";
		}
		else if (hand == PokerHand.HandType.WildRoyalFlush)
		{
			HelpBetNames.Find("3").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("3").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.WildRoyalFlush * CurrentBet;
			endText = "WILD ROYAL FLUSH";
		}
		else if (hand == PokerHand.HandType.FiveOfAKind)
		{
			HelpBetNames.Find("4").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("4").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.FiveOfAKind * CurrentBet;
			endText = "FIVE OF A KIND";
		}
		else if (hand == PokerHand.HandType.StraightFlush)
		{
			HelpBetNames.Find("5").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("5").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.StraightFlush * CurrentBet;
			endText = "STRAIGHT FLUSH";
		}
		else if (hand == PokerHand.HandType.FourOfAKind)
		{
			HelpBetNames.Find("6").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("6").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.FourOfAKind * CurrentBet;
			endText = "FOUR OF A KIND";
		}
		else if (hand == PokerHand.HandType.FullHouse)
		{
			HelpBetNames.Find("7").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("7").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.FullHouse * CurrentBet;
			endText = "FULL HOUSE";
		}
		else if (hand == PokerHand.HandType.Flush)
		{
			HelpBetNames.Find("8").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("8").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.Flush * CurrentBet;
			endText = "FLUSH";
		}
		else if (hand == PokerHand.HandType.Straight)
		{
			HelpBetNames.Find("9").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("9").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.Straight * CurrentBet;
			endText = "STRAIGHT";
		}
		else if (hand == PokerHand.HandType.ThreeOfAKind)
		{
			HelpBetNames.Find("10").GetComponent<Text>().color = Color.white;
			HelpBetParents[CurrentBet-1].transform.Find("layout").Find("10").GetComponent<Text>().color = Color.white;
			payout = GameControl.Instance.Payout.ThreeOfAKind * CurrentBet;
			endText = "THREE OF A KIND";
		}

		// After the draw the win is credited and saved; after the deal, a winning hand only plays
		// a short cue at low volume.
		if (!drawPhase)
		{
			// Add credit if win
			GameControl.Instance.GameSave.Credits += payout;
			GameControl.Instance.GameSave.Save();
			CreditText.text = "CREDITS " + GameControl.Instance.GameSave.Credits.ToString();

			if (payout > 0)
			{
				GameOverText.text = "WIN " + payout.ToString();
				// The coroutine is kept so that the next deal can cut off any remaining win
				// sounds.
				WinSoundsCoroutine = StartCoroutine(PlayWinSounds(payout));
			}
			else
			{
				GameOverText.text = "GAME OVER";
			}

			HandText.text = endText;
		}
		else if (payout > 0)
		{
			GameControl.Instance.GetComponent<AudioSource>().PlayOneShot(GameControl.Instance.GoodHandSound, 0.3f);
		}
	}

	void ToggleDrawPhase()
	{
		// Entering the draw half stops win sounds, lets cards be clicked to hold, locks the bet
		// and charges it.
		if (drawPhase)
		{
			if (WinSoundsCoroutine != null)
			{
				StopCoroutine(WinSoundsCoroutine);
			}

			foreach (Card card in GameControl.Instance.PokerHand.Cards)
			{
				card.GameObject.GetComponent<CardScript>().enabled = true;
			}
			HandText.text = string.Empty;
			BetButton.interactable = false;
			DealButton.transform.Find("Text").GetComponent<Text>().text = "DRAW";
			// The bet leaves the credits at the deal, so a hand that pays nothing is already paid
			// for.
			GameControl.Instance.GameSave.Credits -= CurrentBet;
			GameControl.Instance.GameSave.Save();
			CreditText.text = "CREDITS " + GameControl.Instance.GameSave.Credits.ToString();
		}
		else
		{
			// Back to betting: card clicks stop so holds cannot change after the draw.
			foreach (Card card in GameControl.Instance.PokerHand.Cards)
			{
				card.GameObject.GetComponent<CardScript>().enabled = false;
			}

			// HACKY Visual fix
			Invoke("ShowGameOverDisplay", 0.2f);

			BetButton.interactable = true;
			if (GameControl.Instance.GameSave.Credits <= 0)
			{
				BetButton.transform.Find("Text").GetComponent<Text>().text = "ADD CREDITS";
				DealButton.transform.Find("Text").GetComponent<Text>().text = "ADD CREDITS";
			}
			else
			{
				DealButton.transform.Find("Text").GetComponent<Text>().text = "DEAL";
			}

			// The bet shrinks to what the credits can cover, so bet 5 with 2 credits left becomes
			// 2, and 0 credits make it 0.
			if (GameControl.Instance.GameSave.Credits < CurrentBet)
			{
				CurrentBet = GameControl.Instance.GameSave.Credits;
				BetAmountText.text = "BET " + CurrentBet.ToString();
				MoveHelpHighlight();
			}
		}
	}

	public void QuitButtonClicked()
	{
		Application.Quit();
	}

	public void ToggleSound()
	{
		// Only an exact volume of 0 counts as off; any other level is switched to off.
		if (AudioListener.volume == 0f)
		{
			AudioListener.volume = 1f;
			SoundButtonText.text = "SOUND ON";
		}
		else
		{
			AudioListener.volume = 0f;
			SoundButtonText.text = "SOUND OFF";
		}
	}
}
