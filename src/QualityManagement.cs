/*
 * Holds a quality flag, kept across scene loads and reachable statically.
 */
using UnityEngine;

public class QualityManagement : MonoBehaviour
{
    public static QualityManagement instance;
    public bool isHighEndDevice;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
