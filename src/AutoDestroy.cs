using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float destroyTime;
    float mTimer;
	public bool autoDestroy =true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (autoDestroy)
        {
            // The timer accumulates only while autoDestroy is on; switching it off pauses the
            // timer rather than resetting it.
            mTimer += Time.deltaTime;

            // The object is destroyed once the elapsed time passes destroyTime, on the first frame
            // it is strictly greater.
            if (mTimer > destroyTime)
            {
                Destroy(gameObject);
            }
        }
	}
}
