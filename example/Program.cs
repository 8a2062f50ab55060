// The engine's part, in a console: loads the game's scene, starts it, hands typed clicks to it
// ("click PATH", "type TEXT") and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

Dictionary<Object, string> shown = new Dictionary<Object, string>();
InputField focused = null;

GameScene.Load();
// Each object gets Start once: SendMessage already reaches all of an object's components, so a
// repeated object would run Start twice.
Run(() => Object.FindObjectsOfType<MonoBehaviour>().Select(behaviour => behaviour.gameObject).Distinct().ToList().ForEach(go => go.SendMessage("Start")));
string line;
while ((line = Console.ReadLine()) != null)
{
	Run(() => Handle(line));
}

void Handle (string line)
{
	// Six is the length of "click ". Any other command leaves go null.
	GameObject go = line.StartsWith("click ") ? GameObject.Find(line.Substring(6)) : null;
	// Typed text goes only to the input field clicked last. Without one, the line falls through to
	// the "No active object" message.
	if (line.StartsWith("type ") && focused)
	{
		focused.text = line.Substring(5);
	}
	else if (!go)
	{
		Console.WriteLine("No active object at " + line.Substring(line.IndexOf(' ') + 1));
	}
	else if (go.GetComponent<Button>() is Button button)
	{
		// A button that is not interactable ignores the click silently.
		if (button.interactable)
		{
			button.onClick.Invoke();
		}
	}
	else if (go.GetComponent<InputField>() is InputField inputField)
	{
		focused = inputField;
	}
	else
	{
		go.SendMessage("OnMouseDown");
	}
}

// Runs a handler, printing an exception as the engine does, then prints what changed.
void Run (Action handler)
{
	try
	{
		handler();
	}
	catch (Exception e)
	{
		// GetBaseException unwraps the exception that reflection wraps around a handler reached
		// through SendMessage.
		Console.WriteLine(e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message);
	}
	string Path (Transform t) => (t.parent == null ? "" : Path(t.parent) + "/") + t.gameObject.name;
	// Inactive texts are included so that one which is hidden can be forgotten, then printed again
	// when it reappears.
	foreach (Text text in Object.FindObjectsOfType<Text>(true))
	{
		if (text.gameObject.activeInHierarchy)
		{
			Show(text, Path(text.transform), text.text);
		}
		else
		{
			shown.Remove(text); // Shown again when it comes back.
		}
	}
	GameManager gameManager = Object.FindObjectsOfType<GameManager>()[0];
	List<Card> dealt = new List<Card>();
	// Hands are null until the first deal, so nothing is listed before then.
	for (int playerIndex = 0; (playerIndex < 4) && (gameManager.PlayerHands[playerIndex] != null); playerIndex++)
	{
		List<Card> hand = gameManager.PlayerHands[playerIndex].Values.Select(cardGO => cardGO.GetComponent<Card>()).ToList();
		dealt.AddRange(hand);
		// A lifted card is the selected one.
		Show(gameManager.PlayerGOs[playerIndex], gameManager.PlayerGOs[playerIndex].name + "'s hand",
				string.Join(", ", hand.Select(card => (card.transform.position.z > 0 ? "^" : "") + card.gameObject.name)));
	}
	// The cards neither in a hand nor back on the deck lie on the table.
	Show(gameManager.TheDeck, "Table", string.Join(", ", Object.FindObjectsOfType<Card>()
			.Where(card => !dealt.Contains(card) && !card.transform.position.Equals(gameManager.TheDeck.transform.position))
			.Select(card => card.gameObject.name)));
}

void Show (Object key, string label, string text)
{
	// A key seen for the first time compares against "", so an empty text is not printed until it
	// gets content.
	if ((shown.GetValueOrDefault(key) ?? "") != text)
	{
		// Continuation lines are indented under their label.
		Console.WriteLine(label + ": " + text.Replace("\n", "\n\t"));
		shown[key] = text;
	}
}
