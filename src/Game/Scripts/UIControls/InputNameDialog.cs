/*
 * Shows and hides a name-entry dialog that is found in the scene and cached in a static field.
 * DisplayDialog replaces the OK button's listeners with the given action. That action does not
 * close the dialog, so the caller must call CloseDialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InputNameDialog : MonoBehaviour
{
	public InputField NameInputField;
	public Button OKButton;
	public GameObject InputNameDialogGO;

	public static InputNameDialog TheInputNameDialog;
	public static InputNameDialog Instance()
	{
		if (!TheInputNameDialog)
		{
			TheInputNameDialog = GameObject.Find("InputNameCanvas").transform
					.Find("InputNameDialog").gameObject.GetComponent<InputNameDialog>();

			if (!TheInputNameDialog)
			{
				Debug.LogError("There needs to be one active TheInputNameDialog script in the scene.");
			}
		}

		return TheInputNameDialog;
	}

	public void DisplayDialog (UnityAction okAction)
	{
		InputNameDialogGO.SetActive(true);
		OKButton.onClick.RemoveAllListeners();
		OKButton.onClick.AddListener(okAction);
	}

	public void CloseDialog ()
	{
		InputNameDialogGO.SetActive(false);
	}
}
