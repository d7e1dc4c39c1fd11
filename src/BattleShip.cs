/*
 * Moves a ship along world X until isDestroyed is set elsewhere. It then adds a Rigidbody once and
 * counts one target toward the shared currentTarget. The main ship carries the player by parenting
 * on enable. A health bar, if assigned, is scaled from a child DamageManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleShip : MonoBehaviour {

    public bool isMainShip;
    public bool isDestroyed;

    public Transform healthBar;

    public float speed = 3f;

    /// <summary>
    /// Keeps the destruction branch to a single run.
    /// </summary>
    private bool isOnce;    

    [HideInInspector]
    public int deathCount;

    void OnEnable()
    {
        if (isMainShip)
        {
            Gameplay_Script_Handler.gsh.player.transform.SetParent(transform);
        }

        if (healthBar)
        {
            StartCoroutine(DeathManager());
        }
    }


    IEnumerator DeathManager()
    {
        DamageManager dM = gameObject.GetComponentInChildren<DamageManager>();

        while (true)
        {
            // Scales Z by the HP share times 1.15, clamped to 0..1, so the bar stays full until HP
            // falls below about 87% of max.
            healthBar.localScale = new Vector3(healthBar.localScale.x, healthBar.localScale.y, Mathf.Clamp(dM.HP/ dM.HPmax * 1.15f, 0, 1));
            yield return null;
        }
    }

    void Update()
    {
        if (!isDestroyed)
        {
            transform.position = transform.position + Vector3.right * speed * Time.deltaTime;
        }
        else if (!isOnce)
        {
            isOnce = true;
            gameObject.AddComponent<Rigidbody>();
            Gameplay_Script_Handler.gsh.currentTarget += 1;
        }
    }

}
