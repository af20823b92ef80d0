/*
 * Replays a movie clip from its first frame each time a timer built from delay fires, skipping
 * ticks before the clip is created, and disposes the timer on destroy.
 */
using UnityEngine;
using teltabex.display;
using teltabex.assistant.manager;

public class ControlAnimationDelay : MonoBehaviour{
	
	public WMovieClip mWMovieClip;
	public int delay;
	private WTimer mFunTimer;
	
	void Start(){
		WTimerCallBack cb = new WTimerCallBack();
		cb.onRunning = fun;
		mFunTimer = new WTimer((uint)(delay*1000), 0, true, cb);
	}
	
	private void fun(object param){
		if(mWMovieClip.created){
			mWMovieClip.gotoAndPlay(1);
		}
	}
	void OnDestroy() {
		if(mFunTimer!=null){
			mFunTimer.dispose();
			mFunTimer = null;
		}
	}
}
