/*
 * Forwards each click on this object's Button by invoking the onClick event of btnCloneOnClick.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CloneOnclickButton : MonoBehaviour
{
    public Button btnCloneOnClick;

    private Button btnMine;

    private void Start()
    {
        btnMine = GetComponent<Button>();
        btnMine.onClick.AddListener(() => { btnCloneOnClick.onClick.Invoke(); });
    }
}
