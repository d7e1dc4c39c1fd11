/*
 * Turns the object to face a target transform every frame.
 */
using UnityEngine;

public class DamagedPlaneLookAt : MonoBehaviour
{
    public Transform lookAtDestination;

    void Update()
    {
        transform.LookAt(lookAtDestination.position);
    }
}
