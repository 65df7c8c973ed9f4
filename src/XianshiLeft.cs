/*
 * Counts down the player's shared XianshiTime by frame time and shows it as hours, minutes and
 * seconds, stopping once it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class XianshiLeft : MonoBehaviour
{
    public Text mTimeLeft;
    private bool mStart;

	// Use this for initialization
	void Start ()
    {
        mStart = true;
	}
	
    private void Display(float time)
    {
        // For 3725.4 seconds: truncated to 3725, that is 1 hour with 125 seconds left, or 2
        // minutes and 5 seconds, shown as 01:02:05.
        int h = (int)time / 3600;
        int secInHour = (int)time % 3600;
        int min = secInHour / 60;
        int sec = secInHour % 60;

        Color c = Color.green;

        // The last hour, from 3600 seconds down, is shown in red.
        if (time <= 3600f)
        {
            c = Color.red;
        }

        mTimeLeft.color = c;
        mTimeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", h, min, sec);
    }

	// Update is called once per frame
	void Update ()
    {
        if (!mStart)
        {
            return;
        }

	    // A value already below zero is never shown or changed.
	    if (PlayerSelf.Instance.XianshiTime >= 0f)
        {
            PlayerSelf.Instance.XianshiTime -= Time.deltaTime;
            PlayerSelf.Instance.XianshiTime = Mathf.Max(0f, PlayerSelf.Instance.XianshiTime);

            Display(PlayerSelf.Instance.XianshiTime);

            if (PlayerSelf.Instance.XianshiTime <= 0f)
            {
                mStart = false;
            }
        }
	}
}
