/*
 * Ties the lifetime of any Unity objects to a GameObject. The static helpers find or add one
 * destroyer component on that GameObject and append the objects to its list. When the GameObject
 * is destroyed, OnDestroy destroys each listed object and then empties the list.
 */
using System;
using System.Collections.Generic;
using log4net;
using UnityEngine;

public class InstanceDestroyer : MonoBehaviour
{
	protected static log4net.ILog logger = LogManager.GetLogger( typeof( InstanceDestroyer ) );

	public List<UnityEngine.Object> ObjectsToCleanUp = new List<UnityEngine.Object>();

	public static InstanceDestroyer AddObjectToDestroy( GameObject go, UnityEngine.Object objectToDestroy )
	{
		InstanceDestroyer destroyer = go.GetComponent<InstanceDestroyer>();

		// Reusing the existing component keeps a single list per GameObject, so repeated calls all
		// end up in the same OnDestroy.
		if ( destroyer == null )
		{
			destroyer = go.AddComponent<InstanceDestroyer>();
		}

		destroyer.ObjectsToCleanUp.Add( objectToDestroy );

		return destroyer;
	}

	public static InstanceDestroyer AddObjectToDestroy( GameObject go, UnityEngine.Object[] objectsToDestroy )
	{
		InstanceDestroyer destroyer = go.GetComponent<InstanceDestroyer>();

		if ( destroyer == null )
		{
			destroyer = go.AddComponent<InstanceDestroyer>();
		}

		destroyer.ObjectsToCleanUp.AddRange( objectsToDestroy );

		return destroyer;
	}

	protected void OnDestroy()
	{
		foreach ( UnityEngine.Object objectToDestroy in ObjectsToCleanUp )
		{
			UnityEngine.Object.Destroy(objectToDestroy);
		}

		ObjectsToCleanUp.Clear();
	}

}
