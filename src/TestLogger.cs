/*
 * Loads the logging configuration from logConfig.xml when this object wakes.
 */
using Assets.Scripts.Logging;

using UnityEngine;

public class TestLogger : MonoBehaviour
{
	private void Awake()
	{
		LogMan.SetupLoggingFromExternalFile("logConfig.xml");
	}
}
