// Stand-in for NativeShare: the native share sheet; keeps the subject, title and files of the last share.
using System.Collections.Generic;

public class NativeShare
{
	public static NativeShare LastShared { get; private set; }

	public string Subject { get; private set; }
	public string Title { get; private set; }
	public List<string> Files { get; private set; }

	public NativeShare()
	{
		Files = new List<string>();
	}

	public NativeShare SetSubject(string subject)
	{
		Subject = subject;
		return this;
	}

	public NativeShare SetTitle(string title)
	{
		Title = title;
		return this;
	}

	public NativeShare AddFile(string filePath, string mime = null)
	{
		Files.Add(filePath);
		return this;
	}

	public void Share()
	{
		LastShared = this;
	}
}
