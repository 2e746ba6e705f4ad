/*
 * Component with no members; only its presence on an object matters.
 */
using UnityEngine;

public class ExcludeFromRenderQueueOffset : MonoBehaviour 
{
	
}
