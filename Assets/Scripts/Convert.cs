/*
 * Parses a chart text into header fields, a list of tempo changes and a list of notes, each note
 * with a time in seconds and an angle in radians. ToConvert reads header lines until "START", then
 * one measure per line until "END". Each measure spans four beats and a half turn, so measures
 * alternate between the two halves of the circle. Teleport notes shift every later angle through
 * the shared Dev offset. Each call builds on the state left by the last one, so Reset must run
 * before another file is converted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class Convert : MonoBehaviour
{
	public TextAsset PlayFile;
	public List<Note> GameNote = new List<Note>();
	public List<BPMList> BPMChange = new List<BPMList>();
    /// <summary>
    /// Fields a constructor does not set stay 0. The third constructor takes the type last so that
    /// its signature differs from the four-argument one.
    /// </summary>
    public class Note
    {
        public int NoteType;
        public float Timing;
        public float Angle1;
        public float Angle2;
        public float Length;

        public Note(int n, float t, float a1)
        {
            NoteType = n;
            Timing = t;
            Angle1 = a1;
        }
        public Note(int n, float t, float a1, float a2)
        {
            NoteType = n;
            Timing = t;
            Angle1 = a1;
            Angle2 = a2;
        }
        public Note(float t, float a1, float l, int n)
        {
            NoteType = n;
            Timing = t;
            Angle1 = a1;
            Length = l;
        }
    }

    public class BPMList   
    {
        public float Timing;
        public float CurrentBPM;   
        public BPMList(float t, float b)    
        {
            Timing = t;
            CurrentBPM = b; 
        }
    }
	
	StringReader sr;
	string Line;
	
	public string Title;
	public string Artist;
	public AudioClip Music;
	public int Course;
	public int lvl;
	public float BPM;
	public float Offset;
    public float Length;
	
	private int Measure;
	private int StartMeasure;	//Default -> 0th Measure
	private float quarter;
	
	public string[] Tele;
	public string[] Long;

	private float Dev;

    private float NewStartTiming;
	
	public void ToConvert(TextAsset _PlayFile)
	{
		PlayFile = _PlayFile;
		Debug.Log(PlayFile.name);
		
		// Each header value starts after the key and one separator character, hence Substring(key
		// length + 1). The text must contain a line that is exactly "START" and, later, one that
		// is exactly "END".
		sr = new StringReader(PlayFile.text);
		do
		{
			Line = sr.ReadLine();
			if(Line.StartsWith("TITLE"))
			{
				this.Title = Line.Substring(6);
			}
			
			if(Line.StartsWith("ARTIST"))
			{
				this.Artist = Line.Substring(7);
			}
			
			if(Line.StartsWith("MUSICNAME"))
			{
				this.Music = Resources.Load("Music/"+Line.Substring(10), typeof(AudioClip)) as AudioClip;
			}
			
			if(Line.StartsWith("COURSE"))
			{
				this.Course = int.Parse(Line.Substring(7));
			}
			
			if(Line.StartsWith("LEVEL"))
			{
				this.lvl = int.Parse(Line.Substring(6));
			}
			
			if(Line.StartsWith("BPM"))
			{
				this.BPM = float.Parse(Line.Substring(4), CultureInfo.InvariantCulture);
			}
			
			if(Line.StartsWith("OFFSET"))
			{
				this.Offset = float.Parse(Line.Substring(7), CultureInfo.InvariantCulture);
			}
			
			// Tele and Long hold comma-separated values, used in order by each "4" and "5" in the
			// chart. A value of "0" leaves the array unset.
			if(Line.StartsWith("TELEPORT") && Line.Substring(9) != "0")
			{
				this.Tele = Line.Substring(9).Split(new char [] {','});
			}
			
			if(Line.StartsWith("LONGNOTE")  && Line.Substring(9) != "0")
			{
				this.Long = Line.Substring(9).Split(new char [] {','});
			}
		}while(Line != "START");
		
        //START

        quarter = (60f / BPM);

		// quarter is one beat in seconds; for example, 120 BPM gives 0.5 s and a 2 s measure. Both
		// counters restart at 0 on each call.
		int TeleCount=0;
		int LongCount=0;

		float Temp;

		
			do 
			{   
		        Line = sr.ReadLine();   
		        if (Line.StartsWith("BPMCHANGE"))  
		        {   
		            string[] str = Line.Substring(10).Split(new char[] { ',' });   
					// The change's place within the last measure, in the old tempo from the old
					// segment's start.
					Temp = (float.Parse(str[0], CultureInfo.InvariantCulture) - NewStartTiming - (StartMeasure - 1) * quarter * 4) / (quarter * 4);
		            NewStartTiming = float.Parse(str[0], CultureInfo.InvariantCulture);   
		            BPMChange.Add(new BPMList(NewStartTiming, float.Parse(str[1], CultureInfo.InvariantCulture)));   
		            quarter = (60f / float.Parse(str[1], CultureInfo.InvariantCulture));
					GameNote.Add(new Note(4, NewStartTiming, Temp * Mathf.PI + ((Measure - 1) % 2) * Mathf.PI + Dev, Mathf.PI - Temp * Mathf.PI));
		            // Measure keeps only its parity so the half-circle alternation continues, and
		            // StartMeasure restarts so later times count from the change time.
		            Measure = Measure % 2;     
		            StartMeasure = 0;   
		        } 
		        else    
		        {   
		            for (int i = 0; i < Line.Length; i++)   
		            {   
		                if (Line.Substring(i, 1) == "1")    
		                {
		                    // Column i of an L-character line falls at i/L of the measure in both
		                    // time and half turn. For example, at 120 BPM with StartMeasure 1,
		                    // Measure 1 and Dev 0, the third character of "1010" lands at 0 + 2 +
		                    // 2·2/4 = 3 s and at angle π/2 + π.
		                    GameNote.Add(new Note(1, NewStartTiming + StartMeasure * quarter * 4 + i * quarter * 4 / Line.Length, i * Mathf.PI / Line.Length + (Measure % 2) * Mathf.PI + Dev));
		                }   
		                else if (Line.Substring(i, 1) == "2")   
		                {   
		                    GameNote.Add(new Note(2, NewStartTiming + StartMeasure * quarter * 4 + i * quarter * 4 / Line.Length, i * Mathf.PI / Line.Length + (Measure % 2) * Mathf.PI + Dev));   
		                }   
		                else if (Line.Substring(i, 1) == "3")   
		                {   
		                    GameNote.Add(new Note(3, NewStartTiming + StartMeasure * quarter * 4 + i * quarter * 4 / Line.Length, i * Mathf.PI / Line.Length + (Measure % 2) * Mathf.PI + Dev));   
		                }   
		                else if (Line.Substring(i, 1) == "4")   
		                {   
        					// A teleport's value times π/16 becomes Angle2 and is added to Dev, so
        					// every later note turns by that amount; a value of 8 adds π/2.
        					Temp = float.Parse(Tele[TeleCount], CultureInfo.InvariantCulture) * Mathf.PI / 16;
		                    GameNote.Add(new Note(4, NewStartTiming + StartMeasure * quarter * 4 + i * quarter * 4 / Line.Length, i * Mathf.PI / Line.Length + (Measure % 2) * Mathf.PI + Dev, Temp));
		                    Dev += Temp;
		                    TeleCount++;
		                }   
		                else if (Line.Substring(i, 1) == "5")   
		                {
        					// A long note's value times a quarter of a beat gives its Length in
        					// seconds; a value of 4 at 0.5 s per beat gives 0.5 s.
        					Temp = float.Parse(Long[LongCount], CultureInfo.InvariantCulture) * quarter / 4;
		                    GameNote.Add(new Note(NewStartTiming + StartMeasure * quarter * 4 + i * quarter * 4 / Line.Length, i * Mathf.PI / Line.Length + (Measure % 2) * Mathf.PI + Dev, Temp, 5));
		                    LongCount++;
		                }   
		            }   
		            StartMeasure++;   
		            Measure++;  
		        }   
		    } while (Line != "END");
		//END

		sr.Close();
	}
	
	/// <summary>
	/// Title, Artist, Tele, Long and the other header fields are not cleared here; they change only
	/// when the next file has those keys.
	/// </summary>
	public void Reset ()
	{
        BPMChange.Clear();
		Measure = 0;
		StartMeasure = 0;
		Dev = 0;
        NewStartTiming = 0;
		
		GameNote.Clear();
	}
}
