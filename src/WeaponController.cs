/*
 * Spawns a copy of a chosen weapon prefab at this object's position and rotation and sends it
 * forward at LaunchSpeed; Update fires the current weapon each frame while shootAA is set.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject[] Weapons;
    public float LaunchSpeed = 200;

    [HideInInspector]
    public int CurrentWeapon;
    [HideInInspector]
    public bool shootAA;

    void Update()
    {
        // Fires the current weapon every frame while the trigger is held.
        if (shootAA)
        {
            LaunchWeapon(CurrentWeapon);
        }
    }

    public void LaunchWeapon(int index)
    {
        GameObject shot = Instantiate(Weapons[index], transform.position, transform.rotation);
        shot.GetComponent<Rigidbody>().velocity = transform.forward * LaunchSpeed;
    }
}
