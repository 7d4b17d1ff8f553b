/*
 * Shows one tab of a button group as selected. The chosen index gets the active image and text
 * colour, and every other index gets the deactive ones, with the four arrays matched by index.
 * Start may open openFirstIndex first, then binds each button to OpenNavTab.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GroupNavTabSelect : MonoBehaviour
{
    public bool isOpenFirst;
    public int openFirstIndex;
    public Color colorTextActive;
    public Color colorTextDeactive;
    public Button[] btnOpenNavTab;
    public GameObject[] imgTabActive;
    public GameObject[] imgTabDeactive;
    public TextMeshProUGUI[] textTab;
    private int tempIndex = -1;

    private void Start()
    {
        if (isOpenFirst)
        {
            OpenNavTab(openFirstIndex);
        }

        for (int i = 0; i < btnOpenNavTab.Length; i++)
        {
            // Per-iteration copy so each listener keeps its own index.
            int index = i;
            btnOpenNavTab[index].onClick.AddListener(() => { OpenNavTab(index); });
        }
    }

    public void OpenNavTab(int index)
    {
        // tempIndex starts at -1, so the first call always applies; repeating the current index
        // does nothing.
        if (tempIndex != index)
        {
            tempIndex = index;
            for (int i = 0, total = imgTabActive.Length; i < total; i++)
            {
                if (index == i)
                {
                    textTab[i].color = colorTextActive;
                    imgTabActive[i].SetActive(true);
                    imgTabDeactive[i].SetActive(false);
                }
                else
                {
                    textTab[i].color = colorTextDeactive;
                    imgTabActive[i].SetActive(false);
                    imgTabDeactive[i].SetActive(true);
                }
            }
        }
    }
}
