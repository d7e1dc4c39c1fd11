using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{

    private float minutes;
    private float seconds;

    //variables
    public  Text TimerText;
    public  float TimerVal;
    public  bool mm_ss;
    public  bool Stop;

    //Used ones
    public  bool initalized;
    float val = 1.0f;

    void Start()
    {
        val = 1f / TimerVal;
        TimerText.text = TimerVal.ToString();
    }


    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(TimeCounter());
    }

    IEnumerator TimerStart()
    {
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(TimeCounter());
    }

    /// <summary>
    /// Runs about once a second by restarting itself at the end instead of looping; each OnEnable
    /// restarts the chain.
    /// </summary>
    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1.0f);

        // While stopped the count and text freeze, but the chain keeps running.
        if (!Stop)
            TimerVal = TimerVal - 1f;

        if (mm_ss)
        {
            minutes = Mathf.Floor(TimerVal / 60);
            seconds = TimerVal % 60;
            if (!Stop)
                TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }
        else
        {
            if (!Stop)
                TimerText.text = TimerVal.ToString();
        }

        if (TimerVal < 30)
        {
            TimerText.color = Color.red;
            // Requires an Animator on the text object.
            if (!TimerText.gameObject.GetComponent<Animator>().enabled)
            {
                TimerText.gameObject.GetComponent<Animator>().enabled = true;
                
            }
        }
        StartCoroutine(TimeCounter());
    }

    void Update()
    {
        // Fires once the count reaches or passes zero, and only once, since Stop and initalized are
        // cleared before the dialog call.
        if (TimerVal <= 0 && initalized && !Stop)
        {
            Stop = true;
            initalized = false;
            Gameplay_Script_Handler.gsh.level_fail_dailoug();
        }
    }
}
