using UnityEngine;
using UnityEngine.UI;

// A player's object at the table; its name is the player's name.
public class PlayerConnectionObject : MonoBehaviour
{
	public string Team;
	public int PlayerIndex;
	public GameManager TheGameManager;
	public GameObject BidPanelGO;
	public Text BidInfoText;
	public InputField BidInputField;
	public Button BidButton;
	public Button PassButton;

	private int CurrentBid; // The next bid must exceed it.

	public void ActivateBidPanel (bool activate)
	{
		BidPanelGO.SetActive(activate);
	}

	public void InitializeBidPanel ()
	{
		BidInputField.text = "";
	}

	public void UpdateBidDialog (string bidInfoText, int currentBid, bool waitForTurn)
	{
		BidInfoText.text = bidInfoText;
		CurrentBid = currentBid;
		// Both buttons are locked while the player waits for his turn.
		BidButton.interactable = !waitForTurn;
		PassButton.interactable = !waitForTurn;
	}

	// Bids the number typed when it is a multiple of 5, from 50 to 100, above the current bid.
	public void BidPressed ()
	{
		int bid;
		// Rejected input is ignored silently. After a bid of 60, 52 fails as not a multiple of 5,
		// 60 fails as not above it, and 65 passes.
		if (int.TryParse(BidInputField.text, out bid) && (bid % 5 == 0) && (bid >= 50) && (bid <= 100) && (bid > CurrentBid))
		{
			TheGameManager.Bid(PlayerIndex, bid);
		}
	}

	public void PassPressed ()
	{
		// A bid of -1 means a pass.
		TheGameManager.Bid(PlayerIndex, -1);
	}
}
