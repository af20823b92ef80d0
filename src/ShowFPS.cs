/*
 * Counts frames over windows of real time and shows the latest frames-per-second value on a label.
 */
using game.common.components;
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	private double lastInterval;
	private int frames = 0;
	private float currFPS;
    public UILabel txtFPS;
    public float updateInterval = 0.5F;

	void Start ()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	void Update ()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		// Once every updateInterval seconds: for example, 30 frames over 0.5 s gives 60.
		// realtimeSinceStartup ignores the time scale.
		if( timeNow > lastInterval + updateInterval )
		{
			 currFPS = (float)( frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;
		}
	}
	
	void OnGUI()
	{
        txtFPS.text = "FPS:" + currFPS.ToString ("f2");
	}
}
