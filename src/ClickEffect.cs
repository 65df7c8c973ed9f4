/*
 * Spawns a copy of mClickEffectObj inside this UI rect wherever the first touch begins or the left
 * mouse button goes down. Start caches the ratio between the rect's size and the screen's pixel
 * size, and Update uses that ratio to turn the pointer position into a position inside the rect.
 */
using UnityEngine;

public class ClickEffect : MonoBehaviour {

    public GameObject mClickEffectObj;
    private float mUiScaleW;
    private float mUiScaleH;
    private float mScreenWidth;
    private float mScreenHeight;

    void Start() {
        RectTransform rt = GetComponent<RectTransform>();
        mScreenWidth = rt.rect.width;
        mScreenHeight = rt.rect.height;
        mUiScaleW = mScreenWidth / Screen.width;
        mUiScaleH = mScreenHeight / Screen.height;
    }

    void Update() {
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0)) {

            GameObject creatObj = GameObject.Instantiate(mClickEffectObj);
            RectTransform rt = GetComponent<RectTransform>();
            // Scales the pointer position into rect units, then shifts it so it is measured from
            // the rect's centre. Example: a rect 1920 wide on a 960-pixel screen gives a scale of
            // 2, so a pointer at x 480 maps to 480*2-960 = 0.
            float X = Input.mousePosition.x * mUiScaleW - rt.rect.width / 2f;
            float Y = Input.mousePosition.y * mUiScaleH - rt.rect.height / 2f;
            RectTransform rtNew = creatObj.GetComponent<RectTransform>();
            rtNew.SetParent(rt);
            rtNew.anchoredPosition3D = new Vector3(X, Y, 0);
            rtNew.localEulerAngles = Vector3.zero;
            rtNew.localScale = Vector3.one;
            ObjKiller killer = creatObj.AddComponent<ObjKiller>();
            killer.mAliveTime = 5;
        }

    }
}
