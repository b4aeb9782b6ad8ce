using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

// Runs the start (example/) as a player would: typed commands on standard input, with its own data folder.
public sealed class Play
{
	public readonly string DataDir = Directory.CreateTempSubdirectory("glyph-runner-test").FullName;

	// Each argument is a command or an array of commands.
	public string Run(params object[] commands)
	{
		List<string> lines = new List<string>();
		foreach(object command in commands)
		{
			if(command is string[] many)
			{
				lines.AddRange(many);
			}
			else
			{
				lines.Add((string)command);
			}
		}
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["GAME_DATA_DIR"] = DataDir;
		using(Process process = Process.Start(start))
		{
			process.StandardInput.WriteLine(string.Join("\n", lines));
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	// From the language scene to the table: a language button, the splash, the title and the story skipped.
	public static readonly string[] ToTable = { "press English", "frames 2", "tap", "wait 1", "tap", "wait 1", "tap", "tap", "wait 3" };
}
