// The start: does Unity's part. It loads the Menu scene, then plays frames of 1/60 s from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // Each command word maps to the keys held while it runs; wait holds none, so its frames
        // pass with every key up.
        Dictionary< string, KeyCode[] > commands = new Dictionary< string, KeyCode[] >
        {
            { "space", new[] { KeyCode.Space } },
            { "up", new[] { KeyCode.UpArrow } },
            { "down", new[] { KeyCode.DownArrow } },
            { "wait", new KeyCode[ 0 ] }
        };
        // Both builders must be registered before Load, which looks the scene up by name.
        Scenes.Register();
        Host.Load( "Menu" );

        string line;
        while( ( line = Console.ReadLine() ) != null )
        {
            string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
            // Only two words, a known command and a number parsed with invariant culture, play
            // frames: "up 0.5" holds the up arrow for 30 frames, while "up 0,5" or "up" alone
            // prints the help.
            if( words.Length == 2 && commands.TryGetValue( words[ 0 ], out KeyCode[] keys )
                && float.TryParse( words[ 1 ], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds ) )
            {
                Scenes.Play( seconds, keys );
            }
            else if( line.Trim() == "look" )
            {
                Console.WriteLine( Host.Listing() );
            }
            else
            {
                Console.WriteLine( "Commands: space S, up S, down S (hold the key for S seconds), wait S, look" );
            }
        }
    }
}
