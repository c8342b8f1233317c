// The example host: starts the game at the menu and reads the player's commands from standard input,
// one a line, until the input ends or the game quits.
using System;

Host host = new Host();
string line;
while ((line = Console.ReadLine()) != null && host.Run(line)) { }
