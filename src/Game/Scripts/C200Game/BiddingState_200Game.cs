/*
 * Runs the bidding for one hand of four players. The constructor opens every bid panel but lets
 * only the first bidder enter a bid. Each Bid from the turn seat records the bid, moves the turn
 * to the next seat that has not passed and reopens the panels. After three passes, the seat still
 * in wins the bid, and the shared state machine switches to a round-1 PlayRoundState_200Game that
 * the winner leads.
 */
using System.Collections.Generic;
using UnityEngine;

class BiddingState_200Game : IPlayHandState_200Game
{
	private GameManager TheGameManager;
	private PlayRoundStateMachine_200Game TheHandStateMachine;
	private IPlayHandState_200Game PreviousState;
	private IPlayHandState_200Game NextState;

	private SortedDictionary<string, TeamInfo> TeamInfoDict;

	// current bid starts at the opening bid.
	private int CurrentBid = 45;
	private int BidTurnPlayerIndex;
	/// <summary>
	/// One entry per seat, all 0 at the start. A value of -1 means the seat passed; any other value
	/// is its latest bid, and GetBidInfoText shows 0 for a seat that has not bid yet.
	/// </summary>
	private int[] PlayerBids;

	private Dictionary<string, List<Card>> HandCardsWon;

	public BiddingState_200Game(GameManager gameManager, PlayRoundStateMachine_200Game handStateMachine, int bidTurnPlayerIndex, SortedDictionary<string, TeamInfo> teamInfoDict, IPlayHandState_200Game previousState, Dictionary<string, List<Card>> handCardsWon)
	{
		TheGameManager = gameManager;
		TheHandStateMachine = handStateMachine;
		TeamInfoDict = teamInfoDict;
		PreviousState = previousState;

		BidTurnPlayerIndex = bidTurnPlayerIndex;
		PlayerBids = new int[4];
		HandCardsWon = handCardsWon;

		for (int playerIndex = 0; playerIndex < 4; playerIndex++)
		{
			PlayerConnectionObject playerCo = TheGameManager.GetPlayerGO(playerIndex).GetComponent<PlayerConnectionObject>();

			TheGameManager.ActivateGameInfoPanel(false);
			playerCo.ActivateBidPanel(true);
			playerCo.InitializeBidPanel();
			if (playerIndex == BidTurnPlayerIndex)
			{
				// The first bidder gets 0 to bid against; later turns get CurrentBid.
				playerCo.UpdateBidDialog(GetBidInfoText(), 0, false);
			}
			else // Don't allow the other three players to bid until first bidder has passed.
			{
				playerCo.UpdateBidDialog(GetBidInfoText(), 0, true);
			}
		}
	}

	private string GetBidInfoText()
	{
		string bidInfoText = "Current Bidder: " + TheGameManager.GetPlayerGO(BidTurnPlayerIndex).name;

		for (int playerIndex = 0; playerIndex < 4; playerIndex++)
		{
			string playerBid = PlayerBids[playerIndex].ToString();
			if (PlayerBids[playerIndex] == -1)
			{
				playerBid = "Pass";
			}
			bidInfoText = bidInfoText + "\n" + TheGameManager.GetPlayerGO(playerIndex).name + ": " + playerBid;
		}

		return bidInfoText;
	}

	public void Bid (int playerIndex, int bid)
	{
		// A bid from any seat other than the turn seat is ignored.
		if (playerIndex == BidTurnPlayerIndex)
		{
			// Store the current player's bid.
			PlayerBids[playerIndex] = bid;

			// Deactivate the bid panel for this player while the other players bid.
			PlayerConnectionObject playerCo = TheGameManager.GetPlayerGO(BidTurnPlayerIndex).GetComponent<PlayerConnectionObject>();
			playerCo.ActivateBidPanel(false);

			if (bid != -1)
			{
				CurrentBid = bid; // So the next player knows what to bid against.
				// BidThisRound is set for any bid that is not a pass, even one that is later
				// outbid. EvaluateHand reads it for teams at 100 points or more.
				TeamInfoDict[playerCo.Team].BidThisRound = true;
			}

			bool hasNewCurrentBidTurnPlayerBeenFound = false;
			int numOfTimesPlayerPassed = 0;
			// Checks the three seats after the bidder, then the bidder's own seat, since
			// playerIndex+4 wraps back to it. The first seat that has not passed becomes the turn
			// seat, and passes are counted. Example: seat 1 bids 55, seats 2 and 3 have passed and
			// seat 0 is at 0, so seat 0 gets the turn and the pass count is 2.
			for (int playerTurnIndex = playerIndex+1; playerTurnIndex <= (playerIndex+4); playerTurnIndex++)
			{
				int playerIndexToCheck = playerTurnIndex % 4;
				if (PlayerBids[playerIndexToCheck] != -1)
				{
					if (!hasNewCurrentBidTurnPlayerBeenFound)
					{
						hasNewCurrentBidTurnPlayerBeenFound = true;
						BidTurnPlayerIndex = playerIndexToCheck;
					}
				}
				if (PlayerBids[playerIndexToCheck] == -1)
				{
					numOfTimesPlayerPassed++;
				}
			}

			// Fewer than three passes means at least two seats are still bidding.
			if (numOfTimesPlayerPassed < 3)
			{
				// Prepare to activate the bid panel of the next player.
				for (int otherPlayerIndex = 0; otherPlayerIndex < 4; otherPlayerIndex++)
				{
					playerCo = TheGameManager.GetPlayerGO(otherPlayerIndex).GetComponent<PlayerConnectionObject>();
					playerCo.ActivateBidPanel(true);
					playerCo.InitializeBidPanel();
					if (otherPlayerIndex == BidTurnPlayerIndex)
					{
						playerCo.UpdateBidDialog(GetBidInfoText(), CurrentBid, false);
					}
					else // The other three players must wait their turn to bid (if they chose to bid).
					{
						playerCo.UpdateBidDialog(GetBidInfoText(), 0, true);
					}
				}
			}
			else
			{
				for (int otherPlayerIndex = 0; otherPlayerIndex < 4; otherPlayerIndex++)
				{
					GameObject playerGO = TheGameManager.GetPlayerGO(otherPlayerIndex);
					playerCo = playerGO.GetComponent<PlayerConnectionObject>();
					playerCo.ActivateBidPanel(false);
					if (otherPlayerIndex == BidTurnPlayerIndex)
					{
						// If CurrentBid is still the opening 45, the winner never bid and won only
						// because the others passed, so the bid becomes 50.
						if (CurrentBid == 45)
						{
							CurrentBid = 50; // due to every other player passing.
						}
						TeamInfoDict[playerCo.Team].WinningBid = CurrentBid;

						Debug.Log(playerGO.name + " wins the bid with " + CurrentBid);
						string handInfoText_TeamBid = playerCo.Team + " - " + CurrentBid;
						TheGameManager.UpdateHandInfoPanel(handInfoText_TeamBid, null, playerGO.name);
					}
				}

				// The winner leads round 1. TeamInfoDict and HandCardsWon are handed on, so later
				// rounds and EvaluateHand share them.
				PlayRoundState_200Game nextHandState = new PlayRoundState_200Game(TheGameManager, TheHandStateMachine, BidTurnPlayerIndex, 1, TeamInfoDict, this, HandCardsWon);
				NextState = nextHandState;
				TheHandStateMachine.SetCurrentHandState(nextHandState);

				TheGameManager.ActivateGameInfoPanel(true);
			}
		}
	}

	public void CardPressed (int playerIndex, int deckCardIndex)
	{
		// Bidding state does not have an card interaction.
	}
}
