/*
 * Deactivates its object two real-time seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class DisableMe : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Disable());
    }

    IEnumerator Disable()
    {
        yield return new WaitForSecondsRealtime(2.0f);
        gameObject.SetActive(false);
    }
}
