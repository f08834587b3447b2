/*
 * Tracks score, combo and judgement counts for one play, and keeps the best results per song and
 * course in static 3×3 tables shared with SceneManage and the save routines. ScoreSettings sizes
 * the play from the Convert component's note list, and ScoreUpdate and ComboUpdate then take each
 * judgement. Update mirrors score and combo into the HUD while GamePlaying is set. PasteOnResult
 * fills the result screen, updates the best tables and saves them, and Reset clears the counters
 * for the next play.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManage : MonoBehaviour {
	public float Score;
	public GameObject Converter;
	public Text ScoreText;
	public Text ComboText;
	public Transform HealthBar;
	public Sprite GradeD, GradeC, GradeA, GradeMaster;

	public Text PerfectResult, GreatResult, BadResult, MissResult, ComboResult, ScoreResult, TheHighScore;
	public Image State, Grade;
	public Sprite[] StateSprite = new Sprite[3];
	public Sprite[] GradeSprite = new Sprite[6];
	public GameObject ComboParticle;

	float OneHitScore;
	int MaxCombo, CurrentCombo, HighestCombo;
	int PerfectCount, GreatCount, BadCount, MissCount;
	string fmt = "000000";

	Convert _Convert;

	/// <summary>
	/// Indexed [song, course − 1]. SongState and SongGrade hold numeric codes, not sprites.
	/// </summary>
	public static float[,] HighScore = new float[3, 3];
	public static int[,] SongState = new int[3,3];
	public static int[,] SongGrade = new int[3, 3];

	/// <summary>
	/// MaxCombo is only ever added to here, so Reset must clear it between plays, and type-5 notes
	/// count twice. OneHitScore comes from integer division of 100000 by the note count, so 300
	/// notes give 333, and an empty list throws.
	/// </summary>
	public void ScoreSettings(){
		_Convert = Converter.GetComponent<Convert>();
		for(int i = 0; i < _Convert.GameNote.Count; i++){
			if(_Convert.GameNote[i].NoteType == 5){
				MaxCombo++;
			}
			MaxCombo++;
		}
		OneHitScore = 100000 / _Convert.GameNote.Count;
		ScoreText.text = "SCORE : " + Score.ToString(fmt);
		Debug.Log(MaxCombo);
	}
	// Update is called once per frame
	void Update () {
		if(SceneManage.GamePlaying){
				ScoreText.text = "SCORE : " + Score.ToString(fmt);
				ComboText.text = "COMBO\n" + CurrentCombo.ToString();
				// The bar turns from 90° at 0 points down to 0° at 100000, so 50000 points gives
				// 45°.
				HealthBar.rotation = Quaternion.Euler(0,0,90 - ((Score / 100000) * 90 ));
		}
	}
	public void ScoreUpdate(int Type, int Judge){
		if (Judge != 0){
			// Judge 0 is a miss and adds nothing. Judges 1, 2 and 3 divide OneHitScore by 1, 2 or
			// 3, and type 5 halves it again, so 333 with a judge-2 hit on type 5 adds 83.25.
			Score += OneHitScore/Judge/ ( Type != 5 ? 1 : 2);
		}
		switch(Judge){
		case 0:
			MissCount++;
			break;
		case 1:
			PerfectCount++;
			break;
		case 2:
			GreatCount++;
			break;
		case 3:
			BadCount++;
			break;
		default:
			break;
		}
		Debug.Log(PerfectCount);
		Debug.Log(MaxCombo);
		// Once the Perfect count reaches MaxCombo the score becomes exactly 100000, which the
		// summed per-hit values rounded down by integer division would fall short of.
		if(PerfectCount == MaxCombo){
			Score = 100000;
		}

		// Bar sprite by share of 100000: above 95% master, above 90% A, above 70% C, otherwise D.
		if(Score / 100000 > 0.95f){
			HealthBar.gameObject.GetComponent<Image>().sprite = GradeMaster;
		}
		else if(Score / 100000 > 0.9f){
			HealthBar.gameObject.GetComponent<Image>().sprite = GradeA;
		}
		else if(Score / 100000 > 0.7f){
			HealthBar.gameObject.GetComponent<Image>().sprite = GradeC;
		}
		else {
			HealthBar.gameObject.GetComponent<Image>().sprite = GradeD;
		}
	}
	public void ComboUpdate(bool isHit){
		if (isHit) {
			CurrentCombo++;
		} else {
			CurrentCombo = 0;
		}
		if (CurrentCombo > HighestCombo) {
			HighestCombo = CurrentCombo;
		}

		if(CurrentCombo != 0){
			// A particle burst appears at combo 50 and at every multiple of 100, and is destroyed
			// after two seconds.
			if(CurrentCombo == 50 || (CurrentCombo % 100) == 0){
				GameObject ComboParticleObject = Instantiate(ComboParticle, Vector3.zero, Quaternion.identity) as GameObject;
				Destroy(ComboParticleObject, 2);
			}
		}
	}
	public void PasteOnResult(){
		PerfectResult.text = PerfectCount.ToString();
		GreatResult.text = GreatCount.ToString();
		BadResult.text = BadCount.ToString();
		MissResult.text = MissCount.ToString();
		ComboResult.text = HighestCombo.ToString();
		ScoreResult.text = Score.ToString(fmt);

		// Clear state codes: 3 all perfect, 2 full combo, 1 score above 70000, 0 failed; checked
		// in that order so the best state wins, and the stored state keeps the best one earned.
		if(Score == 100000){
			State.enabled = true;
			State.sprite = StateSprite[0];
			SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)] = System.Math.Max(SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)], 3);
		}else if(HighestCombo == MaxCombo){
			State.enabled = true;
			State.sprite = StateSprite[1];
			SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)] = System.Math.Max(SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)], 2);
		}else if(Score > 70000){
			State.enabled = true;
			State.sprite = StateSprite[2];
			SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)] = System.Math.Max(SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)], 1);
		}else{
			State.enabled = false;
			SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)] = System.Math.Max(SongState[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)], 0);
		}

		// GradeSprite 0 is 100000 points, 1 is at least 95000, 2 at least 90000, 3 at least 80000,
		// 4 at least 70000, and 5 is below 70000.
		if(Score == 100000){
			Grade.sprite = GradeSprite[0];
		}else if(Score >= 95000){
			Grade.sprite = GradeSprite[1];
		}else if(Score >= 90000){
			Grade.sprite = GradeSprite[2];
		}else if(Score >= 80000){
			Grade.sprite = GradeSprite[3];
		}else if(Score >= 70000){
			Grade.sprite = GradeSprite[4];
		}else if(Score < 70000){
			Grade.sprite = GradeSprite[5];
		}
		// HighScore and SongGrade change only on a new best. SongGrade runs 6 down to 1 over the
		// same bands, and SceneManage shows it as GradeSprite[6 − grade].
		if(Score > HighScore[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)]){
			HighScore[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = Score;
			
			if(Score == 100000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 6;
			}else if(Score >= 95000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 5;
			}else if(Score >= 90000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 4;
			}else if(Score >= 80000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 3;
			}else if(Score >= 70000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 2;
			}else if(Score < 70000){
				SongGrade[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)] = 1;
			}
		}
		TheHighScore.text = HighScore[CreateSongs.CurrentSong, (SongSettings.CurrentCourse - 1)].ToString(fmt);

		// All nine song/course slots are saved, not just the one played.
		for(int i = 0; i < 3; i++){
			for(int k = 0; k < 3; k++){
				SaveFileManager.SaveData(i,k);
			}
		}
	}
	/// <summary>
	/// Clears every per-play counter, MaxCombo included, and turns the bar back to 90°.
	/// </summary>
	public void Reset(){
		Score = 0;
		CurrentCombo = 0;
		HighestCombo = 0;
		PerfectCount = 0;
		GreatCount = 0;
		BadCount = 0;
		MissCount = 0;
		MaxCombo = 0;
		ComboText.text = "COMBO\n0";
		HealthBar.rotation = Quaternion.Euler(0,0,90);
	}
}
