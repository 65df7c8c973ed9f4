/*
 * Animates a dropped item. It pops upward, then once falling it homes in on the currently
 * controlled partner and is destroyed with a pickup effect when within one unit. Its collider
 * stays off during the rise, so it cannot hit anything until its vertical speed stops being
 * positive.
 */
using UnityEngine;

public class DropsEffect : MonoBehaviour {
    private int count = 20;

    private Collider mCollider = null;

    private bool mDropUp = false;
    private bool m_IsComplete = false;
    //物品上升

    private float speed = 6f;
    //发送飘动

    void Awake()
    {
        //只设置物品自身碰撞
        GetComponent<Collider>().enabled = false;
    }
	void Start () {
        gameObject.transform.position += new Vector3(0, Random.Range(1.5f, 2.0f), 0);
        gameObject.GetComponent<Rigidbody>().AddTorque(new Vector3(Random.Range(40f, 60f), 0, 0));
        // Range(3, 5) gives 3 or 4, so the y speed is 9 or 12, and the z speed is -3 to 2.
        gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, Random.Range(3, 5)*3f, Random.Range(0, 6) - 3);
        mDropUp = true;
	}
    void OnCollisionEnter(Collision collisionInfo)
    {
        //检测是否与DropsTrigger碰撞
        if (collisionInfo.collider.name.Equals("DropsTrigger"))
        {
            // Touching an object named DropsTrigger puts the body to sleep and turns its collider
            // off again.
            mCollider = collisionInfo.collider;
            gameObject.GetComponent<Rigidbody>().Sleep();
            gameObject.GetComponent<Collider>().enabled = false;
            m_IsComplete = false;
        }
    }
    void completeCallback()
    {
        DestroyImmediate(gameObject);
    }
	void Update () {
        if(mDropUp)
        {
            // When the rise ends the collider is re-enabled, and homing starts on the same frame.
            if(GetComponent<Rigidbody>().velocity.y <= 0)
            {
                mDropUp = false;
                GetComponent<Collider>().enabled = true;
            }
        }

        if (mDropUp)
            return;

        if (m_IsComplete)
            return;

        Partner partner = RoleUtility.GetCurControlPartner();

        if(partner != null && partner.mRoleControl != null)
        {
            // The target is half a unit above the partner's position.
            Vector3 point = partner.mRoleControl.transform.position + Vector3.up * 0.5f;
            if (Vector3.Distance(transform.position, point) <= 1.0f)
            {
                var battle = ToolUtility.GetBattleScene();
                if(battle != null)
                    battle.PropsGainEffect(transform.position, "get_fx");

                gameObject.SetActive(false);
                DestroyImmediate(gameObject);
                m_IsComplete = true;
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
                // Speed grows by one each frame, so the item closes in faster the longer it
                // chases. After 20 chasing frames gravity is turned off so it stops falling away
                // from the target.
                speed ++;
                count--;
                if (count == 0)
                {
                    gameObject.GetComponent<Rigidbody>().useGravity = false;
                }
            }
        }
        else
        {
            // With no controlled partner, the item is removed at once.
            gameObject.SetActive(false);
            DestroyImmediate(gameObject);
            m_IsComplete = true;
        }
	}
}
