/*
 * Instantiates the interactive manual prefab on Awake, keeps its InteractiveManual component and
 * parents it under this object.
 */
using UnityEngine;

public class InGameManual : MonoBehaviour
{
    public InteractiveManual InteractiveManual;

    public GameObject InteractiveManualPrefab;

    protected void Awake()
    {
        InteractiveManual = Instantiate(InteractiveManualPrefab).GetComponent<InteractiveManual>();
        InteractiveManual.transform.parent = transform;
    }
}
