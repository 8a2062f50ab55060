/*
 * Builds the forty cards as children of the deck object, and for each hand shuffles them, deals
 * them into the game manager's hands and marks the trump suit. Awake must have run before
 * ShuffleAndDeal. Each shuffle reorders the card list in place, but each card keeps its creation
 * index in DeckCardIndex. That index keys the sorted hand dictionaries, so a hand always lists its
 * cards by suit, then by value.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck : MonoBehaviour
{
	private static readonly string[] Suits = { "Clubs", "Diamonds", "Hearts", "Spades" };
	private static readonly string[] FaceNames = { "Jack", "Queen", "King", "Ace" };
	private readonly List<Card> Cards = new List<Card>();

	// Makes the 40 cards, 5 to Ace of each suit.
	private void Awake ()
	{
		foreach (string suit in Suits)
		{
			for (int cardValue = 5; cardValue <= 14; cardValue++)
			{
				// Values above 10 pick a face name at value minus 11, so 11 gives Jack and 14
				// gives Ace.
				string valueName = (cardValue > 10) ? FaceNames[cardValue - 11] : cardValue.ToString();
				GameObject cardGO = new GameObject(valueName + " of " + suit);
				cardGO.transform.SetParent(transform);
				Card card = cardGO.AddComponent<Card>();
				card.Suit = suit;
				card.CardValue = cardValue;
				card.HandPoints = (cardValue == 5) ? 5 : ((cardValue == 10) || (cardValue == 14)) ? 10 : 0;
				card.DeckCardIndex = Cards.Count;
				Cards.Add(card);
			}
		}
	}

	// Shuffles the cards and deals 10 to each player, keyed by each card's deck index.
	public void ShuffleAndDeal (GameManager gameManager)
	{
		// Each position swaps with a random one at or below it; Range's upper bound is exclusive,
		// hence cardIndex + 1.
		for (int cardIndex = Cards.Count - 1; cardIndex > 0; cardIndex--)
		{
			int swapIndex = Random.Range(0, cardIndex + 1);
			(Cards[cardIndex], Cards[swapIndex]) = (Cards[swapIndex], Cards[cardIndex]);
		}
		for (int playerIndex = 0; playerIndex < 4; playerIndex++)
		{
			gameManager.PlayerHands[playerIndex] = new SortedDictionary<int, GameObject>();
		}
		for (int cardIndex = 0; cardIndex < Cards.Count; cardIndex++)
		{
			Card card = Cards[cardIndex];
			// Cards go out round-robin by shuffled position (positions 0, 4, 8 and so on to player
			// 0), so each of the four players gets 10.
			card.PlayerIndex = cardIndex % 4;
			card.PlayerName = gameManager.GetPlayerGO(card.PlayerIndex).name;
			gameManager.PlayerHands[card.PlayerIndex][card.DeckCardIndex] = card.gameObject;
		}
	}

	public void SetSuitAsTrump (string suit)
	{
		foreach (Card card in Cards)
		{
			card.Trump = (card.Suit == suit);
		}
	}
}
