/*
 * Treats the children of this object as one collision polygon. The gizmo joins them in hierarchy
 * order into a closed red loop. The static FixChildren, which the level exporter also uses, strips
 * the parent's own transform from the list that GetComponentsInChildren returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionObjectCollection : MonoBehaviour
{

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        var children = transform.GetComponentsInChildren<Transform>();
        children = FixChildren(children, transform);
        for (int i = 0; i < children.Length; i++)
        {
            // The modulo links the last child back to the first; with no children the loop never
            // runs.
            Gizmos.DrawLine(children[i].position, children[(i + 1) % children.Length].position);
        }
    }

    public static Transform[] FixChildren(Transform[] children, Transform transform)
    {
        List<Transform> newChildren = new List<Transform>();

        for (int i = 0; i < children.Length; i++)
        {
            if (children[i] != transform)
            {
                newChildren.Add(children[i]);
            }
        }

        return newChildren.ToArray();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
