// Stand-in for the NativeShare plugin (the device's share sheet): logs what it is given and records it for the tests.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NativeShare
{
	// Stand-in only, visible to the tests: every share, in order.
	internal static readonly List<NativeShare> shared = new List<NativeShare>();

	internal readonly List<string> files = new List<string>();
	internal string subject, text;

	public NativeShare AddFile(string filePath)
	{
		if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) files.Add(filePath);
		else Debug.LogError("share: no file at '" + filePath + "'");
		return this;
	}

	public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
	public NativeShare SetText(string text) { this.text = text; return this; }

	public void Share()
	{
		shared.Add(this);
		Debug.Log("share: \"" + subject + "\" \"" + text + "\" files: " + (files.Count == 0 ? "none" : string.Join(", ", files)));
	}
}
