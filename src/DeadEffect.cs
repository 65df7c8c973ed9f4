/*
 * On start, scatters the object's children: each child with a Rigidbody is raised by 1 to 2 units,
 * spun about x, and thrown upward with a random sideways speed.
 */
using UnityEngine;

public class DeadEffect : MonoBehaviour {
	public bool right = false;

    void Start () {
		for(int i = 0;i < transform.childCount;i++){
			Rigidbody rigidbody = transform.GetChild(i).gameObject.GetComponent<Rigidbody>();
			if(rigidbody != null){
                transform.GetChild(i).gameObject.transform.position += new Vector3(0,2 * Random.Range(0.5f,1.0f), 0);
                rigidbody.AddTorque(new Vector3(Random.Range(80f,160f) ,0, 0));
				// Integer Random.Range excludes its maximum, so the y speed is 8 to 15 and the z
				// speed is -6 to 5.
				rigidbody.velocity = new Vector3(0f, Random.Range(8,16), Random.Range(0,12) - 6);
			}
		}
    }
    void Update()
    {

	}
}
