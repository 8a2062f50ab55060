/*
 * Runs a four-player game. Start opens the name dialog, and each accepted name renames the next
 * player object. The fourth name creates the two team records and deals the first hand. Bids and
 * card clicks go to a state machine that StartHand replaces for each hand; that machine calls back
 * into the panel, score and results-dialog methods. The results dialog's confirm button calls
 * StartHand again. Team records are keyed by the team name texts, so those texts must stay
 * unchanged once naming ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public Text Team1NameText;
	public Text Team2NameText;
	public Text Team1ScoreText;
	public Text Team2ScoreText;
	public GameObject GameInfoPanelGO;
	public Text TeamBidText;
	public Text TrumpSuitText;
	public Text TurnPlayerText;
	public Deck TheDeck;
	public GameObject[] PlayerGOs = new GameObject[4];
	public SortedDictionary<int, GameObject>[] PlayerHands = new SortedDictionary<int, GameObject>[4];

	private SortedDictionary<string, TeamInfo> TeamInfoDict;
	private PlayRoundStateMachine_200Game TheHandStateMachine;
	/// <summary>
	/// Starts at -1 so the first hand gives (-1 + 1) % 4 = 0 and player 1 opens; each later hand
	/// moves one seat on.
	/// </summary>
	private int BidTurnPlayerIndex = -1;
	/// <summary>
	/// Counts accepted names and also indexes the next player object to rename.
	/// </summary>
	private int NumOfNamedPlayers;

	private void Start ()
	{
		InputNameDialog.Instance().DisplayDialog(NameEntered);
	}

	// Names the next player's object; an empty name or one that another object has is refused.
	private void NameEntered ()
	{
		InputField nameInputField = InputNameDialog.Instance().NameInputField;
		GameObject playerGO = PlayerGOs[NumOfNamedPlayers];
		// An empty entry is refused silently and the dialog stays open for another try.
		if (nameInputField.text == "")
		{
			return;
		}
		// Inactive objects are searched too, so a name taken by any object, such as "Deck", is
		// refused. Only the player object's own current name is allowed.
		foreach (GameObject go in FindObjectsOfType<GameObject>(true))
		{
			if ((go.name == nameInputField.text) && (go != playerGO))
			{
				return;
			}
		}
		playerGO.name = nameInputField.text;
		nameInputField.text = "";
		NumOfNamedPlayers++;

		if (NumOfNamedPlayers == 4)
		{
			InputNameDialog.Instance().CloseDialog();
			TeamInfoDict = new SortedDictionary<string, TeamInfo>();
			TeamInfoDict[Team1NameText.text] = new TeamInfo { Name = Team1NameText.text };
			TeamInfoDict[Team2NameText.text] = new TeamInfo { Name = Team2NameText.text };
			StartHand();
		}
	}

	// Deals a new hand; the next player opens the bidding.
	private void StartHand ()
	{
		foreach (TeamInfo teamInfo in TeamInfoDict.Values)
		{
			teamInfo.WinningBid = 0;
			teamInfo.BidThisRound = false;
			// Opens this hand's points entry, which AddRoundPointsToCurrentHand adds to.
			teamInfo.HandPointsList.Add(0);
		}
		// Empty strings, unlike null, clear all three fields.
		UpdateHandInfoPanel("", "", "");
		TheDeck.ShuffleAndDeal(this);
		for (int playerIndex = 0; playerIndex < 4; playerIndex++)
		{
			FanCards(playerIndex);
		}
		BidTurnPlayerIndex = (BidTurnPlayerIndex + 1) % 4;
		TheHandStateMachine = new PlayRoundStateMachine_200Game(this, BidTurnPlayerIndex, TeamInfoDict);
	}

	public GameObject GetPlayerGO (int playerIndex)
	{
		return PlayerGOs[playerIndex];
	}

	public void ActivateGameInfoPanel (bool activate)
	{
		GameInfoPanelGO.SetActive(activate);
	}

	// Null keeps what is shown.
	public void UpdateHandInfoPanel (string teamBid, string trumpSuit, string turnPlayerName)
	{
		TeamBidText.text = teamBid ?? TeamBidText.text;
		TrumpSuitText.text = trumpSuit ?? TrumpSuitText.text;
		TurnPlayerText.text = turnPlayerName ?? TurnPlayerText.text;
	}

	public void UpdateGameScorePanel ()
	{
		Team1ScoreText.text = TeamInfoDict[Team1NameText.text].GameScore.ToString();
		Team2ScoreText.text = TeamInfoDict[Team2NameText.text].GameScore.ToString();
	}

	// Lays out a player's hand in a row at his seat.
	public void FanCards (int playerIndex)
	{
		Vector3 seat = PlayerGOs[playerIndex].transform.position;
		int cardNumber = 0;
		foreach (GameObject cardGO in PlayerHands[playerIndex].Values)
		{
			// Cards are spaced 0.5 apart along x from the seat in deck-index order. The z of the
			// seat is used, which also lowers a lifted card.
			cardGO.transform.position = seat + new Vector3(0.5f * cardNumber++, 0, 0);
		}
	}

	public void DisplayHandResultsDialog (string team1Summary, string team2Summary)
	{
		// The results dialog has no cancel choice; confirming deals the next hand.
		ModalConfirmationDialog.Instance().DisplayDialog(team1Summary + "\n\n" + team2Summary, "Next Hand", StartHand, null, null);
	}

	public void Bid (int playerIndex, int bid)
	{
		TheHandStateMachine.Bid(playerIndex, bid);
	}

	public void CardPressed (int playerIndex, int deckCardIndex)
	{
		TheHandStateMachine.CardPressed(playerIndex, deckCardIndex);
	}
}
