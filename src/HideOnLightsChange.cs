/*
 * Enables or disables this object's renderers when the shared lights-on/off events fire, with
 * ShowOnLightsOn choosing which state shows them. On enable it subscribes and immediately applies
 * the current room state, but only if a SceneManager, a current room and a LightmapRoom all exist;
 * otherwise renderers keep their state until the next event. OnDisable unsubscribes.
 */
using UnityEngine;
using Assets.Scripts.Events;

/// <summary>
/// Shows or hides an object's renderers when the room lights turn on or off.
/// </summary>
public class HideOnLightsChange : MonoBehaviour
{
    protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(HideOnLightsChange));

	/// <summary>
	/// The specifying of which state the object will be shown or hidden in
	/// </summary>
	[Tooltip("If true, disables renderer when the lights turn off, otherwise disables renderer when the lights turn on.")]
	public bool ShowOnLightsOn = true;

    /// <summary>
    /// The event handlers and the initial apply all receive true as initialState, but the handlers
    /// never read it.
    /// </summary>
    protected virtual void OnEnable() 
	{
        EnvironmentEvents.OnLightsOff += LightsOff;
        EnvironmentEvents.OnLightsOn += LightsOn;

        if (SceneManager.Instance != null)
        {
            Assets.Scripts.Room room = SceneManager.Instance.CurrentRoom;
            if (room != null)
            {
                LightmapRoom lightmapRoom = room.GetComponent<LightmapRoom>();
                if (lightmapRoom != null)
                {
                    if (lightmapRoom.LightsOn)
                    {
                        LightsOn(true);
                    }
                    else
                    {
                        LightsOff(true);
                    }
                }
            }
        }
	}

	protected virtual void OnDisable() 
	{
		EnvironmentEvents.OnLightsOff -= LightsOff;
		EnvironmentEvents.OnLightsOn -= LightsOn;
	}

	private void LightsOff(bool initialState) 
	{
		// Get your renderer on/off, here
		if (GetComponent<Renderer>() != null) 
		{
			// GetComponentsInChildren includes this object's own renderer and, by default, skips
			// inactive children. With ShowOnLightsOn true, lights off disables everything; with it
			// false, lights off enables everything.
			GetComponent<Renderer>().enabled = (ShowOnLightsOn == false);

            Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
            foreach(Renderer childRenderer in childRenderers)
            {
                childRenderer.enabled = (ShowOnLightsOn == false);
            }
		}
		else 
		{
			// With no renderer on this object itself, child renderers are left unchanged even if
			// they exist.
			logger.Error ("No renderer found for HideOnLightsOff script. A renderer is required.");
		}
	}

	private void LightsOn(bool initialState) 
	{
		// Get your renderer on/off, here
		if (GetComponent<Renderer>() != null 
			) 
		{
			GetComponent<Renderer>().enabled = (ShowOnLightsOn == true);

            Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
            foreach(Renderer childRenderer in childRenderers)
            {
                childRenderer.enabled = (ShowOnLightsOn == true);
            }
		}
		else 
		{
			logger.Error ("No renderer found for HideOnLightsOff script. A renderer is required.");
		}
	}
}
