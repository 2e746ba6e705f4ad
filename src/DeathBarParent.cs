/*
 * Creates a death bar from the shared prefab on Awake and parents it with identity local
 * transform, so it sits on this object's origin.
 */
using BombGame;
using UnityEngine;

public class DeathBarParent : MonoBehaviour
{
    public DeathBar DeathBar { get; protected set; }

    protected virtual void Awake()
    {
        DeathBar = Instantiate(Prefabs.Instance.DeathBarPrefab);
        DeathBar.transform.parent = transform;
        DeathBar.transform.localScale = Vector3.one;
        DeathBar.transform.localPosition = Vector3.zero;
        DeathBar.transform.localRotation = Quaternion.identity;
    }
}
