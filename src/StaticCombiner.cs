/*
 * Collects the descendants of a root object and static-batches them, with that root as the batch
 * root.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StaticCombiner
{
    public static void CombineStatic(GameObject root)
    {
        List<GameObject> staticChildren = new List<GameObject>();
        AddStaticChildren(root, ref staticChildren);

        StaticBatchingUtility.Combine(staticChildren.ToArray(), root);
    }

    /// <summary>
    /// Depth-first walk. A child with ExcludeFromStaticBatch is skipped along with its whole
    /// subtree, and the root itself is never added.
    /// </summary>
    protected static void AddStaticChildren(GameObject go, ref List<GameObject> staticChildren)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;

            if (child.GetComponent<ExcludeFromStaticBatch>() == null)
            {
                staticChildren.Add(child);
                AddStaticChildren(child, ref staticChildren);
            }
        }
    }
}
