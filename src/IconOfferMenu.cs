/*
 * Runs an auto-scrolling strip of offer icons made of three copies of one wrap of pack icons, and
 * shows one offer at a time, taken in turn from those now available. Awake clones the wrap and
 * binds each copy's packs by name. OnEnable builds the list of available offer indices and, on the
 * first enable only, shows the chosen pack in every copy. CheckShowIconOffer later moves to the
 * next offer, or hides the strip when none is available. A pack's position in rectPacks is its
 * offer index.
 */
using System.Collections.Generic;
using MoreMountains.Tools;
using ScrollSnapExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IconOfferMenu : MonoBehaviour
{
    public RectTransform rootSliderWrap;
    public RectTransform itemWrapPack;
    public ScrollSnapWrap scrollWrap;
    public RectStoreItem[] rectStoreItems;
    private int countCloneItemWrap = 3;

    [System.Serializable]
    public class RectStoreItem
    {
        public RectTransform[] rectPacks;
    }

    /// <summary>
    /// Copies 1 and 2 are clones of itemWrapPack, while slot 0 keeps the scene's own wrap. Its pack
    /// names are used to find the matching children in each clone, so rectStoreItems needs at least
    /// three entries.
    /// </summary>
    private void Awake()
    {
        int lengthPack = rectStoreItems[0].rectPacks.Length;
        for (int i = 1; i < countCloneItemWrap; i++)
        {
            RectTransform clone = Instantiate(itemWrapPack);
            clone.SetParent(rootSliderWrap);
            clone.transform.localScale = Vector3.one;

            RectTransform[] rectClone = new RectTransform[lengthPack];
            for (int j = 0; j < lengthPack; j++)
            {
                rectClone[j] = clone.FindInChildren(rectStoreItems[0].rectPacks[j].name).GetComponent<RectTransform>();
            }

            rectStoreItems[i].rectPacks = rectClone;
        }

        scrollWrap.countElementChilds = countCloneItemWrap;
        scrollWrap.SetupSnap();
    }

    private void OnEnable()
    {
        cacheIndexOffer = GetListOfferIndex();
        if (!setupFirstIconOffer)
        {
            setupFirstIconOffer = true;
            int indexNextPack = GetNextOfferIndex(cacheIndexOffer);
            for (int i = 0; i < rectStoreItems.Length; i++)
            {
                for (int j = 0; j < rectStoreItems[i].rectPacks.Length; j++)
                {
                    rectStoreItems[i].rectPacks[j].gameObject.SetActive(indexNextPack == j);
                }
            }
        }
    }

    private float timeAutoScroll;

    /// <summary>
    /// Snaps to the next wrap after every 2.5 seconds of frame time, while UpdateLerp advances the
    /// snap motion each frame.
    /// </summary>
    private void LateUpdate()
    {
        timeAutoScroll += Time.deltaTime;
        if (timeAutoScroll >= 2.5f)
        {
            timeAutoScroll = 0;
            scrollWrap.SnapToNext();
        }

        scrollWrap.UpdateLerp();
    }

    public void OnClickShowPack(int index)
    {
        Singleton<UIMenuManager>.Instance.uiShop.GetComponent<PanelShop>().cacheFunctionShowPopupOffer[index].Invoke();
    }

    private int[] cacheIndexOffer;
    private bool setupFirstIconOffer;

    /// <summary>
    /// Fixed slots: 0 is an unlocked starter pack, 1 a present Xmas event offer, 2 no premium
    /// subscription or an out-of-date one, 3 a supply pack to show. Example: an unlocked starter
    /// pack and a shown supply pack give [0, 3].
    /// </summary>
    private int[] GetListOfferIndex()
    {
        List<int> result = new List<int>();
        int counter = 0;
        if (Singleton<ShopHandler>.Instance.GetOfferInfo(OfferKind.StarterPack).state == OfferPackageState.Unlock)
        {
            result.Add(counter);
        }

        counter++;
        if (Singleton<XmasEventManager>.Instance.GetOffer() != null)
        {
            result.Add(counter);
        }

        counter++;

        if (SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription") == null ||
            SubscriptionOfferWrapper.GetSubscriptionOfferInfo("PremiumStatusSubscription").IsOutOfDateSubscription())
        {
            result.Add(counter);
        }

        counter++;

        if (SupplyOfferMechanim.IsShowSupplyPack())
        {
            result.Add(counter);
        }

        return result.ToArray();
    }

    private int cursorOffer = -1;

    /// <summary>
    /// Cycles a cursor kept across calls, so with [0, 3] successive calls return 0, 3, 0. An empty
    /// list returns -1 and leaves the cursor alone; -1 then matches no pack, so every pack is
    /// hidden.
    /// </summary>
    private int GetNextOfferIndex(int[] listOffer)
    {
        if (listOffer.Length == 0)
        {
            return -1;
        }

        cursorOffer++;
        if (cursorOffer >= listOffer.Length)
        {
            cursorOffer = 0;
        }

        return listOffer[cursorOffer];
    }

    /// <summary>
    /// Uses the list cached by the last OnEnable. Only the first wrap whose parent sits at sibling
    /// index 2 is switched to the next pack; the other wraps keep their packs.
    /// </summary>
    public void CheckShowIconOffer()
    {
        int indexNextPack = GetNextOfferIndex(cacheIndexOffer);

        if (indexNextPack != -1)
        {
            gameObject.SetActive(true);
            for (int i = 0; i < rectStoreItems.Length; i++)
            {
                if (rectStoreItems[i].rectPacks[0].transform.parent.GetSiblingIndex() == 2)
                {
                    for (int j = 0; j < rectStoreItems[i].rectPacks.Length; j++)
                    {
                        rectStoreItems[i].rectPacks[j].gameObject.SetActive(indexNextPack == j);
                    }

                    break;
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
