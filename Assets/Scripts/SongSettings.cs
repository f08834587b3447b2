/*
 * Drives one song panel's difficulty display. Awake hides its renderers, then shows the level and
 * course sprites for the shared course. Clicking any panel advances that course and updates every
 * panel in the scene. Fade reveals the panel by a 0–1 amount and brightens the Clear, FC and AP
 * badges according to ScoreManage.SongState.
 */
using UnityEngine;

public class SongSettings : MonoBehaviour {

	private SongSettings[] _SongSettings;

	public Sprite SongBG;//곡 배경 이미지
	public AudioClip Music;//곡
	public float StartTime;//노트가 시작되는 시각
	public string Easy;//곡의 Easy 등급
	public string Normal;//곡의 Normal 등급
	public string Hard;//곡의 Hard 등급
	/// <summary>
	/// Shared by all panels: 1, 2 and 3 select Easy, Normal and Hard, and any other value leaves
	/// the sprites unchanged in ChangeCourse.
	/// </summary>
	public static int CurrentCourse = 1;

	public GameObject SpriteManager;

	private Sprites sp;

	private SpriteRenderer Info;
	private SpriteRenderer Course;
	private SpriteRenderer Diff;
	private SpriteRenderer Clear;
	private SpriteRenderer FC;
	private SpriteRenderer AP;

	void Awake(){
		Info = gameObject.GetComponent<SpriteRenderer>();
		// These indices tie fields to child order, so reordering the children in the hierarchy
		// swaps which renderer each field drives.
		Clear = transform.GetChild(0).GetComponent<SpriteRenderer>();
		FC = transform.GetChild(1).GetComponent<SpriteRenderer>();
		AP = transform.GetChild(2).GetComponent<SpriteRenderer>();
		Diff = transform.GetChild(3).GetComponent<SpriteRenderer>();
		Course = transform.GetChild(4).GetComponent<SpriteRenderer>();

		Color c = new Color (1, 1, 1, 0.5f);
		Clear.color = c;
		FC.color = c;
		AP.color = c;

		// OutSide then makes every renderer fully transparent, overriding the half alpha just set.
		OutSide ();

		SpriteManager = GameObject.FindGameObjectWithTag("SpriteManager");
		sp = SpriteManager.GetComponent<Sprites>();

		// sp must be found first, because ChangeCourse reads its sprite arrays.
		ChangeCourse (CurrentCourse);
	}

	void Update () {
		
	}

	public void ChangeCourse(int _Course){
		switch(_Course){
		case 1 :
			// Levels are 1-based strings: an Easy of "3" picks LevelSprite[2], and text that is
			// not a number makes int.Parse throw.
			Diff.sprite = sp.LevelSprite[int.Parse(Easy)-1];
			Course.sprite = sp.CourseSprite[0];
			break;
		case 2 :
			Diff.sprite = sp.LevelSprite[int.Parse(Normal)-1];
			Course.sprite = sp.CourseSprite[1];
			break;
		case 3 :
			Diff.sprite = sp.LevelSprite[int.Parse(Hard)-1];
			Course.sprite = sp.CourseSprite[2];
			break;
		}
	}

	void OnMouseUpAsButton(){
		_SongSettings = GameObject.FindObjectsOfType(typeof(SongSettings)) as SongSettings[];
		CurrentCourse = CurrentCourse == 3 ? 1 : CurrentCourse+1;
		
		// Every panel gets the new course, not only the clicked one, so all panels always show the
		// same course.
		for(int i = 0; i < _SongSettings.Length ; i++){
			_SongSettings[i].ChangeCourse(CurrentCourse);
		}
	}

	public void OutSide(){
		
		Color c = new Color (1, 1, 1, 0);
		Diff.color = Course.color = Info.color = c;
		AP.color = FC.color = Clear.color = c;
	}

	public void Fade(float _lerp){
		float f1 = 0.5f;
		float f2 = 0.5f;
		float f3 = 0.5f;

		Color c = new Color (1, 1, 1, Mathf.Lerp (0, 1, _lerp));
		Diff.color = Course.color = Info.color = c;

		// A value of 1 lights Clear, 2 also lights FC, and 3 also lights AP, while any other value
		// leaves all three at half.
		switch(ScoreManage.SongState[CreateSongs.CurrentSong , CurrentCourse-1]){
		case 1:
			f1 = 1.0f;
			break;
			
		case 2:
			f1 = f2 = 1;
			break;
			
		case 3:
			f1 = f2 = f3 = 1;
			break;
			
		default :
			f1 = f2 = f3 = 0.5f;
			break;
		}
		
		
		// All four channels scale with _lerp, so _lerp 0.5 with f1 0.5 gives 0.25 on each channel,
		// making the badge both darker and more transparent.
		Clear.color = new Color(Mathf.Lerp(0, f1, _lerp), Mathf.Lerp(0, f1, _lerp), Mathf.Lerp(0, f1, _lerp), Mathf.Lerp(0, f1, _lerp));
		FC.color = new Color(Mathf.Lerp(0, f2, _lerp), Mathf.Lerp(0, f2, _lerp), Mathf.Lerp(0, f2, _lerp), Mathf.Lerp(0, f2, _lerp));
		AP.color = new Color(Mathf.Lerp(0, f3, _lerp), Mathf.Lerp(0, f3, _lerp), Mathf.Lerp(0, f3, _lerp), Mathf.Lerp(0, f3, _lerp));
	}

	public void EnableColider(bool c){
		gameObject.collider.enabled = c;
	}
}
