using System;
using UnityEngine;

// The host's part: starts the first scene, runs frames and reads typed commands (see README).
public static class Program
{
	public static void Main(string[] args)
	{
		Play.Start(null);
		string line;
		while (!Play.Ended && (line = Console.ReadLine()) != null)
		{
			string output = Play.Do(line);
			if (output.Length > 0) Console.Write(output);
		}
	}
}
