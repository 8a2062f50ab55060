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
		Random.InitState(1);
		GameScene.Load();
		Object.FindObjectsOfType<MonoBehaviour>().Select(behaviour => behaviour.gameObject).Distinct().ToList().ForEach(go => go.SendMessage("Start"));
		TheGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	private static void Click (string path)
	{
		Button button = GameObject.Find(path).GetComponent<Button>();
		if (button == null)
		{
			GameObject.Find(path).SendMessage("OnMouseDown");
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

	[Fact]
	public void FourNamesDealTheCardsAndPlayer1OpensTheBidding ()
	{
		NamePlayers("", "Ann", "Ann", "Deck", "Bob", "Cid");
		Assert.Equal("Enter a player's name", Shown("InputNameDialog/PromptText"));
		NamePlayers("Dan");

		Assert.Null(GameObject.Find("InputNameDialog"));
		Assert.Equal(Names, TheGameManager.PlayerGOs.Select(go => go.name));
		Assert.All(TheGameManager.PlayerHands, hand => Assert.Equal(10, hand.Count));
		Assert.Equal(40, TheGameManager.PlayerHands.SelectMany(hand => hand.Values).Distinct().Count());
		Assert.Equal(new[] { true, false, false, false }, Names.Select(CanBid));
	}

	[Fact]
	public void BiddingGoesRoundUntilThreePass ()
	{
		NamePlayers(Names);
		Bid("Ann", "52");
		Assert.True(CanBid("Ann"));
		Bid("Ann", "50");
		Bid("Bob", "50");
		Assert.True(CanBid("Bob"));
		Bid("Bob", "60");
		Bid("Cid", "Pass");
		Bid("Dan", "Pass");
		Assert.Equal(new[] { true, false, false, false }, Names.Select(CanBid));
		Bid("Ann", "Pass");

		Assert.Null(GameObject.Find("BidPanel"));
		Assert.Equal("Team 2 - 60", Shown("TeamBidText"));
		Assert.Equal("Bob", Shown("TurnPlayerText"));
	}

	[Fact]
	public void ThreePassesBeforeAnyBidLeaveTheLastPlayer50 ()
	{
		NamePlayers(Names);
		Bid("Ann", "Pass");
		Bid("Bob", "Pass");
		Bid("Cid", "Pass");

		Assert.Equal("Team 2 - 50", Shown("TeamBidText"));
		Assert.Equal("Dan", Shown("TurnPlayerText"));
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
