/*
 * Carries the bytes, target path and completion callback for one save.
 */
namespace Assets.Scripts.Platform.PS4.IO
{
	public class FileSaveTask
	{
		public byte[] Bytes;
		public string Path;
		public SaveComplete OnComplete;
	}
}
