// The host: does the engine's part for the game. Reads commands, one a line, from a file given as the argument
using UnityEngine;
// or from standard input, and prints what each did (see README.md).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host.Start();
		string line;
		while (!Player.quitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			string output = Host.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
		return 0;
	}
}
