// Starts the game at the title scene and runs it from commands typed one a line:
// wait SECONDS, tap X Y (from the top left), key NAME, show.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Engine.Load(0);
string line;
while(!Engine.quit && (line = Console.ReadLine()) != null){
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if(word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], CultureInfo.InvariantCulture, out float seconds))
		Engine.Wait(seconds);
	else if(word.Length == 3 && word[0] == "tap" && float.TryParse(word[1], CultureInfo.InvariantCulture, out float x) && float.TryParse(word[2], CultureInfo.InvariantCulture, out float y))
		Engine.Tap(x, y);
	else if(word.Length == 2 && word[0] == "key" && Enum.TryParse(word[1], out KeyCode key))
		Engine.Key(key);
	else if(word.Length == 1 && word[0] == "show"){
		foreach(var drawn in Engine.drawn)
			Console.WriteLine("draw " + drawn.texture + " " + drawn.rect + " alpha " + drawn.alpha.ToString("0.00", CultureInfo.InvariantCulture));
		foreach(GameObject obj in Engine.objects)
			Console.WriteLine("object " + obj.name + " at " + obj.transform.position);
	}
	else if(word.Length > 0)
		Console.WriteLine("unknown command: " + line);
}
