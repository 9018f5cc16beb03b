/*
 * Tracks which trigger colliders overlap this object and reports whether any remain through
 * isClear, which Update recomputes each frame from the set kept by the enter and exit callbacks.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CheckIfSpaceIsClear : UnityEngine.MonoBehaviour
{
    public bool isClear;
    private Hashtable colliderArr;

    public CheckIfSpaceIsClear()
    {
        isClear = true;
        colliderArr = new Hashtable();
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        // Colliders under this object's own root and colliders carrying a Rigidbody are never
        // added, so they never block the space.
        if (!colliderArr.ContainsKey(col) && (col.transform.root != transform.root) && !(Rigidbody)col.GetComponent(typeof(Rigidbody)))
        {
            colliderArr.Add(col, true);
        }
    }

    public virtual void OnTriggerExit(Collider col)
    {
        if (colliderArr.ContainsKey(col) && col.transform.root != transform.root)
        {
            colliderArr.Remove(col);
        }
    }

    public virtual void Update()
    {
        if (colliderArr.Count > 0)
        {
            isClear = false;
        }
        else
        {
            isClear = true;
        }
    }
}
