using DG.Tweening;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

/// <summary>
/// A short message that pops up over the menu ("Aircraft Selected") and hides itself.
/// </summary>
public class PopupBounce : Singleton<PopupBounce>
{
    public GameObject popupBounce;
    public TextMeshProUGUI txtContent;

    private const float TIME_SHOW = 1.5f;
    private int countShow;

    /// <summary>
    /// Shows content for TIME_SHOW seconds; a newer message restarts the time.
    /// </summary>
    public void SetContentPopupBounce(string content)
    {
        txtContent.SetText(content);
        popupBounce.SetActive(true);
        int show = ++countShow;
        DOVirtual.DelayedCall(TIME_SHOW, () =>
        {
            if (show == countShow)
            {
                popupBounce.SetActive(false);
            }
        });
    }
}
