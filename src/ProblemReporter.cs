/*
 * Survives scene loads and, when P is pressed, saves a snapshot folder on the desktop. Every
 * ScreenshotSaver is asked for a screenshot into it, and a configured SaveOnRequestAppender writes
 * its in-memory log there as ktane.log. The log file is written at once, while screenshots are
 * written later by worker components when their cameras next render.
 */
using UnityEngine;
using log4net;
using Assets.Scripts.Logging;
using System.IO;

public class ProblemReporter : MonoBehaviour
{
    protected static ILog Logger = LogManager.GetLogger(typeof(ProblemReporter));

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            string snapshotPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            snapshotPath = Path.Combine(snapshotPath, "Keep Talking and Nobody Explodes");
            snapshotPath = Path.Combine(snapshotPath, "Snapshots");
            // The folder is named by whole Unix seconds, so two presses within one second reuse
            // the same folder and overwrite its files.
            snapshotPath = Path.Combine(snapshotPath, "Snapshot_" + UnixTimestamp());
            Logger.InfoFormat("Saving snapshot to: {0}", snapshotPath);
            Directory.CreateDirectory(snapshotPath);
            RequestScreenshot(snapshotPath);
            SaveOnRequestAppender appender = GetAppender();
            if (appender != null)
            {
                appender.SaveToFile(Path.Combine(snapshotPath, "ktane.log"));
            }
        }
    }

    private void RequestScreenshot(string path)
    {
        ScreenshotSaver[] savers = FindObjectsOfType<ScreenshotSaver>();
        for (int i = 0; i < savers.Length; i++)
        {
            savers[i].RequestScreenshot(Path.Combine(path, "screenshot_" + i + ".png"));
        }
    }

    protected static int UnixTimestamp()
    {
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        System.TimeSpan sinceEpoch = System.DateTime.Now.ToUniversalTime() - epochStart;
        // Seconds since 1970-01-01 UTC, truncated to int.
        return (int) sinceEpoch.TotalSeconds;
    }

    protected static SaveOnRequestAppender GetAppender()
    {
        SaveOnRequestAppender result = null;
        var appenders = log4net.LogManager.GetRepository().GetAppenders();
        for (int i = 0; i < appenders.Length; ++i)
        {
            // If several appenders match, the last one in the repository's list is returned; if
            // none match, null is returned.
            if (appenders[i] is SaveOnRequestAppender)
            {
                result = (SaveOnRequestAppender) appenders[i];
            }
        }
        return result;
    }
}
