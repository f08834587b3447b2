/*
 * Creates and removes the on-screen objects for each note MapManage asks for. Notes sit on a
 * circle of radius 3.3 at their Angle1; portal notes also get an end marker and long notes a body.
 * Each object goes into a list in spawn order, so the caller's note, portal and long-note counters
 * find the same objects when judging. SetBPM must run first, as it fetches Convert and the tempo
 * used for the four-beat countdowns.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoteSpawn : MonoBehaviour {

    public GameObject Note1, Note2, Note3, Note4, Note5;       //볼 노트
    public GameObject PortalEnd;
    public GameObject Converter;

    public AudioClip PerfectSE;
    public AudioClip BadSE;

    public GameObject BAD, GREAT, PERFECT, MISS;
    public ParticleSystem GoodJudgeParticle, BadJudgeParticle;

    private Convert GetNote;
    private LongNote SetLongNote;
    private PromptCountDown SetPrompt;

    /// <summary>
    /// Radius for note positions; z rises 0.001 per note, giving each later note a slightly
    /// different depth.
    /// </summary>
    private float r = 3.3f;
    private float z = 0;

    private List<GameObject> Notes = new List<GameObject>();

    /// <summary>
    /// n counts every spawned note and is the next GameNote index to read; l and p count long notes
    /// and portals.
    /// </summary>
    int n, l, p;

    private List<GameObject> Portals = new List<GameObject>();
    private List<GameObject> LongNotes = new List<GameObject>();

    float BPM;

    public void SetBPM()
    {
        GetNote = Converter.GetComponent<Convert>();

        BPM = GetNote.BPM;
        GetComponent<AudioSource>().volume = SceneManage.ValueSE;
    }

    /// <summary>
    /// Reads GameNote[n], so calls must come in chart order with t that note's type.
    /// </summary>
    public void SetNote(int t)
    {
        if (t == 1)
        {
            // Angle1 of 0 gives (0, 3.3) and π/2 gives (3.3, 0), so angles run clockwise from the
            // top.
            Notes.Add(Instantiate(Note1, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
        }
        else if (t == 2)
        {
            Notes.Add(Instantiate(Note2, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
        }
        else if (t == 3)
        {
            Notes.Add(Instantiate(Note3, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
        }
        else if (t == 4)
        {
            Notes.Add(Instantiate(Note4, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
            // The end portal sits Angle2 further round the circle, and the note is turned to point
            // at it.
            Portals.Add(Instantiate(PortalEnd, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1 + GetNote.GameNote[n].Angle2), r * Mathf.Cos(GetNote.GameNote[n].Angle1 + GetNote.GameNote[n].Angle2), z), Quaternion.identity) as GameObject);
            // Notes[n] is the note just added, as n equals the list's count before Add.
            Notes[n].GetComponent<PortalPointer>().ToPoint(Portals[p]);
            //포탈 엔드 생성
            p++;
        }
        else if (t == 5)
        {
            //노트와 긴노트 생성
            Notes.Add(Instantiate(Note1, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
            // The head is a plain Note1 judged like a tap; the Note5 body gets the Length,
            // four-beat lead time, tempo and angle.
            LongNotes.Add(Instantiate(Note5, new Vector3(r * Mathf.Sin(GetNote.GameNote[n].Angle1), r * Mathf.Cos(GetNote.GameNote[n].Angle1), z), Quaternion.identity) as GameObject);
            SetLongNote = LongNotes[l].GetComponent<LongNote>();
            SetLongNote.Setting(GetNote.GameNote[n].Length, 60 * 4 / BPM, BPM, GetNote.GameNote[n].Angle1);
            l++;
        }

        // Every note gets a four-beat countdown prompt; at 120 BPM that is 240 / 120 = 2 s.
        SetPrompt = Notes[n].GetComponent<PromptCountDown>();
        SetPrompt.Setting(GetNote.GameNote[n].Angle1, 60 * 4 / BPM);
        n++;

        z += 0.001f;
    }

    /// <summary>
    /// Judge 0 to 3 shows MISS, PERFECT, GREAT or BAD at the note, with the good particle for 1 and
    /// 2 and the bad one for 3; any other value only removes the note.
    /// </summary>
    public void DestroyNote(int n, int judge)
    {
        switch(judge)
        {
            case 0:
                Instantiate(MISS, Notes[n].transform.position, Quaternion.identity);
                break;
            case 1:
                Instantiate(PERFECT, Notes[n].transform.position, Quaternion.identity);
                Instantiate(GoodJudgeParticle.gameObject, Notes[n].transform.position, Quaternion.identity);
                break;
            case 2:
                Instantiate(GREAT, Notes[n].transform.position, Quaternion.identity);
                Instantiate(GoodJudgeParticle.gameObject, Notes[n].transform.position, Quaternion.identity);
                break;
            case 3:
                Instantiate(BAD, Notes[n].transform.position, Quaternion.identity);
                Instantiate(BadJudgeParticle.gameObject, Notes[n].transform.position, Quaternion.identity);
                break;
        }
        Destroy(Notes[n]);
    }

    public void DestroyPortal(int n)
    {
        Destroy(Portals[n]);
    }

    /// <summary>
    /// A completed hold shows PERFECT with the good particle, a failed one MISS.
    /// </summary>
    public void DestroyLongNote(int n, bool finish)
    {
        if(finish)
        {
            Instantiate(PERFECT, LongNotes[n].transform.position, Quaternion.identity);
            Instantiate(GoodJudgeParticle.gameObject, LongNotes[n].transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(MISS, LongNotes[n].transform.position, Quaternion.identity);
        }
        Destroy(LongNotes[n]);
    }

    /// <summary>
    /// Judge 3 plays the bad sound; any other value, including 1 from a finished hold, plays the
    /// perfect sound.
    /// </summary>
    public void PlaySE(int Judge)
    {
        if (Judge == 3)
            GetComponent<AudioSource>().PlayOneShot(BadSE, SceneManage.ValueSE);
        else
            GetComponent<AudioSource>().PlayOneShot(PerfectSE, SceneManage.ValueSE);
    }

    /// <summary>
    /// Halves alpha on each live note, portal and long note and on its first child; destroyed
    /// entries compare equal to null in Unity and are skipped. Long-note children are tinted
    /// through their renderer material.
    /// </summary>
    public void Pause()
    {
        foreach(GameObject g in Notes)
        {
            if(g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                g.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            }
        }
        foreach (GameObject g in Portals)
        {
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                g.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
            }
        }
        foreach (GameObject g in LongNotes)
        {
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                g.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 0.5f);
            }
        }
    }

    /// <summary>
    /// Restores full alpha on the objects Pause dimmed.
    /// </summary>
    public void UnPause()
    {
        foreach (GameObject g in Notes)
        {
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                g.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }
        foreach (GameObject g in Portals)
        {
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                g.transform.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
        }
        foreach (GameObject g in LongNotes)
        {
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                g.transform.GetChild(0).renderer.material.color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Destroys every spawned object and resets counters and depth, so the next SetNote reads
    /// GameNote[0] again.
    /// </summary>
    public void Reset()
    {
        z = 0;
        n = 0;
        l = 0;
        p = 0;

        r = 3.3f;

        foreach(GameObject g in Notes)
        {
            Destroy(g.gameObject);
        }
        foreach (GameObject g in Portals)
        {
            Destroy(g.gameObject);
        }
        foreach (GameObject g in LongNotes)
        {
            Destroy(g.gameObject);
        }
        Notes.Clear();
        Portals.Clear();
        LongNotes.Clear();
    }
}
