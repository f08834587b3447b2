/*
 * Spawns three menu buttons and moves each around a circle of radius 10 centred on this object,
 * easing every angle toward its own resting place each frame.
 */
using UnityEngine;

public class CreateMenu : MonoBehaviour
{
	public GameObject MusicButton;
	public GameObject SettingButton;
	public GameObject CreditsButton;

	private GameObject M;
	private GameObject S;
	private GameObject C;
	private Quaternion StartRotation;
	private float MAngle;
	private float SAngle;
	private float CAngle;
	private float r = 10.0f;

	// Use this for initialization
	void Start ()
	{
		StartRotation = gameObject.transform.rotation;
	}

	/// <summary>
	/// Puts all three angles at 4.712389 rad, where sin is −1 and cos is 0, so the buttons restart
	/// from the left point of the circle. Without this call they continue from their last angles,
	/// or from 0 the first time.
	/// </summary>
	public void FadeIn()
	{
		MAngle = SAngle = CAngle = 4.712389f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (M != null)
		{
			M.transform.position = new Vector3(gameObject.transform.position.x + r * Mathf.Sin(MAngle), gameObject.transform.position.y + r * Mathf.Cos(MAngle), M.transform.position.z);
			// A Lerp at 2·deltaTime closes a share of the remaining gap each frame, so the motion
			// slows as it nears about 260°; the other two buttons settle near 241° and 220°, lower
			// on the circle.
			MAngle = Mathf.Lerp(MAngle, 4.537856f, 2.0f * Time.deltaTime);
		}

		if (S != null)
		{	
			S.transform.position = new Vector3(gameObject.transform.position.x + r * Mathf.Sin(SAngle), gameObject.transform.position.y + r * Mathf.Cos(SAngle), S.transform.position.z);
			SAngle = Mathf.Lerp(SAngle, 4.2062435f, 2.0f * Time.deltaTime);
		}

		if (C != null)
		{
			C.transform.position = new Vector3(gameObject.transform.position.x + r * Mathf.Sin(CAngle), gameObject.transform.position.y + r * Mathf.Cos(CAngle), C.transform.position.z);
			CAngle = Mathf.Lerp(CAngle, 3.8397243f, 2.0f * Time.deltaTime);
		}
	}

	public void DisplayMenu()
	{
		if (M == null)
		{
			M = Instantiate(MusicButton, gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, StartRotation) as GameObject;
		}

		if (S == null)
		{
			S = Instantiate(SettingButton, gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, StartRotation) as GameObject;
		}

		if (C == null)
		{
			C = Instantiate(CreditsButton, gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, StartRotation) as GameObject;
		}
	}

	public void DistroyMenu()
	{
		Destroy(M.gameObject);
		Destroy(S.gameObject);
		Destroy(C.gameObject);
	}
}
