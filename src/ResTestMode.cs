/*
 * Keeps one persistent instance that passes gold, diamond and experience amounts entered in its
 * fields to GameBrain. Each field is then reset to zero, so each amount is added only once.
 */
using UnityEngine;

public class ResTestMode : MonoBehaviour
{
    public static ResTestMode Instance { get { return instance; } }
    private static ResTestMode instance;

    public int GoldAdd;
    public int DiamondAdd;
    public int ExpAdd;
    public bool GuideSwitch;

    void Awake()
    {
        // A later duplicate destroys its own game object, leaving the first instance in place.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (GoldAdd != 0)
	    {
	        GameBrain.Instance.AddGold(GoldAdd);
	        GoldAdd = 0;
	    }
	    if (DiamondAdd != 0)
	    {
	        GameBrain.Instance.AddDiamonds(DiamondAdd);
	        DiamondAdd = 0;
	    }
	    if (ExpAdd != 0)
	    {
	        GameBrain.Instance.AddExpToCur(ExpAdd);
	        ExpAdd = 0;
	    }
	}
}
