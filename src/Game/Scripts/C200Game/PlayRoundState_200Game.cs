/*
 * Plays one round of a hand, with a new instance for each round from 1 to 10. The turn player
 * presses a card once to select it and again to play it, and must follow the led suit if able; the
 * first card of round 1 sets trump. After the fourth card, EvaluateRound picks the winning card
 * and credits its team with the cards and points. The winner's next press clears the table and
 * starts the next round. After round 10 the state machine scores the hand instead.
 */
using System.Collections.Generic;
using UnityEngine;

class PlayRoundState_200Game : IPlayHandState_200Game
{
	private GameManager TheGameManager;
	private PlayRoundStateMachine_200Game TheHandStateMachine;
	private int TurnPlayerIndex;
	private IPlayHandState_200Game PreviousState;
	private IPlayHandState_200Game NextState;

	/// <summary>
	/// Holds the card chosen by the first press; a second press on the same card plays it.
	/// </summary>
	private GameObject SelectedCardGO;
	private int RoundNumber;
	private int NumOfPlayerCards;
	private List<Card> RoundPlayedCards;

	private SortedDictionary<string, TeamInfo> TeamInfoDict;
	/// <summary>
	/// Stays -1 until EvaluateRound records the seat of the winning card.
	/// </summary>
	private int RoundWinnerPlayerIndex = -1;

	private Dictionary<string, List<Card>> HandCardsWon;
	
	public PlayRoundState_200Game(GameManager gameManager, PlayRoundStateMachine_200Game handStateMachine, int turnPlayerIndex, int roundNumber, SortedDictionary<string, TeamInfo> teamInfoDict, IPlayHandState_200Game previousState, Dictionary<string, List<Card>> handCardsWon)
	{
		TheGameManager = gameManager;
		TheHandStateMachine = handStateMachine;
		TurnPlayerIndex = turnPlayerIndex;
		SelectedCardGO = null;
		RoundNumber = roundNumber;
		RoundPlayedCards = new List<Card>();

		TeamInfoDict = teamInfoDict;
		PreviousState = previousState;
		HandCardsWon = handCardsWon;

		TheGameManager.UpdateHandInfoPanel(null, null, TheGameManager.GetPlayerGO(turnPlayerIndex).name);
	}

	public void EvaluateRound ()
	{
		Card roundWinningCard = null; // The winning card.
		int roundPoints = 0; // The total points won in a round.

		// Trump beats non-trump, and a higher trump beats a lower one. A non-trump card wins only
		// over a lower card of the winner's suit, which is the led suit until a trump wins.
		// Example: the lead is hearts 5; hearts 8 takes over, a trump 2 takes over, and hearts 12
		// does not.
		foreach (Card roundPlayedCard in RoundPlayedCards)
		{
			if (roundWinningCard == null)
			{
				roundWinningCard = roundPlayedCard;
			}

			if ((roundWinningCard.Trump) && (roundPlayedCard.Trump))
			{
				if (roundPlayedCard.CardValue > roundWinningCard.CardValue)
				{
					roundWinningCard = roundPlayedCard;
				}
			}
			else if ((!roundWinningCard.Trump) && (roundPlayedCard.Trump))
			{
				roundWinningCard = roundPlayedCard;
			}
			else if ((!roundWinningCard.Trump) && !(roundPlayedCard.Trump))
			{
				if (roundPlayedCard.Suit == roundWinningCard.Suit)
				{
					if (roundPlayedCard.CardValue > roundWinningCard.CardValue)
					{
						roundWinningCard = roundPlayedCard;
					}
				}
			}
			// Every card's points go to the winner, whichever card wins.
			roundPoints = roundPoints + roundPlayedCard.HandPoints;
		}

		RoundWinnerPlayerIndex = roundWinningCard.PlayerIndex;

		// The winning team is read from the player object found by the card's PlayerName.
		PlayerConnectionObject playerCO = GameObject.Find(roundWinningCard.PlayerName).GetComponent<PlayerConnectionObject>();
		Debug.Log(playerCO.Team + " wins " + roundPoints + " in this round.");
		TheGameManager.UpdateHandInfoPanel(null, null, TheGameManager.GetPlayerGO(RoundWinnerPlayerIndex).name);

		HandCardsWon[playerCO.Team].AddRange(RoundPlayedCards);

		TeamInfoDict[playerCO.Team].AddRoundPointsToCurrentHand(roundPoints);
	}

	public void ClearPlayedCards (int playerIndex, int firstCardOfNextRound)
	{
		// Only the round winner's press starts a new round, and never after round 10. In round 10,
		// CardPressed reaches this only to clear the table.
		if ((playerIndex == RoundWinnerPlayerIndex) && (RoundNumber != 10)) // Not the last round.
		{
			// Clear the played cards
			foreach (Card roundPlayedCard in RoundPlayedCards)
			{
				roundPlayedCard.transform.position = GameObject.Find("Deck").transform.position;
				roundPlayedCard.transform.rotation = GameObject.Find("Deck").transform.rotation;
			}

			PlayRoundState_200Game nextRoundState = new PlayRoundState_200Game(TheGameManager, TheHandStateMachine, RoundWinnerPlayerIndex, RoundNumber+1, TeamInfoDict, this, HandCardsWon);
			NextState = nextRoundState;
			// The winner's press is passed on to the new round. Nothing is selected there yet, so
			// the press selects that card as the new lead.
			nextRoundState.CardPressed(RoundWinnerPlayerIndex, firstCardOfNextRound);
			TheHandStateMachine.SetCurrentHandState(nextRoundState); // Immediately move to the next round.
		}
		else
		{
			// Clear the played cards
			foreach (Card roundPlayedCard in RoundPlayedCards)
			{
				roundPlayedCard.transform.position = GameObject.Find("Deck").transform.position;
				roundPlayedCard.transform.rotation = GameObject.Find("Deck").transform.rotation;
			}
		}
	}

	private bool CanPressedCardBePlayed (int playerIndex, int deckCardIndex)
	{
		Card pressedCard = TheGameManager.PlayerHands[playerIndex][deckCardIndex].GetComponent<Card>();

		// A lead may be any card, and a card of the led suit is always allowed. Any other card is
		// allowed only when the hand holds no card of the led suit.
		if ((RoundPlayedCards.Count == 0) || (pressedCard.Suit == RoundPlayedCards[0].Suit))
		{
			return true;
		}

		bool doesNotHaveSuit = true;
		foreach (GameObject card in TheGameManager.PlayerHands[playerIndex].Values)
		{
			if (card.GetComponent<Card>().Suit == RoundPlayedCards[0].Suit)
			{
				doesNotHaveSuit = false;
				break;
			}
		}

		return doesNotHaveSuit;
	}

	public void Bid (int playerIndex, int bid)
	{
		// Bid function not used in this state.
	}

	public void CardPressed (int playerIndex, int deckCardIndex)
	{
		// With four cards on the table, only the round winner's press does anything.
		if (RoundPlayedCards.Count == 4)
		{
			if (playerIndex == RoundWinnerPlayerIndex)
			{
				ClearPlayedCards(playerIndex, deckCardIndex);
			}
			return;
		}

		Debug.Log("GameManager() - CardPressed() - playerIndex=" + playerIndex +
				" deckCardIndex=" + deckCardIndex);

		// One can only play a card to his hand when it is his turn.
		if (playerIndex == TurnPlayerIndex)
		{
			GameObject pressedCardGO = TheGameManager.PlayerHands[playerIndex][deckCardIndex];
			Card pressedCard = pressedCardGO.GetComponent<Card>();

			if (!CanPressedCardBePlayed(playerIndex, deckCardIndex))
			{
				return; // Do nothing if the player has the suit, but doesn't follow suit.
			}

			if (pressedCardGO == SelectedCardGO)
			{
				RoundPlayedCards.Add(pressedCard);
				SelectedCardGO = null;

				pressedCard.PlayCard();

				// Trump is set only once per hand, by the first card of round 1.
				if ((RoundPlayedCards.Count == 1) && (RoundNumber == 1))
				{
					// The first card played in the hand sets the trump suit.
					GameObject deckGO = GameObject.Find("Deck");
					Deck deck = deckGO.GetComponent<Deck>();
					deck.SetSuitAsTrump(pressedCard.Suit);

					TheGameManager.UpdateHandInfoPanel(null, pressedCard.Suit, null);
				}

				TheGameManager.PlayerHands[playerIndex].Remove(deckCardIndex);
				TheGameManager.FanCards(playerIndex);

				// The turn advances before EvaluateRound, so the panel ends up naming the round
				// winner.
				IncrementTurnPlayerIndex();

				if (RoundPlayedCards.Count == 4)
				{
					EvaluateRound();
					if (RoundNumber == 10)
					{
						ClearPlayedCards(playerIndex, deckCardIndex);
						TheHandStateMachine.EvaluateHand();
					}
				}
			}
			else
			{
				if (SelectedCardGO != null)
				{
					SelectedCardGO.GetComponent<Card>().UnselectCard();
				}

				SelectedCardGO = pressedCardGO;
				pressedCard.SelectCard();
			}
		}
	}

	private void IncrementTurnPlayerIndex ()
	{
		// Seats run 0 to 3 and wrap from 3 to 0.
		if (TurnPlayerIndex == 3)
		{
			TurnPlayerIndex = 0;
		}
		else
		{
			TurnPlayerIndex = TurnPlayerIndex + 1;
		}
		TheGameManager.UpdateHandInfoPanel(null, null, TheGameManager.GetPlayerGO(TurnPlayerIndex).name);
	}
}
