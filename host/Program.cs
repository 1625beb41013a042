using UnityEngine;

// The start: builds the scene as Unity loads it, then runs the engine loop and prints what the player sees.
static class Program
{
	static void Main(string[] args)
	{
		EngineLoop.RunFrame();
	}
}
