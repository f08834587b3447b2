/*
 * Shows three song entries on a circle of radius 10.5 around this object, π/2 apart, and turns the
 * ring so that the entry at index CurrentSong sits in the selected slot. The W/S keys or a
 * vertical swipe change the selection, which swaps the background sprite, fades it in and restarts
 * the song preview. Each entry's SongSettings is faded by its distance from the slot. When the
 * list is emptied, the background fades out instead.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CreateSongs : MonoBehaviour
{
	public GameObject[] Songs;
	public Sprite[] SongName = new Sprite[3];
	public Sprite[] GameBG = new Sprite[3];
	private SongSettings st;
	public Image BG;
	private float BGalpha;
	/// <summary>
	/// This field is static, so the selection is shared with any other code and kept when this
	/// object is replaced.
	/// </summary>
	public static int CurrentSong;
	public TextAsset[] PlayFile = new TextAsset[9];
	private AudioClip CurrentMusic;
	private List<GameObject> DisplayedSongs = new List<GameObject>();
	private float r = 10.5f;
	private int i;
	private float LerpAngle;
	/// <summary>
	/// 4.9218 rad is about 282°, the selected slot just above the left point; the fade in
	/// Update tests against the same value.
	/// </summary>
	private float Angle = 4.9218287f;
	private float RelativeAngle = 1.5707964f; 
	private bool isTouched;
	
	// Use this for initialization
	void Start ()
	{
		LerpAngle = Angle;
		DisplaySongs();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (DisplayedSongs.Count >= 1)
		{
			for (int i=0; i<DisplayedSongs.Count; i++)
			{
				DisplayedSongs[i].transform.position = new Vector3(gameObject.transform.position.x + r * Mathf.Sin(Angle + RelativeAngle * i), gameObject.transform.position.y + r * Mathf.Cos(Angle + RelativeAngle * i), DisplayedSongs[i].transform.position.z);

				// Within 0.5235988 rad (30°) of the slot, the fade is 1 minus the fraction of that
				// range; an entry exactly on the slot gets 1 and one 15° off gets 0.5.
				if (Mathf.Abs(Angle + RelativeAngle * i - 4.9218287f) <= 0.5235988f)
				{
					st = DisplayedSongs[i].GetComponent<SongSettings>();
					st.Fade(1.0f - Mathf.Abs(Angle + RelativeAngle * i - 4.9218287f) / 0.5235988f);
				}
				else
				{
					st = DisplayedSongs[i].GetComponent<SongSettings>();
					st.OutSide();
				}
			}
			
			// Angle eases toward LerpAngle, which moves in whole π/2 steps. CurrentSong stays
			// between 0 and 2 because a step past either end is refused.
			Angle = Mathf.Lerp(Angle, LerpAngle, 4.0f * Time.deltaTime);
			
			if (Input.GetKeyDown(KeyCode.S) && CurrentSong != 2)
			{
				LerpAngle -= RelativeAngle;
				CurrentSong++;
				
				st = DisplayedSongs[CurrentSong].GetComponent<SongSettings>();
				BG.sprite = st.SongBG;
				BGalpha = 0;
				
				// Volume restarts at 0 and rises toward SceneManage.ValueBGM further down; the
				// new preview starts 1.5 s later from its StartTime.
				audio.Stop();
				audio.volume = 0;
				audio.clip = st.Music;
				audio.time = st.StartTime;
				audio.PlayDelayed(1.5f);
			}
			
			else if (Input.GetKeyDown(KeyCode.W) && CurrentSong != 0)
			{
				LerpAngle += RelativeAngle;
				CurrentSong--;
				
				st = DisplayedSongs[CurrentSong].GetComponent<SongSettings>();
				BG.sprite = st.SongBG;
				BGalpha = 0;
				
				audio.Stop();
				audio.volume = 0;
				audio.clip = st.Music;
				audio.time = st.StartTime;
				audio.PlayDelayed(1.5f);
			}
			
			audio.volume = Mathf.Lerp(audio.volume, SceneManage.ValueBGM, Time.deltaTime);
			
			if (BG.color.a < 1)
			{
				// BGalpha rises by deltaTime each frame, so a new background fades in over about
				// one second.
				BGalpha += Time.deltaTime;
				BG.color = new Color(1, 1, 1, BGalpha);
			}
			
			if (Input.touchCount > 0)
			{
				foreach (Touch Check in Input.touches)
				{
					// isTouched latches after one step and clears only once no finger is down, so
					// a single swipe moves the selection by one entry however many frames it
					// lasts.
					if (Check.deltaPosition.y < 0 && isTouched == false && CurrentSong != 2)
					{
						isTouched = true;
						LerpAngle -= RelativeAngle;
						CurrentSong++;
						
						st = DisplayedSongs[CurrentSong].GetComponent<SongSettings>();
						BG.sprite = st.SongBG;
						BGalpha = 0;
						
						audio.Stop();
						audio.volume = 0;
						audio.clip = st.Music;
						audio.time = st.StartTime;
						audio.PlayDelayed(1.5f);
					}
					
					else if (Check.deltaPosition.y > 0 && isTouched == false && CurrentSong != 0)
					{
						isTouched = true;
						LerpAngle += RelativeAngle;
						
						CurrentSong--;
						
						st = DisplayedSongs[CurrentSong].GetComponent<SongSettings>();
						BG.sprite = st.SongBG;
						BGalpha = 0;
						
						audio.Stop();
						audio.volume = 0;
						audio.clip = st.Music;
						audio.time = st.StartTime;
						audio.PlayDelayed(1.5f);
					}
				}
			}
			
			else
			{
				isTouched = false;
			}
		}
		
		else if (BG.color.a > 0)
		{
			// With no entries shown, the background fades out at twice the fade-in rate, in about
			// half a second.
			BGalpha -= 2.0f * Time.deltaTime;
			BG.color = new Color(1, 1, 1, BGalpha);
		}
	}

	public void Remove()
	{
		// Removing the first song shifts every index down, so Angle and its target LerpAngle gain
		// π/2 to keep the others in place.
		Destroy(DisplayedSongs[0].gameObject);
		DisplayedSongs.Remove(DisplayedSongs[0]);
		Angle += RelativeAngle;
		LerpAngle += RelativeAngle;
	}

	/// <summary>
	/// The field i stays 0, so Songs[0] to Songs[2] are spawned; the loop below declares its own i,
	/// which hides the field. Every entry starts hidden through OutSide until Update fades in the
	/// selected one.
	/// </summary>
	public void DisplaySongs()
	{
		DisplayedSongs.Add(Instantiate(Songs[i], gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, Quaternion.identity) as GameObject);
		DisplayedSongs.Add(Instantiate(Songs[i + 1], gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, Quaternion.identity) as GameObject);
		DisplayedSongs.Add(Instantiate(Songs[i + 2], gameObject.transform.position - r * gameObject.transform.right - 3.0f * gameObject.transform.forward, Quaternion.identity) as GameObject);

		for (int i = 0; i < DisplayedSongs.Count; i++)
		{
			st = DisplayedSongs[i].GetComponent<SongSettings>();
			st.OutSide();
		}
		
		st = DisplayedSongs[CurrentSong].GetComponent<SongSettings>();
		BG.sprite = st.SongBG;
		audio.Stop();
		audio.clip = st.Music;
		audio.time = st.StartTime;
		audio.PlayDelayed(2.0f);
	}

	/// <summary>
	/// Emptying the list switches Update to the background fade-out branch.
	/// </summary>
	public void DestroySongs()
	{
		for (int i = 0; i < DisplayedSongs.Count; i++)
		{
			Destroy(DisplayedSongs[i].gameObject);
		}
		DisplayedSongs.Clear();
		Debug.Log(DisplayedSongs.Count);
	}

	public void InvokeDisplay()
	{
		// Invoke calls DisplaySongs by name after 1 s, so renaming that method makes this call do
		// nothing, without a compile error.
		Invoke("DisplaySongs", 1.0f);
	}
}
