using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine host's part. It builds the game's scene, loads it, and then runs
/// frames of 1/60 s as the typed commands on standard input say, until quit or the end of input.
/// </summary>
public static class Program
{
	public static int Main( string[] i_args )
	{
		string dataPath = "savedata";
		int seed = 1;

		for( int i = 0; i < i_args.Length; ++i )
		{
			if( i_args[ i ] == "--data" && i + 1 < i_args.Length )
			{
				dataPath = i_args[ ++i ];
			}
			else if( i_args[ i ] == "--seed" && i + 1 < i_args.Length )
			{
				seed = int.Parse( i_args[ ++i ] );
			}
			else
			{
				Console.Error.WriteLine( "usage: Example [--data DIR] [--seed N]" );
				return 2;
			}
		}

		GameHost host = GameHost.Launch( dataPath, seed );

		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			if( !host.Run( line, Console.Out ) )
			{
				break;
			}
		}

		host.Quit();
		return 0;
	}
}
