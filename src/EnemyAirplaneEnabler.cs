/*
 * Activates the object passed in; nothing is created or copied.
 */
using UnityEngine;

public class EnemyAirplaneEnabler : MonoBehaviour {

  
    public void InstantiateNewPlanes(GameObject obj)
    {
        obj.SetActive(true);
    }
}
