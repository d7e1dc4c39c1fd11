/*
 * Crashes the player's plane when it hits environment geometry too fast. FixedUpdate samples the
 * speed each physics step. A collision with an Environment-tagged root above the limit spawns an
 * explosion, disables plane parts and gameplay buttons, and swaps the player for a damaged-plane
 * copy.
 */
using UnityEngine;

public class AirplaneCollisionForce_Detector : MonoBehaviour
{
    public float collisionForceLimit;
    public float currentForceLimit;
    public GameObject explosionParticles;
    public GameObject damagedPlane;

    public GameObject[] toDisable_PlaneStuff;

    void FixedUpdate()
    {
        // This is squared speed, so the limit is in squared units: a limit of 400 trips above 20
        // units per second.
        currentForceLimit = this.GetComponent<Rigidbody>().velocity.sqrMagnitude;
    }

    private void OnCollisionEnter(Collision col)
    {
        // Checks the root's tag, so child colliders of environment objects count too.
        if (col.transform.root.CompareTag("Environment"))
        {
            if (currentForceLimit > collisionForceLimit)
            {
                planeCollided();
            }
        }
    }

    private void planeCollided()
    {
        Instantiate(explosionParticles, new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z), transform.rotation);

        for (int n = 0; n < toDisable_PlaneStuff.Length; n++)
        {
            toDisable_PlaneStuff[n].SetActive(false);
        }

        Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
        Instantiate(damagedPlane, transform.position, transform.rotation);
        Gameplay_Script_Handler.gsh.player.SetActive(false);
    }
}
