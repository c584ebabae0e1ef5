using UnityEngine;

/// <summary>
/// The car's engine and drift sounds. The engine's pitch follows the speed; the drift is loud
/// while the player holds and quiet otherwise.
/// </summary>
public class CarDriftSound : MonoBehaviour
{
	public AudioSource						engineSound;
	public AudioSource						driftSound;

	[Header( "Engine" )]
	public float							minPitch = 0.8f;
	public float							pitchPerSpeed = 0.005f;

	[Header( "Drift" )]
	public float							driftPressVolume = 1f;
	public float							driftNoPressVolume = 0.2f;

	public void UnMuteEngine()
	{
		engineSound.mute = false;
		if( !engineSound.isPlaying )
			engineSound.Play();
	}

	public void MuteEngine()
	{
		engineSound.mute = true;
	}

	public void UnMuteDrifting()
	{
		driftSound.mute = false;
		if( !driftSound.isPlaying )
			driftSound.Play();
	}

	public void MuteDrifting()
	{
		driftSound.mute = true;
	}

	public void SetBaseSpeed( float i_fSpeed )
	{
		engineSound.pitch = minPitch + i_fSpeed * pitchPerSpeed;
	}

	public void SetDriftPressState()
	{
		driftSound.volume = driftPressVolume;
	}

	public void SetDriftNoPressState()
	{
		driftSound.volume = driftNoPressVolume;
	}
}
