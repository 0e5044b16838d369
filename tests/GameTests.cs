/*
 * Runs the game through Host, with save.dat seeded with credits where a case needs them. Each test
 * then checks the table's texts and buttons, the pay-table colors, the save file and the clip
 * names the Engine heard. Start resets the Engine each time, so a test can start over partway
 * through with other credits. DrawWith fixes the drawn hand by holding all five cards and swapping
 * deck cards into the hand, which makes the pay-out cases repeatable despite the random deal. The
 * ad's ready flag is reset after each test.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Each test starts the game from scene 0 as the example does, with its data in a fresh folder.
public class GameTests
{
	string dataPath;

	[SetUp]
	public void SetUp()
	{
		// A random name under the temp folder, so no test reads another test's save file.
		dataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(dataPath);
	}

	[TearDown]
	public void TearDown()
	{
		// A static flag; left true, it would make later tests see an ad as ready.
		Advertisement.ReadyForTest = false;
		Directory.Delete(dataPath, true);
	}

	// Starts with that many saved credits, or none saved, and runs until the table shows.
	void Start(int? credits = null)
	{
		// With no value, no file is written, so the game's own default applies (15, as the save
		// test shows).
		if (credits != null)
			File.WriteAllText(SaveFile, credits.ToString());
		Host.Start(dataPath);
		// Runs through the logo wait until the table is built.
		Host.Run();
	}

	string SaveFile
	{
		// The game reads and writes its credits here as plain text.
		get { return Path.Combine(dataPath, "save.dat"); }
	}

	static GameplayScene Table
	{
		get { return Host.Table; }
	}

	static string Label(Button button)
	{
		return button.transform.Find("Text").GetComponent<Text>().text;
	}

	static bool Highlighted(int column)
	{
		// Both checks are needed, because a hidden highlight still has a parent.
		return Table.HelpBetHighlight.activeSelf && Table.HelpBetHighlight.transform.parent == Table.HelpBetParents[column - 1].transform;
	}

	// Holds all five dealt cards, puts these deck cards in their place, and draws.
	static void DrawWith(params string[] cards)
	{
		// Holding every slot by click makes the draw replace nothing; this must run between a deal
		// and its draw.
		for (int slot = 1; slot <= 5; slot++)
			Host.Command(slot.ToString());
		for (int i = 0; i < 5; i++)
		{
			// First throws if no deck card has that name; names have the form "King of Hearts".
			Card card = GameControl.Instance.Cards.First(c => c.GameObject.name == cards[i]);
			card.Held = true;
			// Held is set on the swapped card too, since it replaces the dealt card in the hand
			// that the draw keeps.
			GameControl.Instance.PokerHand.Cards[i] = card;
		}
		Host.Command("deal");
	}

	[Test]
	public void Start_LogoGivesWayToTableAfter3Seconds_GameControlOutlivesTheLoad()
	{
		Host.Start(dataPath);
		// Just short of 3 seconds of virtual time, the logo is still up.
		while (Engine.Time < 2.9f)
			Engine.Frame();
		Assert.IsNull(Table);
		GameControl game = GameControl.Instance;

		Host.Run();

		Assert.IsNotNull(Table);
		// Object's == is true only for the same live object, so this shows that GameControl
		// survived the scene load.
		Assert.IsTrue(GameControl.Instance == game);
		Assert.AreEqual(52, game.Cards.Count);
		Assert.IsTrue(game.Cards.All(c => c.GameObject != null && c.GameObject.transform.parent == game.CardParent));
	}

	[Test]
	public void TableSetup_DeckPayTableCreditsAndBet()
	{
		Start();

		GameControl game = GameControl.Instance;
		for (int i = 0; i < 52; i++)
		{
			Assert.AreSame(game.CardImages[i], game.Cards[i].Sprite);
			// Card i is suit i / 13 and rank i % 13 + 2; for example, i = 14 is suit 1, rank 3.
			Assert.AreEqual((SuitType)(i / 13), game.Cards[i].Suit);
			Assert.AreEqual((RankType)(i % 13 + 2), game.Cards[i].Rank);
		}
		CollectionAssert.AreEqual(Enumerable.Repeat("Face Down Card", 5), Host.Slots().Select(c => c.name));
		Payout p = game.Payout;
		int[] perCredit = { p.RoyalFlush, p.FourDeuces, p.WildRoyalFlush, p.FiveOfAKind, p.StraightFlush, p.FourOfAKind, p.FullHouse, p.Flush, p.Straight, p.ThreeOfAKind };
		for (int column = 1; column <= 5; column++)
		{
			for (int row = 1; row <= 10; row++)
				Assert.AreEqual((perCredit[row - 1] * column).ToString(), Host.Cell(Table.HelpBetParents[column - 1].transform.Find("layout"), row).text);
		}
		Assert.AreEqual("CREDITS 15", Table.CreditText.text);
		Assert.AreEqual("BET 1", Table.BetAmountText.text);
		Assert.IsTrue(Highlighted(1));

		// With no credits, both buttons turn into ADD CREDITS.
		Start(0);

		Assert.AreEqual("ADD CREDITS", Label(Table.BetButton));
		Assert.AreEqual("ADD CREDITS", Label(Table.DealButton));
	}

	[Test]
	public void BetOne_CyclesAndWrapsAt5AndAtTheCredits()
	{
		Start(15);
		for (int bet = 2; bet <= 5; bet++)
		{
			Host.Command("bet");
			Assert.AreEqual("BET " + bet, Table.BetAmountText.text);
			Assert.IsTrue(Highlighted(bet));
		}
		// A sixth press wraps from 5 back to 1.
		Host.Command("bet");
		Assert.AreEqual(1, Table.CurrentBet);

		Start(2);
		Host.Command("bet");
		// With 2 credits the bet goes 1, then 2, then back to 1, since the bet can't pass the
		// credits.
		Host.Command("bet");
		Assert.AreEqual("BET 1", Table.BetAmountText.text);
		Assert.IsTrue(Highlighted(1));
	}

	[Test]
	public void Deal_TakesAndSavesTheBet_ShowsFiveDifferentCards()
	{
		Start(15);
		Host.Command("bet");
		Host.Command("deal");

		// 15 minus the bet of 2, saved at once.
		Assert.AreEqual("CREDITS 13", Table.CreditText.text);
		Assert.AreEqual("13", File.ReadAllText(SaveFile));
		string[] shown = Host.Slots().Select(c => c.name).ToArray();
		Assert.AreEqual(5, shown.Distinct().Count(n => n != "Face Down Card"));
		CollectionAssert.AreEqual(GameControl.Instance.PokerHand.Cards.Select(c => c.GameObject.name), shown);
		Assert.IsFalse(GameControl.Instance.PokerHand.Cards.Any(c => c.Rank == RankType.Two));
		Assert.AreEqual(6, Engine.Heard.Count(s => s == "deal"));
		Assert.AreEqual("DRAW", Label(Table.DealButton));
		Assert.IsFalse(Table.BetButton.interactable);
	}

	[Test]
	public void Hold_TogglesTheMarker_OnlyBetweenDealAndDraw()
	{
		Start(15);
		// Before any deal, a click on a card does nothing, not even a sound.
		Host.Command("1");
		Assert.IsEmpty(Engine.Heard);

		Host.Command("deal");
		Host.Command("1");
		Assert.IsTrue(Host.Held(Host.Slots()[0]));
		Assert.IsTrue(GameControl.Instance.PokerHand.Cards[0].Held);
		CollectionAssert.AreEqual(new[] { "hold" }, Engine.Heard);
		Host.Command("1");
		Assert.IsFalse(Host.Held(Host.Slots()[0]));

		// This deal is the draw; after it, holds are ignored.
		Host.Command("deal");
		Host.Command("2");
		Assert.IsFalse(Host.Held(Host.Slots()[1]));
		Assert.IsEmpty(Engine.Heard);
	}

	[Test]
	public void Draw_KeepsTheHeldCardsAndReplacesTheRest()
	{
		Start(50);
		Host.Command("deal");
		Host.Command("1");
		Host.Command("2");
		GameObject[] dealt = Host.Slots().ToArray();

		Host.Command("deal");

		GameObject[] drawn = Host.Slots().ToArray();
		Assert.AreSame(dealt[0], drawn[0]);
		Assert.AreSame(dealt[1], drawn[1]);
		// The three unheld slots get none of the dealt cards, held or not.
		CollectionAssert.IsEmpty(drawn.Skip(2).Intersect(dealt));
		Assert.AreEqual(5, drawn.Distinct().Count());
		Assert.AreEqual("DEAL", Label(Table.DealButton));

		// A card just discarded never comes back in the same draw.
		for (int round = 0; round < 20; round++)
		{
			// Nothing is held, so the draw that follows replaces all five cards.
			Host.Command("deal");
			dealt = Host.Slots().ToArray();
			Host.Command("deal");
			CollectionAssert.IsEmpty(Host.Slots().Intersect(dealt));
		}
	}

	[Test]
	public void Draw_PaysAKnownHandTimesTheBet_AndSavesIt()
	{
		Start(15);
		Host.Command("bet");
		Host.Command("deal");

		DrawWith("King of Hearts", "King of Spades", "Queen of Clubs", "King of Clubs", "Queen of Hearts");

		// 13 after the bet of 2, plus a full house paying 3 × 2 = 6, gives 19.
		Assert.AreEqual("CREDITS 19", Table.CreditText.text);
		Assert.AreEqual("19", File.ReadAllText(SaveFile));
		Assert.AreEqual("FULL HOUSE", Table.HandText.text);
		Assert.IsTrue(Table.GameOverDisplay.activeSelf);
		Assert.AreEqual("WIN 6", Table.GameOverText.text);
		// Row 7 is FULL HOUSE, and column 2 matches the bet.
		Assert.AreEqual(Color.white, Host.Cell(Table.HelpBetNames, 7).color);
		Assert.AreEqual(Color.white, Host.Cell(Table.HelpBetParents[1].transform.Find("layout"), 7).color);
		// Six win clips, matching the six credits won.
		Assert.AreEqual(6, Engine.Heard.Count(s => s == "win"));
	}

	[Test]
	public void Draw_LosingHandShowsGameOver_AndCutsTheBetToTheCredits()
	{
		Start(4);
		Host.Command("bet");
		Host.Command("bet");
		Host.Command("bet");
		// A bet of 4 with 4 credits leaves 0 after the deal.
		Host.Command("deal");

		DrawWith("Three of Hearts", "Five of Spades", "Nine of Clubs", "Jack of Clubs", "King of Hearts");

		Assert.AreEqual("GAME OVER", Table.GameOverText.text);
		Assert.AreEqual("CREDITS 0", Table.CreditText.text);
		// The bet drops to the 0 credits left, and the highlight hides.
		Assert.AreEqual("BET 0", Table.BetAmountText.text);
		Assert.IsFalse(Table.HelpBetHighlight.activeSelf);
		Assert.AreEqual("ADD CREDITS", Label(Table.BetButton));
		Assert.AreEqual("ADD CREDITS", Label(Table.DealButton));
	}

	[Test]
	public void AddCredits_AtZero_RefillsUnlessTheAdIsSkipped()
	{
		Start(0);
		// With no ad ready, the ADD CREDITS click refills to 15 at once and saves it.
		Host.Command("bet");
		Assert.AreEqual("CREDITS 15", Table.CreditText.text);
		Assert.AreEqual("15", File.ReadAllText(SaveFile));
		Assert.AreEqual("DEAL", Label(Table.DealButton));

		Advertisement.ReadyForTest = true;
		Advertisement.ResultForTest = ShowResult.Skipped;
		// ReadyForTest stays true across Start, so the ad is shown and ends Skipped, and nothing
		// is added.
		Start(0);
		Host.Command("deal");
		Assert.AreEqual("CREDITS 0", Table.CreditText.text);
		Assert.AreEqual("ADD CREDITS", Label(Table.DealButton));

		Advertisement.ResultForTest = ShowResult.Finished;
		// A finished ad refills to 15 and sets the bet back to 1.
		Host.Command("deal");
		Assert.AreEqual("CREDITS 15", Table.CreditText.text);
		Assert.AreEqual("BET ONE", Label(Table.BetButton));
		Assert.AreEqual("BET 1", Table.BetAmountText.text);
	}

	[Test]
	public void Save_MissingOrUnreadableGives15_ASavedValueIsReadBack()
	{
		Start();
		Assert.AreEqual("CREDITS 15", Table.CreditText.text);

		// Unreadable content falls back to 15 too.
		File.WriteAllText(SaveFile, "not a number");
		Start();
		Assert.AreEqual("CREDITS 15", Table.CreditText.text);

		Host.Command("deal");
		// The deal at bet 1 saved 14, which is read back on the next Start.
		Start();
		Assert.AreEqual("CREDITS 14", Table.CreditText.text);
	}

	[Test]
	public void SoundButton_SwitchesTheLabelAndTheVolume()
	{
		Start(15);
		Host.Command("sound");
		Assert.AreEqual("SOUND OFF", Table.SoundButtonText.text);
		Assert.AreEqual(0f, AudioListener.volume);
		// At volume 0 AudioListener records nothing, so Heard stays empty.
		Host.Command("deal");
		Assert.IsEmpty(Engine.Heard);

		Host.Command("sound");
		Assert.AreEqual("SOUND ON", Table.SoundButtonText.text);
		// Engine.Reset also restores volume 1, so a test that ends muted leaves no trace.
		Assert.AreEqual(1f, AudioListener.volume);
	}

	[Test]
	public void QuitButton_QuitsTheApplication()
	{
		Start(15);
		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Host.Command("quit");
		// Removed afterwards, since the event is static and would outlive this test.
		Application.quitting -= onQuit;
		Assert.IsTrue(quit);
	}
}
