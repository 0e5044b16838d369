// The host's part, in place of the Unity editor and player: builds the two scenes the scripts
// expect (art and sounds are blank placeholders), runs the engine's frames, turns typed commands
// into the player's clicks and prints the screen. No game rule lives here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game through the Engine. Start resets it and builds scene 0. Run steps frames on a
/// virtual clock until no Start, coroutine or scene load remains. Command turns a word or a slot
/// number into one click and then calls Run again. BuildLogo and BuildTable are the scene builders,
/// registered by build index, and they fill the scripts' fields as the editor would. Table is the
/// shared state: it is null until BuildTable runs, and Screen, PayTable and Command all read
/// through it.
/// </summary>
public static class Host
{
	// The pay table's rows "1".."10", named as GameplayScene.CheckHand names the hands.
	static readonly string[] HandNames = { "ROYAL FLUSH", "FOUR DEUCES", "WILD ROYAL FLUSH", "FIVE OF A KIND", "STRAIGHT FLUSH", "FOUR OF A KIND", "FULL HOUSE", "FLUSH", "STRAIGHT", "THREE OF A KIND" };

	// The table's script, once scene 1 is built.
	public static GameplayScene Table;
	static bool Quit;

	public static void Main()
	{
		// The folder is created before Start so the game's save file has somewhere to go; the
		// tests pass a temporary folder instead.
		string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DeucesWild");
		Directory.CreateDirectory(dataPath);
		// Subscribed before anything runs so that a QUIT click sets the flag; the read loop checks
		// the flag only before it reads the next line.
		Application.quitting += () => Quit = true;
		Start(dataPath);
		// Prints "[LOGO]": scene 0 is built but no frame has run yet, so Table is still null.
		Console.WriteLine(Screen());
		// Runs until the logo scene has loaded scene 1; on the virtual clock a 3-second wait is
		// 150 frames of 0.02 s.
		Run();
		// This must come after Run: before BuildTable, Table is null and PayTable would throw.
		Console.WriteLine(PayTable());
		Console.WriteLine(Screen());
		string line;
		// The loop ends at the end of input, or once the quitting event has fired.
		while (!Quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.WriteLine(Command(line.Trim()) ? Screen() : "unknown command: " + line);
		}
	}

	// Loads scene 0 afresh, its data kept in dataPath; the logo shows until the frames run.
	public static void Start(string dataPath)
	{
		// Reset destroys kept objects too, so a second Start, as the tests do, gets a fresh
		// GameControl rather than the one kept from before.
		Engine.Reset();
		Application.persistentDataPath = dataPath;
		// Cleared so that Screen shows the logo until BuildTable sets it again.
		Table = null;
		// A builder's position in this list is the build index that SceneManager.LoadScene names:
		// 0 is the logo and 1 is the table.
		Engine.Scenes = new List<Action> { BuildLogo, BuildTable };
		// Builds scene 0 at once; its scripts are awake, but their Start waits for the first
		// frame.
		Engine.Load(0);
	}

	// Runs frames until nothing is pending, with no real waiting.
	public static void Run()
	{
		// The do-while runs at least one frame even when nothing is pending.
		do
			Engine.Frame();
		while (Engine.Pending);
	}

	// A player's command as clicks; false for an unknown one.
	public static bool Command(string command)
	{
		// Cleared first so that the SOUNDS line of the next Screen lists only what this command
		// made heard.
		Engine.Heard.Clear();
		int slot;
		// Each branch is a single click. For example, "3" with five cards showing clicks the third
		// card from the left, while "0", "6" or "hold" fall through to false without running any
		// frames.
		if (command == "bet")
			Engine.Click(Table.BetButton.gameObject);
		else if (command == "deal")
			Engine.Click(Table.DealButton.gameObject);
		else if (command == "sound")
			Engine.Click(Table.transform.Find("SoundButton").gameObject);
		else if (command == "quit")
			Engine.Click(Table.transform.Find("QuitButton").gameObject);
		else if (int.TryParse(command, out slot) && slot >= 1 && slot <= Slots().Count)
			Engine.Click(Slots()[slot - 1]);
		else
			return false;
		// Runs the frames the click set off, such as the deal's coroutines, so that Screen shows
		// their end state.
		Run();
		return true;
	}

	// The cards showing, left to right.
	public static List<GameObject> Slots()
	{
		// Hidden cards are left out, and children are sorted by x because their order under
		// CardParent need not match their order on screen.
		return GameControl.Instance.CardParent.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy)
			.OrderBy(t => t.localPosition.x).Select(t => t.gameObject).ToList();
	}

	public static string Screen()
	{
		if (Table == null)
			return "[LOGO]";
		List<string> lines = new List<string>
		{
			Table.CreditText.text + " | " + Table.BetAmountText.text + " | [" + Label(Table.BetButton) + "] [" + Label(Table.DealButton) + "] | [" + Table.SoundButtonText.text + "]",
			"CARDS: " + string.Join(", ", Slots().Select(c => c.name + (Held(c) ? " HELD" : ""))),
		};
		if (Table.HandText.text != "")
			lines.Add("HAND: " + Table.HandText.text);
		if (Table.GameOverDisplay.activeSelf)
			lines.Add(Table.GameOverText.text);
		// AddText makes every cell yellow, so a white cell was lit by the game. The scan keeps
		// only the last white cell in row-then-column order; for example, a full house at bet 2
		// gives " | lit white: FULL HOUSE, column 2".
		string lit = "";
		for (int row = 1; row <= 10; row++)
		{
			for (int column = 1; column <= 5; column++)
			{
				if (Cell(Table.HelpBetParents[column - 1].transform.Find("layout"), row).color.Equals(Color.white))
					lit = " | lit white: " + Cell(Table.HelpBetNames, row).text + ", column " + column;
			}
		}
		// FindIndex gives -1 when the highlight's parent is not a column, so this reads 0; the
		// number is printed only while the highlight is active.
		int highlighted = Table.HelpBetParents.FindIndex(p => p.transform == Table.HelpBetHighlight.transform.parent) + 1;
		lines.Add("PAY TABLE: column " + (Table.HelpBetHighlight.activeSelf ? highlighted.ToString() : "none") + " highlighted" + lit);
		if (Engine.Heard.Count > 0)
			lines.Add("SOUNDS: " + string.Join(", ", Engine.Heard.Distinct().Select(s => s + " x" + Engine.Heard.Count(h => h == s))));
		return string.Join(Environment.NewLine, lines);
	}

	static string PayTable()
	{
		// One row per hand: its name padded to 18 characters, then the five columns' values, each
		// right-aligned in 6 characters.
		return string.Join(Environment.NewLine, Enumerable.Range(1, 10).Select(row => Cell(Table.HelpBetNames, row).text.PadRight(18)
			+ string.Concat(Table.HelpBetParents.Select(p => Cell(p.transform.Find("layout"), row).text.PadLeft(6)))));
	}

	// Whether the card's HELD marker shows.
	public static bool Held(GameObject card)
	{
		// The HELD child comes from the card prefab built in BuildLogo, and Instantiate copies
		// keep its name.
		return card.transform.Find("HELD").gameObject.activeSelf;
	}

	// The pay table's text in that row of a column's layout or of the hand names.
	public static Text Cell(Transform parent, int row)
	{
		// BuildTable names the rows "1" to "10", in HandNames order.
		return parent.Find(row.ToString()).GetComponent<Text>();
	}

	static string Label(Button button)
	{
		// " (off)" marks a button that ignores clicks.
		return button.transform.Find("Text").GetComponent<Text>().text + (button.interactable ? "" : " (off)");
	}

	// Scene 0: the logo, and GameControl with its deck, prefab, sounds and pay table.
	static void BuildLogo()
	{
		new GameObject("Logo").AddComponent<Image>().sprite = new Sprite { name = "logo" };
		new GameObject("LogoScene").AddComponent<LogoScene>();
		GameObject control = new GameObject("GameControl");
		// AddComponent calls Awake at once, so the AudioSource is added before GameControl to
		// exist by then; the fields set below are seen by Start, on the first frame, not by Awake.
		control.AddComponent<AudioSource>();
		GameControl game = control.AddComponent<GameControl>();
		game.CardParent = Child(control, "CardParent").transform;
		// Sprite i belongs to the card the tests check as suit i / 13 and rank i % 13 + 2; for
		// example, sprite 14 is suit 1, rank 3.
		game.CardImages = Enumerable.Range(0, 52).Select(i => new Sprite { name = "card " + i }).ToList();
		game.FaceUpCardSprite = new Sprite { name = "card back" };
		game.DealSound = new AudioClip { name = "deal" };
		game.CoinSound = new AudioClip { name = "coin" };
		game.HoldCardSound = new AudioClip { name = "hold" };
		game.GoodHandSound = new AudioClip { name = "good hand" };
		// Credits paid per credit bet; the game multiplies by the bet, so a full house at bet 2
		// pays 6.
		game.Payout = new Payout { RoyalFlush = 250, FourDeuces = 200, WildRoyalFlush = 25, FiveOfAKind = 15, StraightFlush = 9, FourOfAKind = 5, FullHouse = 3, Flush = 2, Straight = 2, ThreeOfAKind = 1 };
		GameObject card = new GameObject("Card");
		card.AddComponent<Image>();
		CardScript script = card.AddComponent<CardScript>();
		script.HeldGameObject = Child(card, "HELD");
		script.HeldGameObject.SetActive(false);
		// Asset takes the card and its HELD child out of the scene, so scene loads don't destroy
		// the prefab and its CardScript never gets Start; HELD is hidden first so that copies
		// start unheld.
		game.CardPrefab = Engine.Asset(card);
	}

	// Scene 1: the table, every field GameplayScene reads, and its buttons wired.
	static void BuildTable()
	{
		GameObject root = new GameObject("GameplayScene");
		// Set at once so that Screen and Command see the table; GameplayScene's Awake has already
		// run, but its Start waits for the next frame, after all the fields below are set.
		Table = root.AddComponent<GameplayScene>();
		Table.HelpBetNames = Child(root, "HelpBetNames").transform;
		Table.HelpBetParents = new List<GameObject>();
		for (int row = 1; row <= 10; row++)
			AddText(Table.HelpBetNames.gameObject, row.ToString(), HandNames[row - 1]);
		for (int column = 1; column <= 5; column++)
		{
			GameObject parent = Child(root, "Column " + column);
			GameObject layout = Child(parent, "layout");
			for (int row = 1; row <= 10; row++)
				AddText(layout, row.ToString(), "");
			Table.HelpBetParents.Add(parent);
		}
		Table.HelpBetHighlight = new GameObject("HelpBetHighlight");
		// The RectTransform must be added before SetParent: adding it replaces the Transform, and
		// the parent link would otherwise stay on the old one.
		Table.HelpBetHighlight.AddComponent<RectTransform>();
		Table.HelpBetHighlight.transform.SetParent(root.transform);
		Table.BetAmountText = AddText(root, "BetAmount", "");
		Table.CreditText = AddText(root, "Credits", "");
		Table.HandText = AddText(root, "Hand", "");
		Table.HelpText = Child(root, "HelpText");
		Table.WinAudioSource = root.AddComponent<AudioSource>();
		Table.WinAudioSource.clip = new AudioClip { name = "win" };
		Table.GameOverDisplay = Child(root, "GameOverDisplay");
		Table.GameOverText = AddText(Table.GameOverDisplay, "Text", "");
		Table.GameOverDisplay.SetActive(false);
		Table.BetButton = AddButton(root, "BetButton", "BET ONE", Table.BetOneClicked);
		Table.DealButton = AddButton(root, "DealButton", "DEAL", Table.DealNewHand);
		// The label child is kept so that Screen can read SOUND ON or SOUND OFF.
		Table.SoundButtonText = AddButton(root, "SoundButton", "SOUND ON", Table.ToggleSound).transform.Find("Text").GetComponent<Text>();
		// Not stored on Table; Command finds it by name.
		AddButton(root, "QuitButton", "QUIT", Table.QuitButtonClicked);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static Text AddText(GameObject parent, string name, string text)
	{
		Text component = Child(parent, name).AddComponent<Text>();
		component.text = text;
		// Every text starts yellow; Screen treats white as lit.
		component.color = new Color(1f, 1f, 0f);
		return component;
	}

	static Button AddButton(GameObject parent, string name, string label, Action onClick)
	{
		Button button = Child(parent, name).AddComponent<Button>();
		// Engine.Click reaches this only while the object is active, the Button is enabled and
		// interactable is true.
		button.onClick += onClick;
		// The child is named "Text", which Label and the tests look up.
		AddText(button.gameObject, "Text", label);
		return button;
	}
}
