/*
 * One selectable tab. Init stores the owner GameObject and the tab's index and hooks a click on
 * the touch image. SetSelectedState swaps the selected and unselected images and the text colour.
 * A click on an unselected tab plays its Animation, if one exists, and sends OnTabClick with the
 * index to the owner, which TabPanel handles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TabItem : MonoBehaviour {

    public Text tabStringText;

    public Image selShow;
    public Image unSelShow;

    public Image touchImg;
    public GameObject go1;

    public Color selColor;
    public Color unSelColor;

    public float height;

    private bool curSel;

    GameObject mOwner;

    int index;

    void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // The height comes from the inspector value, which GetTabHeight also returns.
        rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }
	// Use this for initialization
	void Start () {
	
	}

    public void Init(string name, int index, GameObject owner, bool changeName = true)
    {
        mOwner = owner;
        this.index = index;
        if (changeName == true)
            tabStringText.text = name;
        
        if (go1 != null)
        {
            go1.SetActive(false);
        }
        // Every tab starts unselected with its flag object hidden.
        SetSelectedState(false);
        EventTriggerListener.Get(touchImg.gameObject).onClick = OnClick;
    }

    public void SetFlag(bool visible)
    {
        if (go1)
        {
            go1.SetActive(visible);
        }
    }

    public void SetSelectedState(bool isSel)
    {
        curSel = isSel;
        selShow.gameObject.SetActive(isSel);
        unSelShow.gameObject.SetActive(!isSel);
        tabStringText.color = isSel ? selColor : unSelColor;

        if (isSel)
        {
            // Moving the selected tab to the end of the sibling order draws it above the other
            // tabs; unselected tabs move to the front.
            this.transform.SetAsLastSibling();
        }
        else
        {
            this.transform.SetAsFirstSibling();
        }
    }

    public float GetTabHeight()
    {
        return height;
    }

    void OnClick(GameObject go)
    {
        // Clicking the tab that is already selected does nothing.
        if (curSel)
        {
            return;
        }
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Play();
        }

        if (mOwner != null)
        {
            // SendMessage calls OnTabClick on any component of the owner object that defines it.
            mOwner.SendMessage("OnTabClick", index);

        }
    }
	// Update is called once per frame
	void Update () {
	
	}

}
