/*
 * Holds the current state of one hand and forwards Bid and CardPressed to it. It starts with
 * bidding, and each state replaces itself through SetCurrentHandState. It owns HandCardsWon, one
 * card list per team, shared by every state of the hand. EvaluateHand adds each team's hand points
 * to its game score and builds the results text.
 */
using System.Collections.Generic;
using UnityEngine;

class PlayRoundStateMachine_200Game : IPlayHandState_200Game
{
	private GameManager TheGameManager;

	private IPlayHandState_200Game CurrentHandState;

	private SortedDictionary<string, TeamInfo> TeamInfoDict;

	private Dictionary<string, List<Card>> HandCardsWon;

	public PlayRoundStateMachine_200Game(GameManager gameManager, int bidTurnPlayerIndex, SortedDictionary<string, TeamInfo> teamInfoDict)
	{
		TheGameManager = gameManager;
		TeamInfoDict = teamInfoDict;
		HandCardsWon = new Dictionary<string, List<Card>>();
		// The keys are the two team name texts, and they must match TeamInfo.Name and the players'
		// Team values, because the states index this dictionary by those names.
		HandCardsWon[TheGameManager.Team1NameText.text] = new List<Card>();
		HandCardsWon[TheGameManager.Team2NameText.text] = new List<Card>();

		CurrentHandState = new BiddingState_200Game(TheGameManager, this, bidTurnPlayerIndex, TeamInfoDict, null, HandCardsWon);
	}

	public void SetCurrentHandState (IPlayHandState_200Game currentHandState)
	{
		CurrentHandState = currentHandState;
	}

	public void Bid (int playerIndex, int bid)
	{
		CurrentHandState.Bid(playerIndex, bid);
	}

	public void CardPressed (int playerIndex, int deckCardIndex)
	{
		CurrentHandState.CardPressed(playerIndex, deckCardIndex);
	}

	public void EvaluateHand ()
	{
		Dictionary<string, string> teamHandSummary = new Dictionary<string, string>();
		foreach (TeamInfo teamInfo in TeamInfoDict.Values)
		{
			// The last HandPointsList entry is this hand's points, so the list must not be empty.
			// Example: a team that bid 60 and took 55 points gets -60; at 60 or more it keeps what
			// it took.
			if (teamInfo.WinningBid > 0)
			{
				// If the team that won the bid didn't reach the bid add the value of the bid as negative points.
				if (teamInfo.HandPointsList[teamInfo.HandPointsList.Count-1] < teamInfo.WinningBid)
				{
					teamInfo.HandPointsList[teamInfo.HandPointsList.Count-1] = 0 - teamInfo.WinningBid;
				}
			}
			else if (teamInfo.WinningBid == 0) // This team did not win the bid.
			{
				// A team at 100 or more scores nothing on a hand it neither won nor bid on.
				if ((teamInfo.GameScore >= 100) && (!teamInfo.BidThisRound))
				{
					// A team with 100 or more points that did not bid this round gets no points for the hand.
					teamInfo.HandPointsList[teamInfo.HandPointsList.Count-1] = 0;
				}
			}

			teamInfo.GameScore = teamInfo.GameScore + teamInfo.HandPointsList[teamInfo.HandPointsList.Count-1];

			if (teamInfo.WinningBid > 0)
			{
				teamHandSummary[teamInfo.Name] = teamInfo.Name + " (Bid=" + teamInfo.WinningBid + ")\n";
			}
			else
			{
				teamHandSummary[teamInfo.Name] = teamInfo.Name + "\n";
			}

			// Only cards worth points are listed, one name per line, under the team's heading.
			foreach (Card wonCard in HandCardsWon[teamInfo.Name])
			{
				if (wonCard.HandPoints > 0)
				{
					teamHandSummary[teamInfo.Name] = teamHandSummary[teamInfo.Name] + wonCard.gameObject.name + "\n";
				}
			}
			teamHandSummary[teamInfo.Name] = teamHandSummary[teamInfo.Name] +
					"Hand Points = " + teamInfo.HandPointsList[teamInfo.HandPointsList.Count-1];

			Debug.Log(teamInfo.Name + " Game Score = " + teamInfo.GameScore);
		}

		Debug.Log(teamHandSummary[TheGameManager.Team1NameText.text]);
		Debug.Log(teamHandSummary[TheGameManager.Team2NameText.text]);

		TheGameManager.UpdateGameScorePanel();
		TheGameManager.DisplayHandResultsDialog(teamHandSummary[TheGameManager.Team1NameText.text], teamHandSummary[TheGameManager.Team2NameText.text]);
	}
}
