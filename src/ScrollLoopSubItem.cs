/*
 * Base for one cell inside a ScrollLoopItem row; it stores the flat item index the manager
 * assigns.
 */
using SuperScrollView;
using UnityEngine;
using Sirenix.OdinInspector;


public class ScrollLoopSubItem : MonoBehaviour
{
    [ReadOnly] public int mItemDataIndex = -1;

    public virtual void Init(ScrollLoopManager input)
    {
        
    }

    public virtual void SetItemData(int itemIndex)
    {
        mItemDataIndex = itemIndex;
    }
}
