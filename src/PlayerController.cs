using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // The afterburner, shown while the speed booster is held.
    public GameObject boostEffect;
}
