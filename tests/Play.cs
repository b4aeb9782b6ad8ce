using System;
using System.Diagnostics;
using System.IO;

// Runs the start (example/) as a player would: typed commands on standard input, with its own data folder.
public sealed class Play
{
	public readonly string DataDir = Directory.CreateTempSubdirectory("glyph-runner-test").FullName;

	public string Run(params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.UseShellExecute = false;
		start.Environment["GAME_DATA_DIR"] = DataDir;
		using(Process process = Process.Start(start))
		{
			process.StandardInput.WriteLine(string.Join("\n", commands));
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	// From the language scene to the table: a language button, the splash, the title and the story skipped.
	public static readonly string[] ToTable = { "press English", "frames 2", "tap", "wait 1", "tap", "wait 1", "tap", "tap", "wait 3" };
}
