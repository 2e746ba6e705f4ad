/*
 * The path is combined with Application.persistentDataPath only when asked. A rooted path still
 * wins in that case, because Path.Combine returns the second path when it is rooted.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using log4net;
using UnityEngine;

namespace Assets.Scripts.Platform.Common.IO
{
	/// <summary>
	/// Saved files as XML (XmlSerializer), relative to Application.persistentDataPath unless told
	/// otherwise. Results are handed to the callback before returning.
	/// </summary>
	public static class FileUtilityHelper
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(FileUtilityHelper));

		private static string GetFullPath(string path, bool usePersistentDataPath)
		{
			return usePersistentDataPath ? Path.Combine(Application.persistentDataPath, path) : path;
		}

		public static void LoadFile<T>(string path, bool usePersistentDataPath, LoadComplete<T> onComplete)
		{
			string fullPath = GetFullPath(path, usePersistentDataPath);
			// For a missing file the result stays default(T) and success stays false, the same as
			// a failed read.
			T result = default(T);
			bool success = false;
			if (File.Exists(fullPath))
			{
				try
				{
					using (StreamReader streamReader = new StreamReader(fullPath))
					using (XmlReader xmlReader = XmlReader.Create(streamReader))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(T));
						result = (T)serializer.Deserialize(xmlReader);
						success = true;
					}
				}
				catch (Exception e)
				{
					logger.WarnFormat("Failed to load {0}: {1}", fullPath, e.Message);
					// A read or XML error is logged as a warning and not rethrown.
					result = default(T);
				}
			}
			else
			{
				logger.InfoFormat("No file at {0}", fullPath);
			}

			if (onComplete != null)
			{
				onComplete(result, success);
			}
		}

		public static void Save<T>(string path, T obj, bool usePersistentDataPath, SaveComplete onComplete)
		{
			string fullPath = GetFullPath(path, usePersistentDataPath);
			bool success = false;
			try
			{
				string directory = Path.GetDirectoryName(fullPath);
				// A bare file name has no directory part. CreateDirectory does nothing when the
				// folder already exists.
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}
				// StreamWriter creates or overwrites the file. success is set only after the
				// writer is disposed, so a write that throws reports false.
				using (StreamWriter streamWriter = new StreamWriter(fullPath))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(T));
					serializer.Serialize(streamWriter, obj);
				}
				success = true;
				logger.InfoFormat("Saved {0}", fullPath);
			}
			catch (Exception e)
			{
				// Errors are logged, not thrown, so a caller learns of a failure only through the
				// callback.
				logger.ErrorFormat("Failed to save {0}: {1}", fullPath, e.Message);
			}

			if (onComplete != null)
			{
				onComplete(success);
			}
		}
	}
}
