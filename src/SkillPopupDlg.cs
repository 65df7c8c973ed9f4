using UnityEngine;
using UnityEngine.UI;

public class SkillPopupDlg : MonoBehaviour
{
    public Image mBlock;

    void Awake()
    {
        // Clicking the block image deactivates the whole dialog object.
        EventTriggerListener.Get(mBlock.gameObject).onClick = OnCloseClick;
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
