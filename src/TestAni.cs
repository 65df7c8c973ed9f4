/*
 * Plays the clip but freezes its speed at 0, then sets the playhead by hand each frame from
 * elapsed time. Looping clips wrap back by whole durations; other clips stop at their last frame.
 */
using UnityEngine;

public class TestAni : MonoBehaviour {

	private Animation ani;

    public AnimationClip clip;

    private float  mDuration;
    private float  ellapsed;
	// Use this for initialization
	void Start () {
        ani = this.GetComponent<Animation>();

        this.GetComponent<Animation>().Play(clip.name);

        AnimationState state = this.GetComponent<Animation>()[clip.name];
        if (state != null)
        {
            // With speed 0 Unity does not advance the clip; only Update moves state.time.
            state.speed = 0;
            state.time = 0;
            mDuration = state.length;
            ellapsed = 0f;
        } 
	}
	
	// Update is called once per frame
	void Update ()
    {
        float dt = Time.deltaTime;
        AnimationState state = this.GetComponent<Animation>()[clip.name];

        if (state != null)
        {
            ellapsed += dt;
            if (state.wrapMode == WrapMode.Loop)
            {
                // With a 1-second clip, elapsed 2.3 becomes 0.3; exactly 1.0 is kept, because the
                // test is >.
                while (ellapsed > mDuration)
                {
                    ellapsed -= mDuration;
                }
            }
            else if (ellapsed >= mDuration)
            {
                ellapsed = mDuration;
            }
            state.time = ellapsed;
        }
	}
}
