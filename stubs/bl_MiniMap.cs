// Stand-in for the minimap package (not the package): it only holds the object it follows.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}
