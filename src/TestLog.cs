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
        // While false, the loaded scene is held back and progress stops at 0.9; activation is
        // allowed once it gets there, so the load completes.
        async.allowSceneActivation =false;
        while (async.progress < 0.9f)
            yield return null;
        async.allowSceneActivation = true;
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
