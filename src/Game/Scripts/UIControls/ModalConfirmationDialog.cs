/*
 * Shows a confirm/cancel dialog that is found in the scene and cached in a static field. Each
 * DisplayDialog call first clears the old listeners, so only the latest actions run, and each
 * shown button closes the dialog after running its action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ModalConfirmationDialog : MonoBehaviour {

	public Text QuestionText;
	public Button ConfirmButton;
	public Button CancelButton;
	public GameObject ModalConfirmationDialogGO;

	public static ModalConfirmationDialog TheModalConfirmationDialog;
	public static ModalConfirmationDialog Instance()
	{
		// Unity treats a destroyed object as false, so a stale reference is looked up again.
		// GameObject.Find locates only active objects, while Transform.Find also locates an
		// inactive child.
		if (!TheModalConfirmationDialog)
		{
			TheModalConfirmationDialog = GameObject.Find("ModalDialogCanvas").transform
					.Find("ModalConfirmationDialog").gameObject.GetComponent<ModalConfirmationDialog>();

			if (!TheModalConfirmationDialog)
			{
				Debug.LogError("There needs to be one active TheModalConfirmationDialog script in the scene.");
			}
		}

		return TheModalConfirmationDialog;
	}

	public void DisplayDialog (string question, string confirmButtonText, UnityAction confirmAction,
			string cancelButtonText, UnityAction cancelAction)
	{
		ModalConfirmationDialogGO.SetActive(true);

		ConfirmButton.GetComponentInChildren<Text>().text = confirmButtonText;
		ConfirmButton.onClick.RemoveAllListeners();
		ConfirmButton.onClick.AddListener(confirmAction);
		ConfirmButton.onClick.AddListener(CloseDialog);

		// A null cancel text hides the Cancel button. A null cancel action leaves Cancel only
		// closing the dialog.
		if (cancelButtonText != null)
		{
			CancelButton.gameObject.SetActive(true);
			CancelButton.GetComponentInChildren<Text>().text = cancelButtonText;
			CancelButton.onClick.RemoveAllListeners();
			if (cancelAction != null)
			{
				CancelButton.onClick.AddListener(cancelAction);
			}
			CancelButton.onClick.AddListener(CloseDialog);
		}
		else
		{
			CancelButton.gameObject.SetActive(false);
		}

		QuestionText.text = question;
	}

	public void CloseDialog ()
	{
		ModalConfirmationDialogGO.SetActive(false);
	}
}
