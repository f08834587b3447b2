/*
 * Spins this sprite clockwise at (BPM/60)×45 degrees per second, so 120 BPM gives 90°/s, and fades
 * it from transparent to opaque over half a second before clearing FadeIn.
 */
using UnityEngine;

public class RunnerBehaviour : MonoBehaviour {

	// Use this for initialization
	public float BPM;
	SpriteRenderer RunnerSprite;
	float alpha;
	public bool FadeIn = true;

	void Start () {
		RunnerSprite = GetComponent<SpriteRenderer>();
		RunnerSprite.color = new Color(1,1,1,0);
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0,0,-(BPM/60) * 45 * Time.deltaTime));
		if(FadeIn){
			if(alpha < 1){
				alpha += 2 * Time.deltaTime;
				RunnerSprite.color = new Color(1, 1, 1, alpha);
			}else{
				FadeIn = false;
			}
		}
	}
}
