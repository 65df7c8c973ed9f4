/*
 * Moves an icon from where it sits toward a target point while shrinking it toward half scale,
 * then destroys it. FlyItem sets the sprite, native size and target but leaves the icon still;
 * StartFly must be called afterwards before Update moves it. Each frame eases position and scale
 * by mSmoothing × deltaTime, so the motion slows as it nears its goal.
 */
using UnityEngine;
using UnityEngine.UI;

public class GainFlyItem : MonoBehaviour
{
    public Image mIcon;

    private Vector2 mTargetPoint;

    private bool mFlying;

    
    public float mSmoothing = 5.0f;
    
    public void FlyItem(Sprite sprite, Vector2 point)
    {
        mTargetPoint = new Vector2(point.x, point.y);
        mIcon.sprite = sprite;
        mIcon.SetNativeSize();
        mFlying = false;
        
    }

    public void StartFly()
    {
        mFlying = true;
    }

    private void Update()
    {
        if(mFlying)
        {
            float x = Mathf.Lerp(transform.position.x, mTargetPoint.x, mSmoothing * Time.deltaTime);
            float y = Mathf.Lerp(transform.position.y, mTargetPoint.y, mSmoothing * Time.deltaTime);

            transform.position = new Vector3(x, y, transform.position.z);
            
            float scaleX = Mathf.Lerp(transform.localScale.x, 0.5f, mSmoothing * Time.deltaTime);
            float scaleY = Mathf.Lerp(transform.localScale.y, 0.5f, mSmoothing * Time.deltaTime);
            transform.localScale = new Vector3(scaleX, scaleY, transform.localScale.z);

            // The scale lerp closes in on 0.5 and need not reach it, so the flight ends at 0.51;
            // the icon can still be short of the target point. An icon that starts below 0.51 is
            // destroyed on its first flying frame.
            if(transform.localScale.x < 0.51f)
            {
                //结束飞行
                mFlying = false;

                GameObject.Destroy(gameObject);
            }
        }
        
    }

}
