// Stand-in for the minimap asset's marker: a map icon that shows while isActive is true.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public bool isActive = true;
}
