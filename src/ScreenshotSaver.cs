/*
 * Each request adds a fresh worker component that saves this object's next rendered frame.
 */
using UnityEngine;

public class ScreenshotSaver : MonoBehaviour
{
    public void RequestScreenshot(string path)
    {
        ScreenshotSaverWorker worker = gameObject.AddComponent<ScreenshotSaverWorker>();
        worker.FilePath = path;
    }
}
