/*
 * On Awake, sets every UV of this object's mesh to (0.5, 0.5) so that the whole mesh samples one
 * texel at the texture's center. The mesh is then registered with InstanceDestroyer.
 */
using UnityEngine;

public class ForceCenteredUVs : MonoBehaviour {
    private void Awake()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            // Reading MeshFilter.mesh gives this object its own mesh instance, so the shared mesh
            // asset keeps its UVs.
            Mesh mesh = meshFilter.mesh;
            if (mesh != null)
            {
                Vector2[] uv = mesh.uv;
                for (int i = 0; i < uv.Length; i++)
                {
                    uv[i] = new Vector2(0.5f, 0.5f);
                }
                mesh.uv = uv;
                InstanceDestroyer.AddObjectToDestroy(gameObject, mesh);
            }
        }
    }

    [ContextMenu("Print Existing UVS")]
    public void PrintExistingUVS()
    {
        Debug.Log("Printing existing UVs...");
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            Mesh mesh = meshFilter.mesh;
            if (mesh != null)
            {
                Vector2[] uv = mesh.uv;
                foreach(var item in uv)
                {
                    Debug.Log(item);
                }
            }
        }
    }
}
