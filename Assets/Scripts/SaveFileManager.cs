/*
 * Copies the state, grade and high score of one song and course between ScoreManage's static
 * arrays and PlayerPrefs, and stores whether the tutorial has been seen.
 */
using UnityEngine;

public class SaveFileManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public static void SaveData(int SongNum, int SongCourse)
	{
		// Keys append the two numbers with no separator; for example, song 2 with course 1 gives
		// "SongState_21".
		PlayerPrefs.SetInt("SongState_" + SongNum.ToString() + SongCourse.ToString(), ScoreManage.SongState[SongNum, SongCourse]);
		PlayerPrefs.SetInt("SongGrade_" + SongNum.ToString() + SongCourse.ToString(), ScoreManage.SongGrade[SongNum, SongCourse]);
		PlayerPrefs.SetFloat("SongScore_" + SongNum.ToString() + SongCourse.ToString(), ScoreManage.HighScore[SongNum, SongCourse]);
	}

	public static void LoadData(int SongNum, int SongCourse)
	{
		// Keys that were never saved read back from PlayerPrefs as 0.
		ScoreManage.SongState[SongNum, SongCourse] = PlayerPrefs.GetInt("SongState_" + SongNum.ToString() + SongCourse.ToString());
		ScoreManage.SongGrade[SongNum, SongCourse] = PlayerPrefs.GetInt("SongGrade_" + SongNum.ToString() + SongCourse.ToString());
		ScoreManage.HighScore[SongNum, SongCourse] = PlayerPrefs.GetFloat("SongScore_" + SongNum.ToString() + SongCourse.ToString());
	}

	public static void SaveTutorialData()
	{
		PlayerPrefs.SetInt("IsTeached", 1);
	}

	public static void LoadTutorialData()
	{
		int check = PlayerPrefs.GetInt("IsTeached");
		// An absent key reads as 0 and gives false; any value other than 0 or 1 leaves IsTeached
		// unchanged.
		if (check == 1)
		{
			SceneManage.IsTeached = true;
		}

		else if (check == 0)
		{
			SceneManage.IsTeached = false;
		}
	}
}
