/*
 * Runs one play of a chart. GamePlaySettings copies note times, note types and tempo changes out
 * of the Convert component, spawns the runner, starts the music after an eight-beat lead-in and
 * starts the ring particles. Each frame Update advances a song clock and asks NoteSpawn to spawn
 * notes four beats early. It also applies tempo changes, judges the oldest unjudged note through
 * CheckPress or marks it missed, and tracks a held long note. Its counters index NoteSpawn's lists
 * in spawn order, and Reset clears everything for a retry or a new song.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManage : MonoBehaviour {

    public GameObject SceneManager;
    public GameObject Converter;
    public GameObject NoteSpawner;
    public GameObject Runner;

    public AudioClip PerfectSE;
    public AudioClip BadSE;

    public ParticleSystem RingParticle;

    /// <summary>
    /// Judgment windows in seconds on either side of a note's time, tested from narrowest outward;
    /// e.g. pressing 0.07 s off is past PERFECT (0.065) but within GREAT (0.095), so the judge is
    /// 2.
    /// </summary>
    private float BAD = 0.12f;
    private float GREAT = 0.095f;
    private float PERFECT = 0.065f;

    private Convert GetNote;
    private NoteSpawn CallNote;
    private ScoreManage _ScoreManage;
    public GameObject _Runner;

    /// <summary>
    /// Parallel lists filled by GamePlaySettings: Timings[i] and Types[i] describe note i, the same
    /// index NoteSpawn uses for that note's object.
    /// </summary>
    List<float> Timings = new List<float>();
    List<int> Types = new List<int>();
    List<float> BPMChangeTiming = new List<float>();

    float BPM;

    float Timer;

    /// <summary>
    /// t is the next note to spawn, _t the next to judge, p the next portal, l the next long note
    /// and b the next tempo change; p and l advance only when a type 4 or type 5 note is finished.
    /// </summary>
    int t, _t, p, l, b;

    /// <summary>
    /// True from a hit long-note head until its hold ends; HoldTime holds the seconds of touch
    /// still needed.
    /// </summary>
    bool Pressing;
    float HoldTime;

    bool pause;

    GameObject LongNote;

    bool LeftTouched, RightTouched;
    GameObject ParticleObject;
    Touch LongTouch;

    void Awake()
    {
        GetNote = Converter.GetComponent<Convert>();
        CallNote = NoteSpawner.GetComponent<NoteSpawn>();
        _ScoreManage = GetComponent<ScoreManage>();
    }

    /// <summary>
    /// Appends to the lists, so Reset must clear them before this runs again for another play.
    /// </summary>
    public void GamePlaySettings()
    {
        for (int i = 0; i < GetNote.GameNote.Count; i++)
        {
            Timings.Add(GetNote.GameNote[i].Timing);
            Types.Add(GetNote.GameNote[i].NoteType);
        }

        for (int i = 0; i < GetNote.BPMChange.Count; i++)
        {
            BPMChangeTiming.Add(GetNote.BPMChange[i].Timing);
        }

        BPM = GetNote.BPM;

        _Runner = Instantiate(Runner, Vector3.zero, Quaternion.identity) as GameObject;
        _Runner.GetComponent<RunnerBehaviour>().BPM = BPM;
        // The clock starts eight beats plus both offsets below zero; e.g. at 120 BPM with 0.1 s of
        // total offset Timer is -4.1, and the music, delayed 4 s, starts as Timer reaches -0.1.
        Timer -= 8 * (60 / BPM) + GetNote.Offset + SceneManage.ValueOffset;
        // Pre-turns the runner 45 degrees per beat of offset: at 120 BPM (2 beats/s) a 0.1 s
        // offset gives 2 × 0.1 × 45 = 9 degrees.
        _Runner.gameObject.transform.Rotate(new Vector3(0, 0, BPM / 60 * (GetNote.Offset + SceneManage.ValueOffset) * 45));
        GetComponent<AudioSource>().volume = SceneManage.ValueBGM;
        GetComponent<AudioSource>().clip = GetNote.Music;
        GetComponent<AudioSource>().PlayDelayed(8 * (60 / BPM));
        // The ring particle repeats every six beats for song 2 and every eight otherwise, first
        // firing one period plus the offsets from now.
        if (CreateSongs.CurrentSong == 2)
        {
            InvokeRepeating("InstantiateParticle", 6 * (60 / BPM) + GetNote.Offset + SceneManage.ValueOffset, 6 * (60 / BPM));
        }
        else
        {
            InvokeRepeating("InstantiateParticle", 8 * (60 / BPM) + GetNote.Offset + SceneManage.ValueOffset, 8 * (60 / BPM));
        }

        Debug.Log(GetNote.Offset + SceneManage.ValueOffset);
    }

    void Update () 
    {
        if (SceneManage.GamePlaying)
        {
            if (!pause)
            {
                Timer += Time.deltaTime;
            }
            //IS IT TIME TO SPAWN? 
            if (t < Timings.Count && (Timer + (4 * (60 / BPM)) >= Timings[t]))
            {
                // Spawning four beats early matches the four-beat countdown NoteSpawn gives each
                // note (2 s at 120 BPM); at most one note spawns per frame.
                CallNote.SetNote(Types[t]);
                t++;
            }

            // BPMChange[b] shares its index with BPMChangeTiming[b]; the new tempo also goes to
            // the runner.
            if (b < BPMChangeTiming.Count && Timer >= BPMChangeTiming[b])
            {
                BPM = GetNote.BPMChange[b].CurrentBPM;
                _Runner.GetComponent<RunnerBehaviour>().BPM = BPM;
                b++;
            }

            // Only note _t is judged, so no note can be hit before the one ahead of it is hit or
            // missed.
            if (_t < Timings.Count)
            {
                // CheckPress scores only if matching input arrives this frame; otherwise the note
                // waits and is retried next frame, by then possibly in a looser window.
                if (Mathf.Abs(Timer - Timings[_t]) <= PERFECT)
                {
                    CheckPress(1);
                }
                else if (Mathf.Abs(Timer - Timings[_t]) <= GREAT)
                {
                    CheckPress(2);
                }
                else if (Mathf.Abs(Timer - Timings[_t]) <= BAD)
                {
                    CheckPress(3);
                }
                else if (Timer - Timings[_t] > BAD)
                {
                    // More than BAD past its time the note is missed: judge 0, no score and a
                    // combo break.
                    CallNote.DestroyNote(_t, 0);
                    _ScoreManage.ScoreUpdate(Types[_t], 0);
                    _ScoreManage.ComboUpdate(false);
                    // A missed portal still turns the runner by -Angle2 (radians to degrees) and
                    // removes its end portal, keeping p in step with NoteSpawn's portal list.
                    if (Types[_t] == 4)
                    {
                        _Runner.gameObject.transform.Rotate(new Vector3(0, 0, -Mathf.Rad2Deg * GetNote.GameNote[_t].Angle2));
                        CallNote.DestroyPortal(p);
                        p++;
                    }
                    else if (Types[_t] == 5)
                    {
                        // A missed long-note head also fails its body, scoring zero and breaking
                        // the combo a second time and advancing l.
                        CallNote.DestroyLongNote(l, false);
                        _ScoreManage.ScoreUpdate(Types[_t], 0);
                        _ScoreManage.ComboUpdate(false);
                        l++;
                    }
                    _t++;
                    Debug.Log("MISS");
                }
            }

            // Only the first touch is read: each frame it stays down or moves takes that frame's
            // time off HoldTime, and reaching zero completes the long note with a PERFECT, a combo
            // hit and score judge 1.
            if (Input.touchCount > 0 && Pressing)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    HoldTime -= Time.deltaTime;
                    if (HoldTime <= 0)
                    {
                        CallNote.DestroyLongNote(l, true);
                        _ScoreManage.ComboUpdate(true);
                        CallNote.PlaySE(1);
                        l++;
                        _ScoreManage.ScoreUpdate(5, 1);
                        Pressing = false;
                    }
                }
            }
            // Lifting the first touch before HoldTime runs out fails the long note and breaks the
            // combo without a score call.
            if (Input.touchCount > 0 && Pressing)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    CallNote.DestroyLongNote(l, false);
                    _ScoreManage.ComboUpdate(false);
                    l++;
                    Pressing = false;
                    Debug.Log(1);
                }
            }

            // The play hands off to the result scene 2.5 s after the clock passes the clip's
            // length.
            if (Timer > GetNote.Music.length + 2.5f)
            {
                SceneManager.GetComponent<SceneManage>().GameSceneToResult();
                Destroy(_Runner.gameObject);
            }
        }
    }

    /// <summary>
    /// Judge is 1 (PERFECT), 2 (GREAT) or 3 (BAD); a matching key or touch removes note _t, scores
    /// it, plays a sound and advances _t. BAD breaks the combo except on a long-note head, which
    /// always keeps it.
    /// </summary>
    void CheckPress(int Judge)
    {
        // A side counts only for a touch that begins in this frame, so an unused one never hits a
        // later note.
        LeftTouched = RightTouched = false;
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Began)
            {
                // Screen.width / 2 is integer division, and a touch exactly on it counts for
                // neither side.
                if (t.position.x < Screen.width / 2)
                {
                    LeftTouched = true;
                }
                else if (t.position.x > Screen.width / 2)
                {
                    RightTouched = true;
                }
            }
        }

        switch (Types[_t])
        {
            // Type 1 takes any key or either side; type 2 only F or a left touch, type 3 only J or
            // a right touch.
            case 1:
                if (Input.anyKeyDown || LeftTouched || RightTouched)
                {
                    CallNote.DestroyNote(_t, Judge);
                    _ScoreManage.ScoreUpdate(Types[_t], Judge);
                    _ScoreManage.ComboUpdate(Judge == 3 ? false : true);
                    CallNote.PlaySE(Judge);
                    LeftTouched = RightTouched = false;
                    _t++;
                }
                break;
            case 2:
                if (Input.GetKeyDown(KeyCode.F) || LeftTouched)
                {
                    CallNote.DestroyNote(_t, Judge);
                    _ScoreManage.ScoreUpdate(Types[_t], Judge);
                    _ScoreManage.ComboUpdate(Judge == 3 ? false : true);
                    CallNote.PlaySE(Judge);
                    LeftTouched = false;
                    _t++;
                }
                break;
            case 3:
                if (Input.GetKeyDown(KeyCode.J) || RightTouched)
                {
                    CallNote.DestroyNote(_t, Judge);
                    _ScoreManage.ScoreUpdate(Types[_t], Judge);
                    _ScoreManage.ComboUpdate(Judge == 3 ? false : true);
                    CallNote.PlaySE(Judge);
                    RightTouched = false;
                    _t++;
                }
                break;
            // A hit portal turns the runner by -Angle2 in degrees and removes end portal p.
            case 4:
                if (Input.anyKeyDown || LeftTouched || RightTouched)
                {
                    CallNote.DestroyNote(_t, Judge);
                    _ScoreManage.ScoreUpdate(Types[_t], Judge);
                    _ScoreManage.ComboUpdate(Judge == 3 ? false : true);
                    _Runner.gameObject.transform.Rotate(new Vector3(0, 0, -Mathf.Rad2Deg * GetNote.GameNote[_t].Angle2));
                    CallNote.DestroyPortal(p);
                    CallNote.PlaySE(Judge);
                    LeftTouched = RightTouched = false;
                    p++;
                    _t++;
                }
                break;
            // A long-note head starts the hold with HoldTime set to the note's Length; body l
            // stays until Update ends the hold.
            case 5:
                if (Input.anyKeyDown || LeftTouched || RightTouched)
                {
                    CallNote.DestroyNote(_t, Judge);
                    _ScoreManage.ScoreUpdate(Types[_t], Judge);
                    _ScoreManage.ComboUpdate(true);
                    Pressing = true;
                    HoldTime = GetNote.GameNote[_t].Length;
                    CallNote.PlaySE(Judge);
                    LeftTouched = RightTouched = false;
                    _t++;
                }
                break;
        }
    }

    public void Pause()
    {
        if(_Runner != null)
        {
            _Runner.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        GetComponent<AudioSource>().Pause();
        CallNote.Pause();
    }

    public void UnPause()
    {
        // During the lead-in (Timer ≤ 0) the clip restarts from its beginning after |Timer|
        // seconds, e.g. Timer -1.5 gives 1.5 s; otherwise playback resumes where it paused.
        if(Timer <= 0)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayDelayed(Mathf.Abs(Timer));
        }
        else
        {
            GetComponent<AudioSource>().Play();
        }
        if(_Runner != null)
        {
            _Runner.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        CallNote.UnPause();
    }

    /// <summary>
    /// At most one ring particle lives at a time: the previous one is destroyed before the next
    /// spawns at z 10.
    /// </summary>
    public void InstantiateParticle()
    {
        if (ParticleObject != null)
        {
            Destroy(ParticleObject.gameObject);
        }
        ParticleObject = Instantiate(RingParticle.gameObject, new Vector3(0, 0, 10), Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// A retry resets and re-prepares the score, and otherwise Convert is reset, so the next
    /// GamePlaySettings starts from empty lists and a zero clock.
    /// </summary>
    public void Reset(bool isRetry)
    {
        CancelInvoke("InstantiateParticle");

        if (ParticleObject != null)
        {
            Destroy(ParticleObject.gameObject);
        }

        CallNote.Reset();

        Timer = 0;
        b = t = _t = p = l = 0;
        Pressing = false;

        BPMChangeTiming.Clear();
        Timings.Clear();
        Types.Clear();

        GetComponent<AudioSource>().Stop();

        Destroy(_Runner.gameObject);

        if (isRetry)
        {
            _ScoreManage.Reset();
            _ScoreManage.ScoreSettings();
        }
        else
        {
            GetNote.Reset();
        }
    }
}
