using System.Xml.Serialization;
using Assets.Scripts.Platform;
using log4net;
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Manages the information that was saved to file during build automation.
    /// </summary>
    public class BuildInfoManager
    {
        /// <summary>
        /// The path to serialized build info.
        /// </summary>
        public static readonly string BUILD_INFO_PATH = "All/buildInfo";

        /// <summary>
        /// The logger.
        /// </summary>
        protected static ILog logger = LogManager.GetLogger(typeof(BuildInfoManager));

        /// <summary>
        /// If the manager has been initialized.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// The current build info assets.
        /// </summary>
        public BuildInfo BuildInfo;

        protected static BuildInfoManager instance;

        public BuildInfoManager()
        {
        }

        public static BuildInfoManager Instance
        {
            get
            {
                if (instance == null) {
                    instance = new BuildInfoManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// Initialize the manager.
        /// </summary>
        public void Initialize()
        {
            // Sets the flag before loading, so a load that throws on malformed XML is not retried
            // by later calls.
            if (!initialized)
            {
                initialized = true;
                LoadInfo();
            }
        }

        /// <summary>
        /// Loads from the build info resource into the BuildInfo field.
        /// </summary>
        private void LoadInfo()
        {
            // Stays at its default when the resource is missing, which the null check below turns
            // into empty details.
            BuildInfo buildInfo = default(BuildInfo);
            TextAsset buildInfoAsset = GetTextAsset();
            
            if (buildInfoAsset != null)
            {
                using (StringReader stringReader = new StringReader(buildInfoAsset.text))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(BuildInfo));
                    buildInfo = (BuildInfo)serializer.Deserialize(stringReader);
                }
            }

            // After loading, the field is never null: a missing resource or empty result gives a
            // new, empty BuildInfo.
            if (buildInfo != null)
            {
                BuildInfo = buildInfo;
            }
            else
            {
                BuildInfo = new BuildInfo();
            }
        }

        /// <summary>
        /// Writes whatever BuildInfo currently holds, so call Initialize first or the saved details
        /// may be unset.
        /// </summary>
        public void SaveBuildInfo(string path)
        {
            logger.Info("Saving build info.");
            AbstractFileUtility.Instance.Save<BuildInfo>(path, BuildInfo, false, null);
        }

        /// <summary>
        /// Resources.Load takes the path without extension and returns null when nothing exists
        /// there.
        /// </summary>
        public TextAsset GetTextAsset()
        {
            // Important to simply not specify another extension to ensure it can be Resource.Load-ed. e.g. .ass is not ok.
            return Resources.Load<TextAsset>(BUILD_INFO_PATH);
        }
    }
}
