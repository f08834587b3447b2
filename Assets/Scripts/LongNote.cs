/*
 * Orbits a long note around the world origin while its timer runs, leaving a trail of a set
 * duration from a child object.
 */
using UnityEngine;

public class LongNote : MonoBehaviour
{
	private TrailRenderer TR;
	private float Timer;
	private float TrailTime;
	private float BPM;
	
	public void Setting(float t, float tt, float bpm, float angle)
	{
		gameObject.transform.GetChild(0).position = new Vector3(transform.position.x + 0.03f * Mathf.Sin(angle), transform.position.y + 0.03f * Mathf.Cos(angle), transform.position.z + 0.1f);
		Timer = t;
		TrailTime = tt;
		BPM = bpm;
		TR = gameObject.transform.GetChild(0).GetComponent<TrailRenderer>();
		TR.time = TrailTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Timer -= Time.deltaTime;
		
		if (Timer >= 0.0f)
		{
			// BPM/60 beats per second times 45° gives 45° per beat, turning clockwise; at 120 BPM
			// that is 90°/s.
			gameObject.transform.RotateAround(Vector3.zero, Vector3.forward, -(BPM/60) * 45 * Time.deltaTime);
		}
	}
}
