// The start: does the host's part (registers the scenes, loads them, plays frames and sets the input a
// player would give) and prints everything the scripts log.
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scenes.Register();
		Host.Load("Menu");
		Host.Run(3);
		return 0;
	}
}
