/*
 * Draws a bone mover icon at the object's position as a Scene view gizmo.
 */
using System;
using UnityEngine;

[Serializable]
public class helper_bone_Mover_gizmo : MonoBehaviour
{
    public helper_bone_Mover_gizmo()
    {
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "bone_mover.tif");
    }

    public virtual void Main()
    {
    }
}
