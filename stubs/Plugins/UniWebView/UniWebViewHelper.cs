// Stand-in for UniWebView's UniWebViewHelper: URLs of files under the streaming assets folder.
using UnityEngine;

public static class UniWebViewHelper
{
	public static string StreamingAssetURLForPath(string path)
	{
		return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, path).Replace('\\', '/');
	}
}
