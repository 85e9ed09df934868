using System;
using UnityEngine;

// Plays the engine's part: composes the scene, then turns each typed line into the player's taps
// or into frames of game time. End of input quits, saving PlayerPrefs.
Scene scene = Scene.Compose();
string line;
while ((line = Console.ReadLine()) != null)
    Console.Write(scene.Run(line));
PlayerLoop.Quit();
