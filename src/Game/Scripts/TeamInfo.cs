using System.Collections.Generic;

public class TeamInfo
{
	public string Name;
	public int WinningBid;
	public bool BidThisRound;
	public int GameScore;
	public List<int> HandPointsList = new List<int>(); // One entry a hand, the last is the current hand.

	public void AddRoundPointsToCurrentHand (int points)
	{
		// Requires an entry; StartHand adds one for each hand.
		HandPointsList[HandPointsList.Count-1] = HandPointsList[HandPointsList.Count-1] + points;
	}
}
