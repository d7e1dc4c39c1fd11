/*
 * Deactivates its object timeActive real-time seconds after each enable, ignoring Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class AutoDisabler :MonoBehaviour
{
    public float timeActive = 2f;


    void OnEnable()
    {
        StartCoroutine(DisableMe());
    }

    IEnumerator DisableMe()
    {
        yield return new WaitForSecondsRealtime(timeActive);
        gameObject.SetActive(false);
    }
}
