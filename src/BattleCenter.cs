using UnityEngine;

/// <summary>
/// Marks the player as the level's main target.
/// </summary>
public class BattleCenter : MonoBehaviour
{
}
