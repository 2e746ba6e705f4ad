/*
 * Records Unity profiler data into a new numbered folder under the persistent data path, splitting
 * the binary log into files of 300 frames each. Awake creates the base folder.
 * StartRecordingProfilerData picks the next folder for the day and starts the first file. A
 * coroutine then calls StartRecordingToNextFile again every 300 frames, each time turning the
 * profiler off and pointing it at a new file. EndRecordingProfilerData turns the profiler off and
 * stops that chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Rules;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;
using log4net;
using Profiler = UnityEngine.Profiling.Profiler;

namespace Assets.Scripts.AutomatedTesting
{
    public class ProfilerDataRecorder : MonoBehaviour
    {
        protected static ILog logger = LogManager.GetLogger(typeof(ProfilerDataRecorder));
        protected static string PROFILER_DATA_BASE_FOLDER_NAME = "profiler_data";

        protected string profilerDataBaseDir;
        protected string currentProfilerDataDir;
        protected string baseFilename;
        protected int currentFileNum;

        public ProfilerDataRecorder()
        {
        }

        void Awake()
        {
            profilerDataBaseDir = Path.Combine(Application.persistentDataPath, PROFILER_DATA_BASE_FOLDER_NAME);
            if (!Directory.Exists(profilerDataBaseDir))
            {
                Directory.CreateDirectory(profilerDataBaseDir);
            }
        }

        public void StartRecordingProfilerData(string name)
        {
            baseFilename = name;
            currentProfilerDataDir = Path.Combine(profilerDataBaseDir, GetNextProfilerDataFolder());
            if (!Directory.Exists(currentProfilerDataDir))
            {
                Directory.CreateDirectory(currentProfilerDataDir);
            }
            StartRecordingToNextFile();
        }

        private void StartRecordingToNextFile()
        {
            // currentFileNum is post-incremented, so a run named "boot" writes
            // profilerLog_boot_0.txt, then _1, _2 and so on. StartRecordingProfilerData does not
            // reset the counter, so a later run on the same object continues the numbering.
            Profiler.logFile = string.Format("{0}/profilerLog_{1}_{2}.txt", currentProfilerDataDir, baseFilename, currentFileNum++);
            Profiler.enableBinaryLog = true;
            Profiler.enabled = true;
            logger.DebugFormat("Recording profiler data to {0}", Profiler.logFile);
            // The coroutine calls back into this method when it finishes, so the chain keeps going
            // until EndRecordingProfilerData stops all coroutines.
            StartCoroutine(StartNewFileAfter300Frames());
        }

        protected IEnumerator StartNewFileAfter300Frames()
        {
            for (int i = 0; i < 300; ++i)
            {
                yield return new WaitForEndOfFrame();
            }
            // Profiling is turned off before the log file is switched, and
            // StartRecordingToNextFile turns it back on.
            Profiler.enabled = false;
            StartRecordingToNextFile();
        }

        protected string GetNextProfilerDataFolder()
        {
            // Look for all dirs with the filename/date in them
            DirectoryInfo profilerDataBaseDirInfo = new DirectoryInfo(profilerDataBaseDir);
            string date = DateTime.Now.ToString("yyyyMMdd");

            int maxNum = 0;
            foreach (DirectoryInfo folder in profilerDataBaseDirInfo.GetDirectories())
            {
                int folderNum = 0;
                // Only folders named with today's date, an underscore and an integer count. The
                // result is one past the highest such integer, whatever the order: suffixes 0 and
                // 2 give maxNum 3 whichever is seen first, and no match gives 0.
                if (folder.Name.StartsWith(date))
                {
                    // Format is today's date, '_', and then a num, so strip off the first 9 characters
                    string substr = folder.Name.Substring(date.Length + 1);
                    bool success = int.TryParse(substr, out folderNum);
                    if (success)
                    {
                        if (folderNum >= maxNum)
                        {
                            // Successfully parsed, and greater than found, check against all, then set max to parsed max+1
                            maxNum = folderNum + 1;
                        }
                    }
                }
            }
            return string.Format("{0}_{1}", date, maxNum);
        }

        public void EndRecordingProfilerData()
        {
            Profiler.enabled = false;
            StopAllCoroutines();
            // currentFileNum equals the number of files started, since it was incremented after
            // each one.
            logger.DebugFormat("Profiler Data recording complete. {0} files created.", currentFileNum);
        }
    }
}
