using UnityEngine;

public class FlightSystem : MonoBehaviour
{
    public float Speed = 30;
    public float Fuel = 100;
    public float MaxFuel = 100;

    void FixedUpdate()
    {
        // The plane flies forward at Speed; the crash detector reads this velocity.
        GetComponent<Rigidbody>().velocity = transform.forward * Speed;
    }
}
