using System;
using UnityEngine;

// The engine's part: load the launcher, run one frame so it is drawn, then run the typed commands
// until quit, the game's own Application.Quit, or the end of input.
Scenes.Load(0);
Engine.RunFrame();
for(string line; !Engine.quitting && (line = Console.ReadLine()) != null; ) {
	string text = Commands.Run(line);
	if(text.Length > 0) {
		Console.WriteLine(text);
	}
}
Engine.Quit();
