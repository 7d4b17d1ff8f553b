/*
 * Feeds a SuperScrollView LoopListView2 whose rows each hold up to mItemCountPerRow sub-items.
 * SetupScrollLoopView sizes the list in rows and registers OnGetItemByIndex, which the list view
 * calls per row to fetch a pooled row prefab, initialise it once, and give its sub-items their
 * flat item indices. JumpPanelToIndex scrolls only after at least one row has been produced.
 */
using SuperScrollView;
using UnityEngine;

public class ScrollLoopManager : MonoBehaviour
{
    public LoopListView2 mLoopListView;
    LoopListViewItem2 mLoopListViewItem2;

    [HideInInspector] public int mListItemTotalCount;

    [Header("Super Scroll Manager")] public int mItemCountPerRow = 1;
    public int totalItemCount = 3;
    public string namePrefabItem = "Item";

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void SetupScrollLoopView()
    {
        mListItemTotalCount = totalItemCount;
        // Ceiling division: 7 items with 3 per row gives 7 / 3 = 2, and the remainder 1 adds a
        // row, so 3 rows.
        int count = mListItemTotalCount / mItemCountPerRow;
        if (mListItemTotalCount % mItemCountPerRow > 0)
        {
            count++;
        }

        mLoopListView.InitListView(count, OnGetItemByIndex);
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        if (index < 0 || index >= totalItemCount)
        {
            return null;
        }

        mLoopListViewItem2 = listView.NewListViewItem(namePrefabItem);
        ScrollLoopItem itemScript = mLoopListViewItem2.GetComponent<ScrollLoopItem>();
        if (mLoopListViewItem2.IsInitHandlerCalled == false)
        {
            mLoopListViewItem2.IsInitHandlerCalled = true;
            itemScript.Init(this);
        }

        if (itemScript.mItemList != null && itemScript.mItemList.Count > 0)
        {
            for (int i = 0; i < mItemCountPerRow; ++i)
            {                
                int itemindex = index * mItemCountPerRow + i;
                // Slots past the last item are hidden: with 7 items and 3 per row, row 2 shows
                // index 6 in slot 0 and hides slots 1 and 2.
                if (itemindex >= mListItemTotalCount)
                {
                    itemScript.mItemList[i].gameObject.SetActive(false);
                    continue;
                }

                itemScript.mItemList[i].gameObject.SetActive(true);
                itemScript.mItemList[i].SetItemData(itemindex);

            }
        }
        itemScript.SetItemData(index);
        return mLoopListViewItem2;
    }

    // Method of jump to some point
    public void JumpPanelToIndex(int index, float offset)
    {
        if (mLoopListViewItem2 != null && mLoopListViewItem2.IsInitHandlerCalled == true)
        {
            mLoopListView.MovePanelToItemIndex(index, offset);
            Debug.Log("SuperScrollView " + gameObject.name + " - Jump Panel To Index: " + index);
        }
    }
}
