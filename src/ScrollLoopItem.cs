/*
 * Base for one row prefab in the loop list. It caches its RectTransform, passes Init from
 * ScrollLoopManager on to each ScrollLoopSubItem in mItemList, and records which row index it
 * currently shows.
 */
using SuperScrollView;
using UnityEngine;
using Sirenix.OdinInspector;


public class ScrollLoopItem : MonoBehaviour
{
    [HideInInspector] public RectTransform rectItemScrollLoop;

    public System.Collections.Generic.List<ScrollLoopSubItem> mItemList = new System.Collections.Generic.List<ScrollLoopSubItem>();
    [ReadOnly] public int mItemDataIndex = -1;


    public virtual void Awake()
    {
        rectItemScrollLoop = GetComponent<RectTransform>();
    }

    public virtual void Init(ScrollLoopManager input)
    {
        if (mItemList != null && mItemList.Count > 0)
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                mItemList[i].Init(input);
            }
        }
    }

    public virtual void SetItemData(int itemIndex)
    {
        mItemDataIndex = itemIndex;
    }
}
