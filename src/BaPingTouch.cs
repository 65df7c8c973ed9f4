/*
 * Converts pointer down, drag and up on this UI element into main-camera world positions and
 * broadcasts each one through NotificationDelegCenter under Global.BaPingTouch. Down and drag both
 * send isDown true; only up sends false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaPingTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    // Use this for initialization
    void Start()
    {

    }

    void DispatchPostion(float x, float y, bool isDown)
    {
        // Only the x and y of the converted point are used below.
        Vector3 posF = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));

        BaPingTouchData d = new BaPingTouchData();
        d.posZ = posF.x;
        d.posY = posF.y;
        d.isDown = isDown;

        NotificationDelegCenter.getInstance().dispatchEvent(Global.BaPingTouch, d);
    }

    // 手指按下
    public void OnPointerDown(PointerEventData eventData)
    {
        DispatchPostion(eventData.position.x, eventData.position.y, true);

    }

    // 手指松开
    public void OnPointerUp(PointerEventData eventData)
    {
        DispatchPostion(eventData.position.x, eventData.position.y, false);
    }

    // 拖动
    public void OnDrag(PointerEventData eventData)
    {
        DispatchPostion(eventData.position.x, eventData.position.y, true);
    }
}
