/*
 * Animates the countdown prompt on a note's first child. Setting aims it along the note's angle;
 * for the first half of the time nothing changes, then it shrinks from scale 3 toward 1.1 while
 * its alpha rises from 0 to 1.
 */
using UnityEngine;

public class PromptCountDown : MonoBehaviour
{
    float pScale = 3;
    float Angle, Timer, MaxTime, deltaScale, alpha;

    GameObject Prompt;
    SpriteRenderer ren;

    public void Setting(float a, float t)
    {
        Angle = a;
        Timer = t;
        MaxTime = t;
        // Shrinks 1.9 scale units over half the time; e.g. t = 2 s gives 1.9 per second, reaching
        // 1.1 after 1 s.
        deltaScale = (pScale - 1.1f) * 2 / Timer;
        Prompt = gameObject.transform.GetChild(0).gameObject;
        Prompt.transform.eulerAngles = new Vector3(0, 0, -Mathf.Rad2Deg * Angle);
        ren = Prompt.GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Timer -= Time.deltaTime;

        if(Timer <= MaxTime / 2  && pScale > 1.1f)
        {
            alpha += (1f / MaxTime) * Time.deltaTime * 2;
            ren.color = new Color(1, 1, 1, alpha);

            pScale -= deltaScale * Time.deltaTime;
            Prompt.gameObject.transform.localScale = new Vector3(pScale, pScale, 1);
        }
    }
}
