using System.IO;

/// <summary>
/// dotnet run --project host -- [--data DIR] [--seed N] [--platform NAME] [--scene NAME]
/// Reads commands from standard input, one a line, until it ends or the game quits.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		int seed = 1;
		string platform = null;
		string scene = null;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			if (value == null || !(args[i] == "--data" || args[i] == "--seed" || args[i] == "--platform" || args[i] == "--scene")
				|| (args[i] == "--seed" && !int.TryParse(value, out seed)))
			{
				System.Console.Error.WriteLine("usage: dotnet run --project host -- [--data DIR] [--seed N] [--platform NAME] [--scene NAME]");
				return 2;
			}
			if (args[i] == "--data") data = value;
			if (args[i] == "--platform") platform = value;
			if (args[i] == "--scene") scene = value;
			i++;
		}

		GameHost host;
		try
		{
			host = new GameHost(data, seed, platform, scene);
		}
		catch (System.ArgumentException e)
		{
			System.Console.Error.WriteLine(e.Message);
			return 2;
		}

		TextWriter output = System.Console.Out;
		string line;
		while (!host.Quit && (line = System.Console.In.ReadLine()) != null)
		{
			host.Command(line, output);
		}
		if (host.Quit)
		{
			// Quit during the first scene's load, before any command reported it.
			host.Command("", output);
		}
		output.Flush();
		System.Console.Error.WriteLine("[host] callbacks that threw: " + UnityEngine.Engine.Errors);
		return 0;
	}
}
