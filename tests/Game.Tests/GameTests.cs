/*
 * Holds xUnit tests that drive the game only through scene objects, as a player would. Typing sets
 * an input field's text, clicking invokes an interactable button or sends OnMouseDown, and results
 * are read from Text components. The constructor reloads the scene and seeds the random generator
 * with 1, so every test gets the same deal, and the card names in the tests depend on that seed.
 * The tests run one at a time because GameObject keeps the scene in a static list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene afresh and starts it, as the engine does, then clicks through it.
public class GameTests
{
	private static readonly string[] Names = { "Ann", "Bob", "Cid", "Dan" };
	private readonly GameManager TheGameManager;

	public GameTests ()
	{
		// Changing the seed, or the order of Random calls before dealing, changes which cards each
		// player holds.
		Random.InitState(1);
		GameScene.Load();
		// Start goes once to each object; without Distinct, an object with several behaviours
		// would have Start called several times, since SendMessage already reaches every
		// component.
		Object.FindObjectsOfType<MonoBehaviour>().Select(behaviour => behaviour.gameObject).Distinct().ToList().ForEach(go => go.SendMessage("Start"));
		TheGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	private static void Click (string path)
	{
		// Find skips inactive objects, so clicking a hidden object throws on the null result. A
		// non-interactable button is ignored, as in the game.
		GameObject go = GameObject.Find(path);
		Button button = go.GetComponent<Button>();
		if (button == null)
		{
			go.SendMessage("OnMouseDown");
		}
		else if (button.interactable)
		{
			button.onClick.Invoke();
		}
	}

	private static void Type (string path, string text)
	{
		GameObject.Find(path).GetComponent<InputField>().text = text;
	}

	private static string Shown (string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	private static void NamePlayers (params string[] names)
	{
		foreach (string name in names)
		{
			Type("NameInputField", name);
			Click("OKButton");
		}
	}

	private static void Bid (string player, string bid)
	{
		Type(player + "/BidPanel/BidInputField", bid);
		Click(player + "/BidPanel/" + (bid == "Pass" ? "PassButton" : "BidButton"));
	}

	private static bool CanBid (string player)
	{
		return GameObject.Find(player + "/BidPanel/BidButton").GetComponent<Button>().interactable;
	}

	// Clicks each card twice: the turn player selects it, then plays it.
	private static void Play (params string[] cardNames)
	{
		foreach (string cardName in cardNames)
		{
			Click(cardName);
			Click(cardName);
		}
	}

	// Plays the turn player's first card that follows the suit led, or his first card.
	private string PlayFirstCard (string ledSuit)
	{
		// The turn text is the player's name, which is also the player object's name.
		GameObject player = GameObject.Find(Shown("TurnPlayerText"));
		// OrderBy on a bool puts false first and keeps hand order, so the first card of the led
		// suit wins. With a null suit every card compares true, so the hand's first card is
		// played.
		Card card = TheGameManager.PlayerHands[player.GetComponent<PlayerConnectionObject>().PlayerIndex].Values
				.Select(cardGO => cardGO.GetComponent<Card>()).OrderBy(handCard => handCard.Suit != ledSuit).First();
		Play(card.gameObject.name);
		return card.Suit;
	}

	[Fact]
	public void FourNamesDealTheCardsAndPlayer1OpensTheBidding ()
	{
		// "" is empty, the second "Ann" is already taken and "Deck" is the deck object's name, so
		// only Ann, Bob and Cid are accepted and the prompt stays up.
		NamePlayers("", "Ann", "Ann", "Deck", "Bob", "Cid");
		Assert.Equal("Enter a player's name", Shown("InputNameDialog/PromptText"));
		NamePlayers("Dan");

		// Null here means the dialog is hidden.
		Assert.Null(GameObject.Find("InputNameDialog"));
		Assert.Equal(Names, TheGameManager.PlayerGOs.Select(go => go.name));
		Assert.All(TheGameManager.PlayerHands, hand => Assert.Equal(10, hand.Count));
		Assert.Equal(40, TheGameManager.PlayerHands.SelectMany(hand => hand.Values).Distinct().Count());
		// The opening index goes from -1 to 0, so only Ann's bid button is enabled.
		Assert.Equal(new[] { true, false, false, false }, Names.Select(CanBid));
	}

	[Fact]
	public void BiddingGoesRoundUntilThreePass ()
	{
		NamePlayers(Names);
		// 52 is not a multiple of 5, so BidPressed ignores it; Bob's later 50 is ignored for not
		// exceeding 50.
		Bid("Ann", "52");
		Assert.True(CanBid("Ann"));
		Bid("Ann", "50");
		Bid("Bob", "50");
		Assert.True(CanBid("Bob"));
		Bid("Bob", "60");
		Bid("Cid", "Pass");
		Bid("Dan", "Pass");
		Bid("Ann", "65");
		Assert.Equal(new[] { false, true, false, false }, Names.Select(CanBid));
		Bid("Bob", "Pass");

		// Null means no bid panel is still active.
		Assert.Null(GameObject.Find("BidPanel"));
		Assert.Equal("Team 1 - 65", Shown("TeamBidText"));
		Assert.Equal("Ann", Shown("TurnPlayerText"));
	}

	[Fact]
	public void RoundsFollowSuitAndTrumpWins ()
	{
		NamePlayers(Names);
		Bid("Ann", "Pass");
		Bid("Bob", "Pass");
		Bid("Cid", "Pass");
		Assert.Equal("Team 2 - 50", Shown("TeamBidText"));

		Play("8 of Clubs", "Jack of Diamonds"); // Dan's lead sets trump; Ann holds a club.
		Assert.Equal("Clubs", Shown("TrumpSuitText"));
		// The refused card is still in Ann's hand.
		Assert.Contains(GameObject.Find("Jack of Diamonds"), TheGameManager.PlayerHands[0].Values);
		Play("Queen of Clubs", "10 of Clubs", "6 of Clubs");
		Assert.Equal("Ann", Shown("TurnPlayerText"));
		Play("King of Hearts", "5 of Clubs", "Ace of Hearts", "6 of Hearts");
		Assert.Equal("Bob", Shown("TurnPlayerText"));
	}

	[Fact]
	public void HandsAreScoredAndTheNextPlayerOpensTheNextHand ()
	{
		NamePlayers(Names);
		for (int hand = 0; hand < 10; hand++)
		{
			// Team 1 bids 100 and falls short; Team 2 never bids.
			int team2Score = int.Parse(Shown("Team2ScoreText"));
			for (int turn = 0; turn < 4; turn++)
			{
				// The opener is Names[hand % 4], and the bidder is turn hand % 2, always a Team 1
				// player. For example, in hand 1 Bob passes, Cid bids 100, and Dan and Ann pass.
				Bid(Names[(hand + turn) % 4], (turn == hand % 2) ? "100" : "Pass");
			}
			for (int round = 0; round < 10; round++)
			{
				// Each round the turn player leads his first card and the other three follow it
				// where they can.
				string ledSuit = PlayFirstCard(null);
				PlayFirstCard(ledSuit);
				PlayFirstCard(ledSuit);
				PlayFirstCard(ledSuit);
			}

			Assert.StartsWith("Team 1 (Bid=100)", Shown("QuestionText"));
			Assert.Null(GameObject.Find("CancelButton"));
			// Team 1 loses its 100 bid every hand, so after hand h its score is -100 * (h + 1).
			Assert.Equal((-100 * (hand + 1)).ToString(), Shown("Team1ScoreText"));
			// Once Team 2 had 100 or more before this hand, its score is expected to stay
			// unchanged with zero hand points, and the test ends.
			if (team2Score >= 100)
			{
				Assert.Equal(team2Score.ToString(), Shown("Team2ScoreText"));
				Assert.EndsWith("Hand Points = 0", Shown("QuestionText"));
				return;
			}
			Click("ConfirmButton");
			// After hand h, only Names[(h + 1) % 4] may bid.
			Assert.Equal(Names.Select(name => name == Names[(hand + 1) % 4]), Names.Select(CanBid));
		}
		Assert.Fail("Team 2 never reached 100.");
	}

	[Fact]
	public void CancelRunsItsActionAndClosesTheDialog ()
	{
		bool cancelled = false;
		ModalConfirmationDialog.Instance().DisplayDialog("Quit?", "Yes", () => { }, "No", () => cancelled = true);
		Assert.Equal("No", Shown("CancelButton/Text"));
		Click("CancelButton");

		Assert.True(cancelled);
		Assert.Null(GameObject.Find("ModalConfirmationDialog"));
	}
}
