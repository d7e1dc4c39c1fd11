using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public float HP = 100;
    public float HPmax = 100;

    /// <summary>
    /// At 0 HP a hull under a BattleShip marks that ship destroyed, so it sinks and counts as a
    /// target; anything else is destroyed.
    /// </summary>
    public void ApplyDamage(float damage, GameObject killer)
    {
        HP -= damage;
        if (HP <= 0)
        {
            HP = 0;
            BattleShip ship = GetComponentInParent<BattleShip>();
            if (ship)
            {
                ship.isDestroyed = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
