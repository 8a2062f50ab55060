// A state of a hand: it takes the players' bids and card clicks.
interface IPlayHandState_200Game
{
	void Bid (int playerIndex, int bid);
	/// <summary>
	/// deckCardIndex is the card's Deck index, which is also its key in a hand.
	/// </summary>
	void CardPressed (int playerIndex, int deckCardIndex);
}
