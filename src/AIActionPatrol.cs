using UnityEngine;

/// <summary>
/// Has no behaviour; unlike the AIAction types it is a component, not a queued action.
/// </summary>
public class AIActionPatrol : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
