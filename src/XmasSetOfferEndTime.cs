/*
 * Shows its GameObject with a countdown to the current Xmas offer's end, or hides it when
 * XmasEventManager has no offer.
 */
using UnityEngine;

public class XmasSetOfferEndTime : MonoBehaviour
{
    [SerializeField] private ClockCountDownToTargetDay countDown;

    private void Start()
    {
        XmasEventManager.XmasOffer xmasOffer = XmasEventManager.Instance.GetOffer();
        if (xmasOffer == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        countDown.SetTargetDate(xmasOffer.endDate);
    }
}
