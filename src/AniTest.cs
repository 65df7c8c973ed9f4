using UnityEngine;

public class AniTest : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector; the component runs no per-frame logic.
    /// </summary>
    public Animation ani;
    // Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update ()
    {
       
    }
}
