using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name: each is an AudioSource among this object's children, found by
/// its clip's or its object's name.
/// </summary>
public class AudioHandler : MonoBehaviour
{
	private List<string>					m_tToPlay = new List<string>();

	// Starts on the next frame, once, however often it is asked for in this one.
	public void Play( string i_sName )
	{
		if( !m_tToPlay.Contains( i_sName ) )
			m_tToPlay.Add( i_sName );
	}

	public void PlayNoDelay( string i_sName )
	{
		AudioSource source = FindSource( i_sName );
		if( source != null )
			source.Play();
	}

	public void Stop( string i_sName )
	{
		m_tToPlay.Remove( i_sName );

		AudioSource source = FindSource( i_sName );
		if( source != null )
			source.Stop();
	}

	private void Update()
	{
		foreach( string sound in m_tToPlay )
		{
			PlayNoDelay( sound );
		}
		m_tToPlay.Clear();
	}

	private AudioSource FindSource( string i_sName )
	{
		foreach( AudioSource source in GetComponentsInChildren< AudioSource >( true ) )
		{
			if( source.name == i_sName || ( source.clip != null && source.clip.name == i_sName ) )
				return source;
		}

		Debug.LogWarning( "AudioHandler: no sound named " + i_sName );
		return null;
	}
}
