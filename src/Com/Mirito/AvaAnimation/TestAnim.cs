/*
 * Keyboard test driver for an Animation. Each key in defaultKeys plays the attack clip at its
 * index, with optional effect clips, and the arrow keys run the object along z. playState tracks
 * the cycle: 0 idle, 1 attack playing, 2 waiting delayIdleTime before the follow-up clip, 4
 * running. When the attack clip stops, the follow-up clip at the same index plays and the state
 * returns to 0.
 */
namespace Com.Mirito.AvaAnimation
{
    using System.Collections.Generic;
    using UnityEngine;

    public class TestAnim : MonoBehaviour
    {
	    // 主动画
	    public Animation eff;
	    public Animation anim;
	    public Animation eff2;
	
	    // 目前播放状态 0为停止 1为播放主动画 2等待播放后续动画 4移动
	    private int playState = 0;
	    
	    /// <summary>
	    /// defaultKeys must hold at least this many keys. animArr, effArr, effArr2 and animBackArr
	    /// need an entry for any index that is pressed.
	    /// </summary>
	    public int animArrayCount = 12;
	    private float nextBackTime = 0;
	    private int index = 0;
	    private float speed = 0;
	    
	    // 下一动画
	    public string runAnim = string.Empty;
	    public string idleAnim = string.Empty;
	    
	    // 攻击动画
	    public List<string> animArr = new List<string>();
	    public List<string> effArr = new List<string>();
	    public List<string> effArr2 = new List<string>();
	    
	    // 后续动画
	    public List<string> animBackArr = new List<string>();
	    
	    // 攻击动画匹配后续动画
	    public List<int> animArrIndexs = new List<int>();
	    public List<int> animBackIndexs = new List<int>();
	    public List<int> effArrIndexs = new List<int>();
	    public List<int> effArr2Indexs = new List<int>();

	    // 播放间隔
	    public float delayIdleTime = 0.1f;
	    
	    // 各个动画的按键
        public List<KeyCode> defaultKeys = new List<KeyCode>(new [] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V });

	    private string animName = string.Empty;
	    public float baseSpeed = 6f;

	    void Start ()
	    {
	    }
	
	    void Update()
	    {

		    if(playState < 3)
		    {
			    for (int i = 0; i < animArrayCount;++i )
			    {
				    // While the current clip is still in its first pass, Update returns at once,
				    // so input, movement and the follow-up timer all pause for that frame.
				    if (anim.IsPlaying(animName) && ( anim[animName].normalizedTime < 1f ))
				    {
					    return;
				    }
				    else
				    {
					    if (Input.GetKeyDown(defaultKeys[i]))
					    {
						    // A name of length 0 or 1 counts as no clip, so that slot plays
						    // nothing.
						    if (animArr[i] != null && animArr[i].Length > 1)
						    {
							    anim.Play(animArr[i]);
							    index = i;
							    playState = 1;
							    animName = animArr[i];
						    }
						    
						    if (effArr[i] != null && effArr[i].Length > 1)
						    {
							    eff.Play(effArr[i]);
						    }
						    
						    if (effArr2[i] != null && effArr2[i].Length > 1)
						    {
							    eff2.Play(effArr2[i]);
						    }
					    }
				    }
			    }
			    if (!anim.IsPlaying(animName))
			    {
				    if (Input.GetKeyDown(KeyCode.RightArrow))
				    {
					    // The sign of the local z scale sets facing: positive for right, negative
					    // for left.
					    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
					    anim.Play(runAnim);
					    speed = baseSpeed;
					    playState = 4;
				    }
				    if (Input.GetKeyDown(KeyCode.LeftArrow))
				    {
					    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -1 * Mathf.Abs(transform.localScale.z));
					    anim.Play(runAnim);
					    speed = -1 * baseSpeed;
					    playState = 4;
				    }
				    
			    }
		    }
		    
		    // Releasing either arrow returns to idle and zeroes speed. Speed is nonzero only in
		    // state 4 and moves the object along z by speed times frame time.
		    if (playState == 4)
		    {
			    if (Input.GetKeyUp(KeyCode.RightArrow))
			    {
				    anim.Play(idleAnim);
				    speed = 0;
				    playState = 0;
			    }
			    if (Input.GetKeyUp(KeyCode.LeftArrow))
			    {
				    anim.Play(idleAnim);
				    speed = 0;
				    playState = 0;
			    }
		    }

		    // 战斗中横移
		    transform.position += new Vector3(0,0,speed * Time.deltaTime);

		    AnimationState cur = anim[animName];
		    // 停止
		    if (playState == 1 && !anim.IsPlaying(animName) )
		    {
			    // The attack clip has just stopped, so the countdown to the follow-up clip begins.
			    playState = 2;
			    nextBackTime =  delayIdleTime;
		    }
		    
		    if (playState == 2)
		    {
			    nextBackTime -= Time.deltaTime;
			    // If the follow-up slot is empty, the state stays at 2 and this check repeats
			    // every frame.
			    if (nextBackTime < 0)
			    {
				    // 不为0播下一动画
				    if (animBackArr[index] != null && animBackArr[index].Length > 1)
				    {
					    anim.Play(animBackArr[index]);
					    playState = 0;
					    nextBackTime = 0f;
					    index = 0;
					    
				    }
			    }
		    }
		    

	    }

	    public bool isPlaying()
	    {
		    AnimationState curState = anim[animName];
		    // Returns true only while some clip plays and the last started clip has moved past
		    // time 0.
		    if (anim.isPlaying
		        && (curState != null)
		        && curState.normalizedTime > 0f)
		    {
			    return true;
		    }
		    return false;
	    }

    }

}
