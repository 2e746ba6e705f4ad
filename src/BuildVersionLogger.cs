using Assets.Scripts;
using UnityEngine;

public class BuildVersionLogger : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("Initializing BuildInfoManager...");
        // The manager is initialized here, before its build info is read on the next line.
        BuildInfoManager.Instance.Initialize();
        // Access the version using the `Version` property from BuildInfo
        Debug.Log($"Bundle Version: {BuildInfoManager.Instance.BuildInfo.Version}");
    }
}
