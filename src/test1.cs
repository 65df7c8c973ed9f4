using UnityEngine;

public class test1 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The class holds no state; Sell takes a flag and returns at once.
    /// </summary>
    public void Sell(int flag)
    {

    }
}
