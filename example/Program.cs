// Starts the game as Unity would and reads the player's commands, one a line, until the input ends
// or the game quits.
using System;

var game = new Game();
Console.Write(game.Screen());
string line;
while (!game.HasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() != "") Console.Write(game.Do(line));
}
