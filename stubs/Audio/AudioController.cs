// Replacement for the audio plug-in's AudioController. There is no sound device, so each sound and
// the start of the music are written to the console, where a player or a test can read them.
using System;

public static class AudioController
{
	public static void Play( string audioID )
	{
		Console.WriteLine( "[audio] " + audioID );
	}

	public static void PlayMusicPlaylist()
	{
		Console.WriteLine( "[audio] music playlist" );
	}
}
