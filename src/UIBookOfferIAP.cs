/*
 * Popup that shows offer pages as a flipping book. Open activates each page 0.16 s apart. NextPage
 * and PrevPage play flip animator states and move pages between the orderBack and orderFront
 * parents to change draw order. TouchSwipe sorts single-touch swipes by direction and logs it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIBookOfferIAP : Popup
{
	public RectTransform orderBack;
	public RectTransform orderFront;
	private float delayFlip = 1f;

	public bool flagRunningFlip = false;
	public List<Animator> lstAnimatorBookOffer;
	public int currentPage = 0;
	private int maxPage = 0;

	private Vector3 firstTouchPosition;
	private Vector3 lastTouchPosition;
	private float dragDistance;

	void Start()
	{
		maxPage = lstAnimatorBookOffer.Count;
		// Integer arithmetic: a screen 1920 high gives a 288-pixel swipe threshold.
		dragDistance = Screen.height * 15 / 100;
	}

	public override void Open()
	{
		base.Open();
		StartCoroutine(TimerAnimatorBookOffer());
	}

	public override void Close()
	{
		base.Close();
		for (var a = 0; a < maxPage; a++)
		{
			lstAnimatorBookOffer[a].gameObject.SetActive(false);
		}
	}

	public void NextPage()
	{
		// The last page cannot flip forward; with three pages, NextPage does nothing at page 2.
		if (currentPage != maxPage - 1)
		{
			lstAnimatorBookOffer[currentPage].Play("FlipPrev");
			// The index is copied because currentPage is incremented before the delayed callback
			// runs.
			var flippedPage = currentPage;
			DOVirtual.DelayedCall(delayFlip, () =>
			{
				// The page moves behind only after delayFlip (1 s), so it stays in front while it
				// flips; a page that PrevPage has brought back meanwhile stays in front.
				if (currentPage <= flippedPage)
					return;
				lstAnimatorBookOffer[flippedPage].transform.SetParent(orderBack);
				lstAnimatorBookOffer[flippedPage].transform.localScale = Vector3.one;
			});
			currentPage += 1;
		}
	}

	public void PrevPage()
	{
		if (currentPage != 0)
		{
			// Decrementing first makes the page before the current one flip back; it is moved to
			// the front at once so it draws over the others.
			currentPage -= 1;
			lstAnimatorBookOffer[currentPage].Play("FlipNext");
			lstAnimatorBookOffer[currentPage].transform.SetParent(orderFront);
			// Scale is reset after reparenting, since SetParent keeps world scale and can change
			// the local scale.
			lstAnimatorBookOffer[currentPage].transform.localScale = Vector3.one;
		}
	}

	public void ClosePopup()
	{
		ZUIManager.Instance.Back();
	}

	IEnumerator TimerAnimatorBookOffer()
	{
		for (var i = 0; i < maxPage; i++)
		{
			lstAnimatorBookOffer[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.16f);
		}
	}

	void TouchSwipe()
	{
		if (Input.touchCount == 1)
		{
			var touch = Input.GetTouch(0);

			if (touch.phase == TouchPhase.Began)
			{
				firstTouchPosition = touch.position;
				lastTouchPosition = touch.position;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				lastTouchPosition = touch.position;
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				lastTouchPosition = touch.position;

				// A swipe counts only if the finger moved past dragDistance on either axis.
				if (Mathf.Abs(lastTouchPosition.x - firstTouchPosition.x) > dragDistance || Mathf.Abs(lastTouchPosition.y - firstTouchPosition.y) > dragDistance)
				{
					// A swipe is treated as horizontal only when the x movement is larger than the
					// y movement, and only while flagRunningFlip is false.
					if (Mathf.Abs(lastTouchPosition.x - firstTouchPosition.x) > Mathf.Abs(lastTouchPosition.y - firstTouchPosition.y) && !flagRunningFlip)
					{
						flagRunningFlip = true;
						if (lastTouchPosition.x > firstTouchPosition.x)
						{
							Debug.Log("Right Swipe");
						}
						else
						{
							Debug.Log("Left Swipe");
						}
					}
				}
			}
		}
	}
}
