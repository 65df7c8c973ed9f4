/*
 * Drives the online-time gift countdown label. fresh reads the gift step and stored timer from
 * PlayerSelf. When no time is left it stops OnlineTimer and shows the claim text; when time is
 * left it arms OnlineTimer and sets needClick; a step missing from DataCache.timeGiftMap is reset
 * to -1 and saved. While needClick is set, Update polls OnlineTimer about ten times a second and
 * redraws minutes and seconds. On reaching zero it clears the stored timer, calls fresh again and
 * saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineSumTime : MonoBehaviour
{

    public Text timeCountdown;

    private float secondsLeft = 0.0f;

    public bool needClick = false;

    private float pollElapsed = 0;

    public static  UIOnlineSumTime Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        fresh();
    }
    public  void  fresh()
    {
       
        int curOnlineStep = PlayerSelf.Instance.mNewActivityOnlineGiftStep;
        int timer = PlayerSelf.Instance.mCurOnlineGiftTimer;
        // Step -1 shows the red message and stops polling; the lookup below still runs with -1.
        if(curOnlineStep == -1)
        {
            timeCountdown.text = "<color=#FF0000FF>明天再领</color>";
            needClick = false;
        }
         DatatimeGift giftItem;
         if (DataCache.timeGiftMap.TryGetValue(curOnlineStep, out giftItem))
        {
            // Zero or negative means the gift is ready, so the countdown is stopped rather than
            // re-armed.
            if (timer <= 0)
            {
                OnlineTimer.instance.Stop();
                needClick = false;
                timeCountdown.text = "<color=#00FF00FF>领取奖励</color>";
            }
            else
            {
                needClick = true;
                secondsLeft = timer;
                OnlineTimer.instance.Ready(secondsLeft);
                // Fractions are dropped; for example, a timer of 125 shows 02:05.
                int timeGap = Mathf.FloorToInt(secondsLeft);
                int minutes = timeGap / 60;
                int seconds = timeGap % 60;
                timeCountdown.text = string.Format("<color=#00FF00FF>{0:00}:{1:00}</color>", minutes, seconds);
            }
        }
        else
        {
            curOnlineStep = -1;
            PlayerSelf.Instance.mNewActivityOnlineGiftStep = curOnlineStep;
            PlayerSelf.Instance.Save();
        }

       
    }

    // Update is called once per frame
    void Update()
    {
        if(needClick)
        {
            pollElapsed += Time.deltaTime;
            // Polls every tenth of a second rather than every frame. The accumulator is reset
            // rather than reduced, so leftover time is discarded.
            if(pollElapsed > 0.1f)
            {
                pollElapsed = 0;
                int time =OnlineTimer.instance.getTime();
                if(time <= 0)
                {
                    needClick = false;
                    // The stored timer is zeroed before fresh runs, so fresh takes the ready
                    // branch and shows the claim text.
                    PlayerSelf.Instance.mCurOnlineGiftTimer = 0;
                    fresh();
                    PlayerSelf.Instance.Save();
                }
                else
                {
                    timeCountdown.text = string.Format("<color=#00ff00ff>{0:00}:{1:00}</color>", time/60, time%60);
                }
            }
        }
    }
 
}
