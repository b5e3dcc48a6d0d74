using System;

// Starts the game at its Logo scene and runs one typed command a line until the input ends.
Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    try { Host.Do(line, Console.Out); }
    catch (Exception e) { Console.Out.WriteLine("error: " + e.Message); }
}
