using UnityEngine;

public class Card : MonoBehaviour
{
	public string Suit;
	public int CardValue; // 5 to 14, Ace high.
	public int HandPoints; // A 5 is worth 5, a 10 and an Ace 10 each.
	public bool Trump;
	public int PlayerIndex;
	public string PlayerName;
	public int DeckCardIndex;

	public void SelectCard ()
	{
		SetHeight(1);
	}

	public void UnselectCard ()
	{
		SetHeight(0);
	}

	// Moves the card halfway from its player's seat to the table's centre.
	public void PlayCard ()
	{
		// PlayerName is the player object's name, so Find reaches the player's seat.
		transform.position = GameObject.Find(PlayerName).transform.position * 0.5f;
	}

	/// <summary>
	/// Height is z: 1 marks the selected card and 0 the rest, which is how a lifted card shows.
	/// </summary>
	private void SetHeight (float height)
	{
		Vector3 position = transform.position;
		transform.position = new Vector3(position.x, position.y, height);
	}

	private void OnMouseDown ()
	{
		GameObject.Find("GameManager").GetComponent<GameManager>().CardPressed(PlayerIndex, DeckCardIndex);
	}
}
