using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A start of the app in the start program's scene, on a data folder of its own. The replacement
/// content and statistics server runs for all of them, reached through the proxy setting.
/// </summary>
public class App
{
	public static readonly string StatsLog = Path.Combine(Directory.CreateTempSubdirectory("vr").FullName, "stats.log");

	static App()
	{
		HttpClient.DefaultProxy = new WebProxy(ContentServer.Start("http://127.0.0.1:0", StatsLog).Urls.First());
	}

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

	/// <summary>
	/// Runs frames until the condition holds, at most count.
	/// </summary>
	public void WaitFor(Func<bool> condition, int count = 120)
	{
		for (int i = 0; i < count && !condition(); i++)
			m_commands.Frames(1);
	}

	public static string Texture(string name)
	{
		Texture texture = GameObject.Find(name).GetComponent<Renderer>().material.mainTexture;
		return texture == null ? null : texture.name;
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
