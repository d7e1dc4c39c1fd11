using UnityEngine;

public class Damage : MonoBehaviour
{
    public string[] TargetTag;
    public float damage = 10;

    /// <summary>
    /// A projectile: it hurts an object whose tag is in TargetTag, then is gone.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (System.Array.IndexOf(TargetTag, other.tag) < 0)
        {
            return;
        }
        DamageManager damageManager = other.GetComponent<DamageManager>();
        if (damageManager)
        {
            damageManager.ApplyDamage(damage, gameObject);
        }
        Destroy(gameObject);
    }
}
