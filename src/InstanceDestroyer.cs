using System;
using System.Collections.Generic;
using log4net;
using UnityEngine;

/// <summary>
/// Destroys the registered objects when its GameObject is destroyed; one instance per GameObject is
/// reused.
/// </summary>
public class InstanceDestroyer : MonoBehaviour
{
	protected static log4net.ILog logger = LogManager.GetLogger( typeof( InstanceDestroyer ) );

	public List<UnityEngine.Object> ObjectsToCleanUp = new List<UnityEngine.Object>();

	public static InstanceDestroyer AddObjectToDestroy( GameObject go, UnityEngine.Object obj )
	{
		InstanceDestroyer destroyer = go.GetComponent<InstanceDestroyer>();

		if ( destroyer == null )
		{
			destroyer = go.AddComponent<InstanceDestroyer>();
		}

		destroyer.ObjectsToCleanUp.Add( obj );

		return destroyer;
	}

	public static InstanceDestroyer AddObjectToDestroy( GameObject go, UnityEngine.Object[] objs )
	{
		InstanceDestroyer destroyer = go.GetComponent<InstanceDestroyer>();

		if ( destroyer == null )
		{
			destroyer = go.AddComponent<InstanceDestroyer>();
		}

		destroyer.ObjectsToCleanUp.AddRange( objs );

		return destroyer;
	}

	/// <summary>
	/// Objects that are already destroyed or null in the list are also passed to Destroy.
	/// </summary>
	protected void OnDestroy()
	{
		foreach ( UnityEngine.Object obj in ObjectsToCleanUp )
		{
			UnityEngine.Object.Destroy(obj);
		}

		ObjectsToCleanUp.Clear();
	}

}
