// Stand-in for UniWebView: a native web view that keeps its settings, loaded URL, visibility and the scripts sent to it; no page is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate bool ShouldCloseDelegate(UniWebView webView);

	public event ShouldCloseDelegate OnShouldClose;

	public RectTransform ReferenceRectTransform { get; set; }
	public string Url { get; private set; }
	public bool IsShowing { get; private set; }
	public bool ZoomEnabled { get; private set; }
	public bool UseWideViewPort { get; private set; }
	public bool BackButtonEnabled { get; private set; }
	public List<string> EvaluatedScripts = new List<string>();

	public void Load(string url, bool skipEncoding = false, string readAccessURL = null)
	{
		Url = url;
	}

	public bool Show(bool fade = false, int edge = 0, float duration = 0.4f, Action completionHandler = null)
	{
		IsShowing = true;
		if (completionHandler != null)
		{
			completionHandler();
		}
		return true;
	}

	public bool Hide(bool fade = false, int edge = 0, float duration = 0.4f, Action completionHandler = null)
	{
		IsShowing = false;
		if (completionHandler != null)
		{
			completionHandler();
		}
		return true;
	}

	public void SetZoomEnabled(bool enabled)
	{
		ZoomEnabled = enabled;
	}

	public void SetUseWideViewPort(bool use)
	{
		UseWideViewPort = use;
	}

	public void SetBackButtonEnabled(bool enabled)
	{
		BackButtonEnabled = enabled;
	}

	/// <summary>
	/// The completion handler is never called here; the real web view calls it once the script has
	/// run.
	/// </summary>
	public void EvaluateJavaScript(string jsString, Action<string> completionHandler = null)
	{
		EvaluatedScripts.Add(jsString);
	}
}
