/*
 * Resizes rectTarget's width to fit the text's preferred width. This happens through SetAutoSize,
 * which is also an inspector button, or, when isWatchSizeDynamic is set, from LateUpdate whenever
 * the preferred width changes.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class ResizeRectWithTextMesh : MonoBehaviour
{
    public bool isWatchSizeDynamic;
    public Vector2 offset;
    public RectTransform rectTarget;
    public TextMeshProUGUI textMeshPro;

    private float tempPreferWidth = -1;

    private void LateUpdate()
    {
        if (isWatchSizeDynamic)
        {
            if (tempPreferWidth != textMeshPro.preferredWidth)
            {
                tempPreferWidth = textMeshPro.preferredWidth;
                SetAutoSize();
            }
        }
    }
    
    [ButtonAttribute]
    public void SetAutoSize()
    {
        float tempWidth = GetWidth(textMeshPro);
        Vector2 sizeDelta = new Vector2(tempWidth, rectTarget.sizeDelta.y);
        // A zero preferred width gets no offset, so the rect's width becomes 0 rather than
        // offset.x.
        if (tempWidth != 0)
        {
            sizeDelta += offset;
        }

        rectTarget.sizeDelta = sizeDelta;
    }

    public float GetWidth(TextMeshProUGUI mesh)
    {
        return mesh.preferredWidth;
    }
}
