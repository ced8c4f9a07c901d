using System;
using System.IO;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the app in the start program's scene, on a data folder of its own.
/// </summary>
public class App
{
	public readonly string Folder;
	readonly Commands m_commands = new Commands();

	public App(string folder = null)
	{
		Folder = folder ?? Directory.CreateTempSubdirectory("vr").FullName;
		Scene.Build(Folder);
		m_commands.Frames(1);
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines)
			m_commands.Execute(line);
	}

	/// <summary>
	/// A copy of the Android stand-in's sample data folder.
	/// </summary>
	public static string Sample()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "VrMediaCentre.slnx")))
			root = Path.GetDirectoryName(root);
		string folder = Directory.CreateTempSubdirectory("vr").FullName;
		string sample = Path.Combine(root, "stubs", "AndroidApp", "sample");
		foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(folder, Path.GetRelativePath(sample, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		return folder;
	}

	public static VrItem Item(string id)
	{
		return Tools.GetHomeScript().FindVrItem(id);
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}
}
