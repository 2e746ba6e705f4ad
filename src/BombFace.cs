/*
 * Builds a bomb face's list of component slots from its anchor transforms when the object wakes,
 * pairing each anchor with the backing at the same index and marking which slots may hold the
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombFace : MonoBehaviour
{
    public List<Transform> Anchors;
	public List<Transform> TimerAnchors;
	public List<ComponentSpawnPoint> ComponentSpawnPoints;
	public List<ComponentSpawnPoint> TimerSpawnPoints;
    public List<BombComponentBacking> Backings;

    public struct ComponentSpawnPoint
    {
        public Transform Transform;
        public int SelectableIndex;
        public bool IsUsed;
        public BombComponentBacking Backing;
    }

    private void Awake()
    {
        CreateComponentSpawnPoints();
    }

    public void CreateComponentSpawnPoints()
    {
		// Without anchors or backings the lists keep whatever they held before, possibly the
		// serialized values.
		if (Anchors == null || Backings == null)
		{
			return;
		}
        ComponentSpawnPoints = new List<ComponentSpawnPoint>();
		TimerSpawnPoints = new List<ComponentSpawnPoint>();
        for (var i = 0; i < Anchors.Count; i++)
        {
            var spawnPoint = new ComponentSpawnPoint()
            {
                Transform = Anchors[i],
                SelectableIndex = i,
                IsUsed = false,
                Backing = Backings.Count > i ? Backings[i] : null
            };

			// An empty TimerAnchors list lets every anchor hold the timer.
			if (TimerAnchors.Count == 0 || TimerAnchors.Contains(Anchors[i]))
			{
				// ComponentSpawnPoint is a struct, so each list gets its own copy and setting
				// IsUsed in one list does not change the other.
				TimerSpawnPoints.Add(spawnPoint);
			}

            ComponentSpawnPoints.Add(spawnPoint);
        }
    }
}
