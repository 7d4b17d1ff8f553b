using System.Collections.Generic;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The popup that opens containers already won or paid for, one per tap of btnOpenContainer. A
/// container's index is its row in the shop's container list. Containers of further rows wait in
/// the store and follow in the order they were added; once all are opened the tap closes the
/// popup.
/// </summary>
public class PopupReceiveRewardContainer : MonoBehaviour
{
    public TextMeshProUGUI txtNameContainer;
    public TextMeshProUGUI txtAmountContainer;
    public TextMeshProUGUI txtRewards;
    public Button btnOpenContainer;

    private int indexContainer;
    private int amountContainer;
    private Queue<KeyValuePair<int, int>> storeNextIndexContainer = new Queue<KeyValuePair<int, int>>();

    void Awake()
    {
        btnOpenContainer.onClick.AddListener(OpenContainer);
    }

    /// <summary>
    /// Shows amount containers of row indexContainer, dropping any left from an earlier open.
    /// </summary>
    public void ForceOpenShop(int indexContainer, int amount)
    {
        storeNextIndexContainer.Clear();
        txtRewards.SetText(string.Empty);
        SetupContainer(indexContainer, amount);
    }

    /// <summary>
    /// Queues amount containers of row indexContainer after those shown now.
    /// </summary>
    public void AddStoreNextIndexContainer(int indexContainer, int amount)
    {
        storeNextIndexContainer.Enqueue(new KeyValuePair<int, int>(indexContainer, amount));
    }

    private void SetupContainer(int index, int amount)
    {
        indexContainer = index;
        amountContainer = amount;
        txtNameContainer.SetText(Singleton<ShopHandler>.Instance.GetListComboInShop()[index].Name);
        txtAmountContainer.SetText("x{0}", amountContainer);
    }

    private void OpenContainer()
    {
        if (amountContainer <= 0)
        {
            ZUIManager.Instance.Back();
            return;
        }

        // OpenCombo grants the rewards it draws.
        List<ItemRewardData> rewards = Singleton<ShopHandler>.Instance.OpenCombo(indexContainer);
        amountContainer--;
        string textRewards = string.Empty;
        foreach (ItemRewardData reward in rewards)
        {
            textRewards += string.Format("+{0} {1}\n", reward.amount, reward.kind);
        }

        txtRewards.SetText(textRewards);

        if (amountContainer == 0 && storeNextIndexContainer.Count > 0)
        {
            KeyValuePair<int, int> next = storeNextIndexContainer.Dequeue();
            SetupContainer(next.Key, next.Value);
        }
        else
        {
            txtAmountContainer.SetText("x{0}", amountContainer);
        }
    }
}
