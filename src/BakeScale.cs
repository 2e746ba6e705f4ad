/*
 * Multiplies a game object's mesh vertices and box collider sizes and centers by its local scale,
 * then sets that scale to one, so the object keeps its look with no scale on its transform. It
 * runs on Awake or from the context menu. Children are detached while the scale is reset and then
 * attached again. With includeChildren, each child is then baked in turn. Mesh, capsule and sphere
 * colliders are only reported as errors and are not scaled.
 */
using UnityEngine;
using log4net;

/// <summary>
/// Bakes the local scale of a game object into its mesh vertices and box colliders, then resets the scale to one.
/// </summary>
public class BakeScale:MonoBehaviour 
{
	/// <summary>
	/// Whether this operation should affect child objects recursively
	/// </summary>
	public bool IncludeChildren=false;
	protected static log4net.ILog logger = LogManager.GetLogger(typeof(BakeScale));

	void Awake()
	{
		Bake(this.gameObject, this.IncludeChildren);
	}

	public static void Bake(GameObject go, bool includeChildren)
	{
		MeshFilter mf = go.GetComponent<MeshFilter>();
		if (mf!=null)
		{
			// Unity's MeshFilter.mesh gives this object its own mesh instance, so the edited
			// vertices do not change the shared mesh asset.
			Mesh mesh = mf.mesh;
			if (mesh!=null)
			{
				Vector3[] meshVertices = mesh.vertices;
				Vector3[] scaleAdjustedVertices = new Vector3[meshVertices.Length];
				Vector3 curLocalScale = go.transform.localScale;
				for (int i=0; i<scaleAdjustedVertices.Length; i++)
				{
					Vector3 original = meshVertices[i];
					// Example: a local scale of (2, 1, 0.5) turns vertex (1, 1, 1) into (2, 1,
					// 0.5).
					scaleAdjustedVertices[i] = new Vector3(
						original.x*curLocalScale.x,
						original.y*curLocalScale.y,
						original.z*curLocalScale.z
					);
				}
				mesh.vertices = scaleAdjustedVertices;

				InstanceDestroyer.AddObjectToDestroy(go, mesh);
			}
		}

		BoxCollider[] boxColls = go.GetComponents<BoxCollider>();
		foreach (BoxCollider boxColl in boxColls)
		{
			Vector3 curLocalScale = go.transform.localScale;
			if (!Mathf.Approximately(curLocalScale.x, curLocalScale.y) ||
			    !Mathf.Approximately(curLocalScale.y, curLocalScale.z))
			{
				logger.ErrorFormat("Trying to apply a non-uniform scale of ({1}, {2}, {3}) on {0}, but it has a BoxCollider. This BoxCollider will not be scaled correctly!",
				                   go.name, curLocalScale.x, curLocalScale.y, curLocalScale.z);
			}
			boxColl.size = new Vector3(boxColl.size.x*curLocalScale.x, boxColl.size.y*curLocalScale.y, boxColl.size.z*curLocalScale.z);
			// The center is scaled too, so the box stays lined up with the scaled vertices; with a
			// scale of 2, center (0, 1, 0) becomes (0, 2, 0).
			boxColl.center = new Vector3(boxColl.center.x*curLocalScale.x, boxColl.center.y*curLocalScale.y, boxColl.center.z*curLocalScale.z);
		}

		if (go.GetComponent<MeshCollider>()!=null)
		{
			logger.ErrorFormat("Trying to bake scale on {0}, but it has a MeshCollider. This MeshCollider will not be scaled!", go.name);
		}
		if (go.GetComponent<CapsuleCollider>()!=null)
		{
			logger.ErrorFormat("Trying to bake scale on {0}, but it has a CapsuleCollider. This CapsuleCollider will not be scaled!", go.name);
		}
		if (go.GetComponent<SphereCollider>()!=null)
		{
			logger.ErrorFormat("Trying to bake scale on {0}, but it has a SphereCollider. This SphereCollider will not be scaled!", go.name);
		}

		// Detach child list
		Transform[] children = new Transform[go.transform.childCount];
		// The children are copied into an array first, because changing a child's parent changes
		// childCount and the child indices.
		for (int i=0; i<children.Length; i++)
		{
			children[i] = go.transform.GetChild(i);
		}
		for (int i=0; i<children.Length; i++)
		{
			// Changing a parent keeps each child's world transform, so once it is attached again,
			// the child's local scale absorbs the parent's old scale: with a parent scale of 2, a
			// child with scale 1 ends with scale 2.
			children[i].parent = null;
		}

		go.transform.localScale = Vector3.one;

		// Reattach children
		for (int i=0; i<children.Length; i++)
		{
			children[i].parent = go.transform;
		}

		if (includeChildren)
		{
			// Runs after the children are attached again, so each child bakes the scale it took
			// over from this object.
			for (int i=0; i<go.transform.childCount; i++)
			{
				Bake(go.transform.GetChild(i).gameObject, true);
			}
		}
	}

	[ContextMenu("Perform Bake")]
	public void TestBake()
	{
		Bake(this.gameObject, this.IncludeChildren);
	}
}
