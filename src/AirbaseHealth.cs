/*
 * Tracks hits on an airbase trigger. Projectiles whose name contains the configured name raise the
 * shared target count in Gameplay_Script_Handler.gsh. As that count nears the level's target
 * total, the base lights smoke stages and finally swaps to its destroyed model. A player touching
 * the trigger is also damaged.
 */
using UnityEngine;

public class AirbaseHealth : MonoBehaviour
{

    public string name;
    public GameObject DestroyedPrefab;
    public GameObject[] smokes;

    private int index = 0;


    private float val = 1;



    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag.Equals("Player"))
        {
            // A player flying into the base takes damage equal to its own HPmax, and the method
            // then carries on with the checks below.
            other.gameObject.GetComponent<DamageManager>().ApplyDamage(other.gameObject.GetComponent<DamageManager>().HPmax, gameObject);
        }

    
        if (other.gameObject.GetComponent<Damage>())
        if (!other.gameObject.GetComponent<Damage>().TargetTag[0].Equals(gameObject.tag)) return;

        if (other.gameObject.name.Contains(name))
        {
            if(other.gameObject.name.Contains("rocket"))
            {
                // A rocket counts as 10 targets, or 20 on level 7; any other matching projectile
                // counts as 1.
                Gameplay_Script_Handler.gsh.currentTarget += Gameplay_Script_Handler.gsh.selectedLevel_Prefs != 7 ? 10 : 20;
            }
            else
            {
                Gameplay_Script_Handler.gsh.currentTarget += 1;
            }

            // The base's remaining share: 1 less the share of the target count already hit.
            val = 1 - Gameplay_Script_Handler.gsh.currentTarget / Gameplay_Script_Handler.gsh.levels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].targetCounts;

            // Smoke stages light in order, at most one per hit, each needing its threshold and the
            // previous stage done; e.g. val 0.6 with index 0 lights smokes[0] only.
            if (val < .75f && index == 0)
            {
                smokes[index].SetActive(true);
                index++;
            }
            else if (val < .5f && index == 1)
            {
                smokes[index].SetActive(true);
                index++;
            }
            else if (val < .25f && index == 2)
            {
                smokes[index].SetActive(true);
                index++;
            }


            if (DestroyedPrefab && Gameplay_Script_Handler.gsh.currentTarget >= Gameplay_Script_Handler.gsh.levels[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].targetCounts)
            {
                GetComponent<MeshRenderer>().enabled = false;
                DestroyedPrefab.SetActive(true);
            }
        }
    }
}
