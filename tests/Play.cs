using System.Diagnostics;
using Xunit;

// Turns off parallel runs: every test starts its own host, and some share the machine's time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game the way a player does: the host program started with its options, commands
/// typed on its standard input, the screen read back from what it prints.
/// </summary>
public class Play
{
	public string Out;
	public string Err;
	public string Data;

	public static Play Run(string commands, string options = "")
	{
		Play p = new Play();
		p.Data = Path.Combine(Path.GetTempPath(), "moon-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(p.Data);
		p.Again(commands, options);
		return p;
	}

	/// <summary>Starts the program again on the same data folder, as after a restart.</summary>
	public Play Again(string commands, string options = "")
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--data");
		info.ArgumentList.Add(Data);
		foreach (string o in options.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			info.ArgumentList.Add(o);
		}
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		using Process host = Process.Start(info);
		Task<string> err = host.StandardError.ReadToEndAsync();
		Task<string> output = host.StandardOutput.ReadToEndAsync();
		host.StandardInput.Write(commands.Replace("; ", "\n").Replace(";", "\n") + "\n");
		host.StandardInput.Close();
		host.WaitForExit();
		Out = output.Result;
		Err = err.Result;
		Assert.Contains("[host] callbacks that threw: 0", Err);
		return this;
	}

	public string File(string name)
	{
		return System.IO.File.ReadAllText(Path.Combine(Data, name));
	}
}

public static class Saved
{
	/// <summary>Writes saved progress the way the engine keeps it, before the program starts.</summary>
	public static Play With(params string[] prefs)
	{
		Play p = new Play();
		p.Data = Path.Combine(Path.GetTempPath(), "moon-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(p.Data);
		System.IO.File.WriteAllLines(Path.Combine(p.Data, "prefs.txt"), prefs);
		return p;
	}

	public static string Int(string key, int value)
	{
		return "i\t" + key + "\t" + value;
	}

	public static string Str(string key, string value)
	{
		return "s\t" + key + "\t" + value;
	}

	/// <summary>Every hint already seen, so none stops a run.</summary>
	public static readonly string AllHints = Str("hints", new string('y', 22));
}
