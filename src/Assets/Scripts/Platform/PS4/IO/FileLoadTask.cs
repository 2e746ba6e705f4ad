/*
 * Represents a pending file load. A task records its path, and when the raw bytes arrive,
 * ExecuteOnComplete turns them into a T through XML deserialization and passes the result to the
 * completion callback.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using log4net;

namespace Assets.Scripts.Platform.PS4.IO
{
	public abstract class AbstractFileLoadTask
	{
		public string Path;

		public abstract void ExecuteOnComplete(byte[] bytes, bool success);
	}

	public class FileLoadTask <T> : AbstractFileLoadTask
	{
		protected readonly ILog logger = LogManager.GetLogger(typeof (AbstractFileLoadTask));

		public LoadComplete<T> OnComplete;

		public override void ExecuteOnComplete(byte[] bytes, bool success)
		{
			if (success)
			{
				T result;
				try
				{
					logger.Info("Deserializing...");

					// DTD content is ignored and no resolver is set, so parsing uses only the
					// supplied bytes.
					using (StreamReader streamReader = new StreamReader(new MemoryStream(bytes)))
					using (XmlReader xmlReader = XmlReader.Create(streamReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
					{
						XmlSerializer serializer = new XmlSerializer(typeof (T));
						result = (T) serializer.Deserialize(xmlReader);
						logger.Info("Deserialization successful!");
					}
				}
				catch (Exception e)
				{
					logger.InfoFormat("Failed to deserialize! {0}", e.Message);
					// Any deserialization error turns the load into a failure, so the callback
					// gets default(T) and false, the same as a failed read.
					result = default(T);
					success = false;
				}
				if (OnComplete != null)
				{
					OnComplete(result, success);
				}
			}
			else
			{
				if (OnComplete != null)
				{
					OnComplete(default(T), false);
				}
			}
		}
	}
}
