using UnityEngine;
using System.Collections;

public class TestLog : MonoBehaviour {
    AsyncOperation async;
	void Awake () {
        // Keeps this logger alive through the load, so Update keeps reporting progress.
        DontDestroyOnLoad(this.gameObject);
	}
	
	// Use this for initialization
	void Start () {	
        StartCoroutine(changescene());
	}

    IEnumerator changescene()
    {
        async = Application.LoadLevelAsync("Test2");
        // While false, the loaded scene is held back and progress stops at 0.9 until activation is
        // allowed.
        async.allowSceneActivation =false;
        yield return async;
        Debug.Log("Loading complete");
    }
	// Update is called once per frame
	void Update () {
        if (async!= null)
        {
            Debug.Log("Load progress "+async.progress);
        }
	}
}
