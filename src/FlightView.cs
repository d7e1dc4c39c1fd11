using UnityEngine;

public class FlightView : MonoBehaviour
{
    public GameObject Target;
    public float Distance = 20;
    public float Height = 5;

    void LateUpdate()
    {
        // Follows behind the target and looks at it; a destroyed target leaves the camera where it is.
        if (Target)
        {
            transform.position = Target.transform.position - Target.transform.forward * Distance + Vector3.up * Height;
            transform.LookAt(Target.transform.position);
        }
    }
}
