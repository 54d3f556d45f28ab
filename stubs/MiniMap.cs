// Stand-in for the minimap asset (bl_MiniMap): the map's target and its items' icons; no drawing.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool hidden;

    // Hides this item's icon from the map.
    public void HideItem()
    {
        hidden = true;
    }
}
