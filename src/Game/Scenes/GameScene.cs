// What the Unity scene file would hold, built in code since scene files are not written here.
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// Seats by player index: player 1 at the bottom, then right, top and left. Partners at even
	/// and odd indices sit opposite. Card.PlayCard moves a card to half its player's seat.
	/// </summary>
	private static readonly Vector3[] Seats = { new Vector3(0, -4, 0), new Vector3(4, 0, 0), new Vector3(0, 4, 0), new Vector3(-4, 0, 0) };

	// Destroys the scene loaded before and builds this one.
	public static void Load ()
	{
		// Includes inactive objects, so a second Load, as each test makes, starts from an empty
		// scene.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>(true))
		{
			Object.Destroy(go);
		}

		// Object names here are the ones GameObject.Find looks up, in the tests and in
		// Card.PlayCard, so renaming one breaks those lookups.
		InputNameDialog inputNameDialog = Add<InputNameDialog>("InputNameDialog", Add("InputNameCanvas", null));
		inputNameDialog.InputNameDialogGO = inputNameDialog.gameObject;
		AddText("PromptText", inputNameDialog.transform, "Enter a player's name");
		inputNameDialog.NameInputField = Add<InputField>("NameInputField", inputNameDialog.transform);
		inputNameDialog.OKButton = AddButton("OKButton", inputNameDialog.transform, "OK");
		// Hidden until GameManager's Start displays it.
		inputNameDialog.gameObject.SetActive(false);

		ModalConfirmationDialog dialog = Add<ModalConfirmationDialog>("ModalConfirmationDialog", Add("ModalDialogCanvas", null));
		dialog.ModalConfirmationDialogGO = dialog.gameObject;
		dialog.QuestionText = Add<Text>("QuestionText", dialog.transform);
		dialog.ConfirmButton = AddButton("ConfirmButton", dialog.transform, "");
		dialog.CancelButton = AddButton("CancelButton", dialog.transform, "");
		dialog.gameObject.SetActive(false);

		// GameManager's Start sees the dialogs, which are already built when it runs.
		GameManager gameManager = Add<GameManager>("GameManager", null);
		gameManager.Team1NameText = AddText("Team1NameText", gameManager.transform, "Team 1");
		gameManager.Team1ScoreText = AddText("Team1ScoreText", gameManager.transform, "0");
		gameManager.Team2NameText = AddText("Team2NameText", gameManager.transform, "Team 2");
		gameManager.Team2ScoreText = AddText("Team2ScoreText", gameManager.transform, "0");
		Transform gameInfoPanel = Add("GameInfoPanel", gameManager.transform);
		gameManager.GameInfoPanelGO = gameInfoPanel.gameObject;
		gameManager.TeamBidText = Add<Text>("TeamBidText", gameInfoPanel);
		gameManager.TrumpSuitText = Add<Text>("TrumpSuitText", gameInfoPanel);
		gameManager.TurnPlayerText = Add<Text>("TurnPlayerText", gameInfoPanel);
		gameInfoPanel.gameObject.SetActive(false);
		// AddComponent runs Deck's Awake at once, so the forty cards exist under the deck from
		// here on.
		gameManager.TheDeck = Add<Deck>("Deck", null);

		for (int playerIndex = 0; playerIndex < 4; playerIndex++)
		{
			// Named "Player 1" to "Player 4" until NameEntered renames each object to the typed
			// name.
			PlayerConnectionObject player = Add<PlayerConnectionObject>("Player " + (playerIndex + 1), null);
			player.transform.position = Seats[playerIndex];
			player.PlayerIndex = playerIndex;
			// Even indices join the first team's name and odd ones the second. The text is copied
			// now as a string, so it won't follow later edits.
			player.Team = ((playerIndex % 2 == 0) ? gameManager.Team1NameText : gameManager.Team2NameText).text;
			player.TheGameManager = gameManager;
			gameManager.PlayerGOs[playerIndex] = player.gameObject;
			Transform bidPanel = Add("BidPanel", player.transform);
			player.BidPanelGO = bidPanel.gameObject;
			player.BidInfoText = Add<Text>("BidInfoText", bidPanel);
			player.BidInputField = Add<InputField>("BidInputField", bidPanel);
			player.BidButton = AddButton("BidButton", bidPanel, "Bid");
			player.BidButton.onClick.AddListener(player.BidPressed);
			player.PassButton = AddButton("PassButton", bidPanel, "Pass");
			player.PassButton.onClick.AddListener(player.PassPressed);
			// Bid panels start hidden and are shown during bidding.
			bidPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A null parent makes a root object.
	/// </summary>
	private static Transform Add (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		return go.transform;
	}

	/// <summary>
	/// AddComponent calls the component's Awake before returning, so Awake cannot see any field the
	/// caller sets afterwards.
	/// </summary>
	private static T Add<T> (string name, Transform parent) where T : Component, new()
	{
		return Add(name, parent).gameObject.AddComponent<T>();
	}

	private static Text AddText (string name, Transform parent, string text)
	{
		Text textComponent = Add<Text>(name, parent);
		textComponent.text = text;
		return textComponent;
	}

	private static Button AddButton (string name, Transform parent, string label)
	{
		Button button = Add<Button>(name, parent);
		// The label is a child named "Text", reachable as, for example, "CancelButton/Text".
		AddText("Text", button.transform, label);
		return button;
	}
}
