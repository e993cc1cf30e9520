// The start: does Unity's part and no more. It builds the first scene (the persistent RM_Common
// object and Jump, whose Start loads "LoadingScene"), registers the builders of the scenes the code
// loads by name, runs frames, and reads typed commands that stand in for the touch screen and the
// display.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Start.Boot();
		string line;
		while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Start.Execute(line, Console.Out))
				break;
		}
		return 0;
	}
}
