/*
 * Shifts a renderer's material render queue by a fixed Offset plus a TemporaryOffset set from
 * outside, relative to the queue read from the shared material in Awake. LateUpdate writes the sum
 * through Renderer.material, which gives the renderer its own instance. The component destroys
 * superseded instances and destroys the last one in OnDestroy.
 */
using UnityEngine;
using log4net;

public class RenderQueueOffeset : MonoBehaviour
{
    public int Offset;
    public int TemporaryOffset { get; set; } 

    protected int baseRenderQueue;
    protected Material materialToDestroy;
    protected int lastSetRenderQueue = -1;

    private static ILog logger = LogManager.GetLogger(typeof(RenderQueueOffeset));

    protected void Awake()
    {
        Renderer r = GetComponent<Renderer>();
        if (r.sharedMaterials.Length > 1)
        {
            logger.WarnFormat("RenderQueueOffset does not support multiple materials. {0} has {1} sharedMaterials.", name, GetComponent<Renderer>().sharedMaterials.Length);
        }
        if (r.sharedMaterial != null)
        {
            // The base is read from the shared material before any instance exists. For example, a
            // base of 3000 with Offset 2 and TemporaryOffset 5 gives 3007.
            baseRenderQueue = r.sharedMaterial.renderQueue;
            TemporaryOffset = 0;
        }
    }

    protected void LateUpdate()
    {
        Renderer r = GetComponent<Renderer>();
        int newQueue = baseRenderQueue + Offset + TemporaryOffset;
        if (lastSetRenderQueue != newQueue)
        {
            r.material.renderQueue = newQueue;
            if (materialToDestroy != null)
            {
                if (r.material != materialToDestroy)
                {
                    Destroy(materialToDestroy);
                }
            }
            materialToDestroy = r.material;
        }
    }

    protected void OnDestroy()
    {
        if (materialToDestroy != null)
        {
            Destroy(materialToDestroy);
        }
    }
}
