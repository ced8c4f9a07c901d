using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Starts the app on a data folder (the first argument, else VR_DATA, else "data") and takes
	/// commands from standard input until it ends or the app quits. Frames go on while it waits.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string folder = args.Length > 0 ? args[0] : (Environment.GetEnvironmentVariable("VR_DATA") ?? "data");
			Scene.Build(folder);
			Commands commands = new Commands();
			commands.Frames(1);
			Task<string> next = Task.Run(() => Console.ReadLine());
			while (!PlayerLoop.hasQuit)
			{
				if (!next.IsCompleted)
				{
					commands.Frames(1);
					continue;
				}
				if (next.Result == null || !commands.Execute(next.Result))
					break;
				next = Task.Run(() => Console.ReadLine());
			}
			if (PlayerLoop.hasQuit)
				Console.WriteLine("[app] quit");
		}
	}
}
