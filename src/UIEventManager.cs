/*
 * Sets up the Christmas event box in the menu: when XmasEventManager reports the event closed, the
 * label reads End; otherwise the button gets a click listener.
 */
using MoreMountains.Tools;
using RDG;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEventManager : MonoBehaviour
{
    public TextMeshProUGUI txtInfoBoxEventChristmas;
    public Button btnBoxEventChristmas;
    
    private void Start()
    {
        if (Singleton<XmasEventManager>.Instance.IsEventClosed())
        {
            txtInfoBoxEventChristmas.SetText("End");
        }

        else
        {
            btnBoxEventChristmas.onClick.AddListener(() =>
            {
                Debug.LogError("Open Popup Event Christmas");
            });
        }
    }
}
