using System;
using System.IO;
using Xunit;

// Runs the game as the example joins it: a fresh save folder, the placeholder scene, typed commands.
public static class Session
{
	public static string NewSaveFolder()
	{
		// "N" formats the GUID as 32 hex digits without dashes, giving each test its own folder.
		string dir = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Starts the game on a save folder and lets the title screen play in.
	public static Game Start(string saveFolder = null)
	{
		Game game = Program.Start(saveFolder ?? NewSaveFolder());
		// Three seconds lets the title screen play in.
		Do("wait 3");
		return game;
	}

	// Runs the commands; a script's exception fails the test.
	public static string Do(params string[] lines)
	{
		string output = "";
		foreach (string line in lines) {
			string o = Program.Do(line);
			// A reply naming an exception or an error fails the test, even for a command meant to
			// be refused.
			Assert.DoesNotContain("exception:", o);
			Assert.DoesNotContain("error:", o);
			output += o;
		}
		return output;
	}
}
