/*
 * Sets the description and value labels together; the notification manager uses it for quest name
 * and progress.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class QuestNotification : MonoBehaviour
{
	public TextMeshProUGUI txtDescription;
	public TextMeshProUGUI txtValueNotification;

	public void SetInfo(string txtDescriptionInput, string txtValueInput)
	{
		txtDescription.SetText(txtDescriptionInput);
		txtValueNotification.SetText(txtValueInput);
	}
}
