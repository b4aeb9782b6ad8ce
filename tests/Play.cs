using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

// Runs the start (example/) as a player would: typed commands on standard input, with its own data folder.
public sealed class Play
{
	public readonly string DataDir = Directory.CreateTempSubdirectory("glyph-runner-test").FullName;
	// The same commands give the same run.
	public int Seed = 1;
	public string Alias = "Player";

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
		start.Environment["GAME_SEED"] = Seed.ToString();
		start.Environment["GAME_CENTER_ALIAS"] = Alias;
		using(Process process = Process.Start(start))
		{
			process.StandardInput.WriteLine(string.Join("\n", lines));
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			// A script's exception (a missing text key among them) fails every test.
			Xunit.Assert.DoesNotContain("[exception]", output);
			return output;
		}
	}

	// A save as the game keeps it (P31Prefs' file), e.g. Save("Gold=150", "SeenMenuTutorial=1").
	public Play Save(params string[] ints)
	{
		List<string> pairs = new List<string>();
		foreach(string pair in ints)
		{
			string[] kv = pair.Split('=');
			pairs.Add("\"" + kv[0] + "\":" + kv[1]);
		}
		File.WriteAllText(Path.Combine(DataDir, "p31prefs.json"), "{\"ints\":{" + string.Join(",", pairs) + "}}");
		return this;
	}

	// Friends of the game service stand-in, e.g. "Eve|E1|cldist=8".
	public Play Friends(params string[] lines)
	{
		File.WriteAllLines(Path.Combine(DataDir, "gamecenter_friends.txt"), lines);
		return this;
	}

	// A save past the menu help with one familiar owned and equipped (its index in the equipment list).
	public Play SaveFamiliar(int index, string name)
	{
		File.WriteAllText(Path.Combine(DataDir, "p31prefs.json"), "{\"ints\":{\"SeenMenuTutorial\":1,\"EquippedFamiliar\":" + index
			+ "},\"dictionaries\":{\"Inventory\":{\"" + name + "\":1}}}");
		return this;
	}

	public string Prefs
	{
		get { return System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Path.Combine(DataDir, "p31prefs.json")), "\\s", ""); }
	}

	// What the last `show` of a run printed.
	public static string LastShow(string output)
	{
		return output.Substring(output.LastIndexOf("[show]"));
	}

	// From the table into Crow's Landing, past the load screen and the landing, up to the first-run tutorial.
	public static readonly string[] ToCrowsLanding = { "press CrowsLandingButton", "wait 2", "press TravelYes", "wait 4" };

	// From the table to the book's quest page, and what it shows.
	public static readonly string[] QuestPage = { "press Book", "wait 2", "press Quests", "wait 1.5", "show" };

	// From the language scene to the table: a language button, the splash, the title and the story skipped.
	public static readonly string[] ToTable = { "press English", "wait 6", "tap", "frames 5", "tap", "wait 3", "tap", "tap", "wait 3" };
}
