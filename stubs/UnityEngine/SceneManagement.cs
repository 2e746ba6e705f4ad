// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders registered through Headless.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal int m_Handle;
		internal string m_Name;
		internal int m_BuildIndex;

		internal Scene(int handle, string name, int buildIndex)
		{
			m_Handle = handle;
			m_Name = name;
			m_BuildIndex = buildIndex;
		}

		public int handle
		{
			get { return m_Handle; }
		}

		public string name
		{
			get { return m_Name; }
		}

		public string path
		{
			// The path is built from the name under Assets/Scenes, unlike Unity, which gives the
			// scene's real asset path.
			get { return m_Name == null ? "" : "Assets/Scenes/" + m_Name + ".unity"; }
		}

		public int buildIndex
		{
			get { return m_BuildIndex; }
		}

		public bool IsValid()
		{
			return m_Handle != 0;
		}

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			GetRootGameObjects(list);
			return list.ToArray();
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			foreach (GameObject go in Lifecycle.SceneRoots())
			{
				if (SceneManager.SceneOf(go).m_Handle == m_Handle) rootGameObjects.Add(go);
			}
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).m_Handle == m_Handle;
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}
	}

	public static class SceneManager
	{
		internal const int DontDestroyHandle = -1;
		private static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		internal static int s_ActiveHandle;
		private static string s_ActiveName = "";
		private static int s_ActiveIndex = -1;
		private static int s_NextHandle = 1;
		private static string s_PendingName;
		private static LoadSceneMode s_PendingMode;
		private static AsyncOperation s_PendingOperation;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		internal static void Register(string name, Action build)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
			{
				if (s_Scenes[i].Key == name)
				{
					s_Scenes[i] = new KeyValuePair<string, Action>(name, build);
					return;
				}
			}
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		private static int IndexOf(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
			{
				if (string.Equals(s_Scenes[i].Key, name, StringComparison.OrdinalIgnoreCase)) return i;
			}
			return -1;
		}

		internal static void Clear()
		{
			s_Scenes.Clear();
			s_ActiveHandle = 0;
			s_ActiveName = "";
			s_ActiveIndex = -1;
			s_PendingName = null;
			s_PendingOperation = null;
		}

		internal static Scene SceneOf(GameObject go)
		{
			GameObject root = go.transform.root.gameObject;
			if (root.m_IsAsset) return new Scene();
			if (root.m_DontDestroyOnLoad) return new Scene(DontDestroyHandle, "DontDestroyOnLoad", -1);
			return GetActiveScene();
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_ActiveHandle, s_ActiveName, s_ActiveIndex);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Request(sceneName, mode);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count)
			{
				Debug.LogError("Cannot load scene: Invalid scene build index " + sceneBuildIndex);
				return;
			}
			Request(s_Scenes[sceneBuildIndex].Key, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!Request(sceneName, mode))
			{
				return null;
			}
			s_PendingOperation = new AsyncOperation();
			// Progress reads 0.9 at once, unlike Unity, where it climbs over frames while the
			// scene loads.
			s_PendingOperation.m_Progress = 0.9f;
			return s_PendingOperation;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count)
			{
				Debug.LogError("Cannot load scene: Invalid scene build index " + sceneBuildIndex);
				return null;
			}
			return LoadSceneAsync(s_Scenes[sceneBuildIndex].Key);
		}

		private static bool Request(string sceneName, LoadSceneMode mode)
		{
			if (IndexOf(sceneName) < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			s_PendingName = sceneName;
			s_PendingMode = mode;
			s_PendingOperation = null;
			return true;
		}

		/// <summary>Performs a requested load: at the end of the frame that asked, or at the start of the next Step when asked between frames.</summary>
		internal static void ProcessPendingLoad()
		{
			if (s_PendingName == null)
			{
				return;
			}
			if (s_PendingOperation != null && !s_PendingOperation.allowSceneActivation)
			{
				return;
			}
			string name = s_PendingName;
			LoadSceneMode mode = s_PendingMode;
			AsyncOperation operation = s_PendingOperation;
			s_PendingName = null;
			s_PendingOperation = null;
			Load(name, mode);
			if (operation != null)
			{
				operation.Complete();
			}
		}

		private static void Load(string name, LoadSceneMode mode)
		{
			int index = IndexOf(name);
			Scene previous = GetActiveScene();
			// With Additive, no new scene is made, and the builder's objects join the active
			// scene. sceneLoaded then gets the active scene. Unity instead loads a separate scene
			// with its own handle and passes that one.
			if (mode == LoadSceneMode.Single)
			{
				Lifecycle.DestroyRoots(false);
				if (previous.IsValid() && sceneUnloaded != null)
				{
					sceneUnloaded(previous);
				}
				s_ActiveHandle = s_NextHandle++;
				s_ActiveName = s_Scenes[index].Key;
				s_ActiveIndex = index;
			}
			Headless.RunRuntimeInitializers(true);
			try
			{
				s_Scenes[index].Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			Scene scene = GetActiveScene();
			if (mode == LoadSceneMode.Single && activeSceneChanged != null)
			{
				activeSceneChanged(previous, scene);
			}
			if (sceneLoaded != null)
			{
				sceneLoaded(scene, mode);
			}
			Headless.RunRuntimeInitializers(false);
		}
	}
}
