/*
 * Draws a gizmo icon in the Scene view above the object's position.
 */
using System;
using UnityEngine;

[Serializable]
public partial class helper_general_DrawIcon : MonoBehaviour
{
    public helper_general_DrawIcon()
    {
        icon = "scenemessage.tif";
        hm = 2;
    }

    public virtual void OnDrawGizmos()
    {
        // The offset is along world Y and ignores the object's rotation.
        Gizmos.DrawIcon(transform.position + new Vector3(0f, hm, 0f), icon);
    }

    public virtual void Main()
    {
    }
}
