/*
 * Swaps a button's sprite while it is pressed. On release, it asks the SceneManage component on
 * the object named "SceneManager" to open the song list, or menu 1 or 2, chosen by this object's
 * own name. Nothing opens while SceneManage.MenuisOpen is true.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour
{
	public Sprite Default;
	public Sprite Pressing;
	public GameObject SceneManager;
	private SceneManage _SceneManage;
	private SpriteRenderer ChangeSprite;

	// Use this for initialization
	void Start ()
	{
		ChangeSprite = gameObject.GetComponent<SpriteRenderer>();
		// Any SceneManager set in the Inspector is replaced here by a scene search, so an object
		// with exactly that name must exist before a release is handled.
		SceneManager = GameObject.Find("SceneManager");
	}

	void OnMouseDown()
	{
		ChangeSprite.sprite = Pressing;
		switch (gameObject.name)
		{
				case "MusicButton(Clone)":
			Debug.Log("MusicButtonPressed");
			break;

				case "SettingButton(Clone)":
			Debug.Log("SettingButtonPressed");
			break;

				case "CreditsButton(Clone)":
			Debug.Log("CreditsButtonPressed");
			break;
		}
	}

	void OnMouseUp()
	{
		ChangeSprite.sprite = Default;
		switch (gameObject.name)
		{
				case "MusicButton(Clone)":
			if (SceneManage.MenuisOpen == false)
			{
				_SceneManage = SceneManager.GetComponent<SceneManage>();
				_SceneManage.MenuToSongs();
			}
			Debug.Log("MusicButtonUp");
			break;

				case "SettingButton(Clone)":
			if (SceneManage.MenuisOpen == false)
			{
				_SceneManage = SceneManager.GetComponent<SceneManage>();
				_SceneManage.MenuOpen(1);
			}
			Debug.Log("SettingButtonUp");
			break;

				case "CreditsButton(Clone)":
			if (SceneManage.MenuisOpen == false)
			{
				_SceneManage = SceneManager.GetComponent<SceneManage>();
				_SceneManage.MenuOpen(2);
			}
			Debug.Log("CreditsButtonUp");
			break;
		}
		Debug.Log(SceneManage.MenuisOpen);
	}
}
