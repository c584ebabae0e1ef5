using UnityEngine;

/// <summary>
/// A granny walks out from the middle and leaves once past the arena's edge.
/// </summary>
public class GrannyWalk : MonoBehaviour
{
	public TheLogic							logicRef;
	public float							Speed = 1f;
	public bool								GrannyHit = false;

	private void Update()
	{
		if( logicRef.bPaused || logicRef.bGameOver )
			return;

		transform.Translate( Vector3.forward * Speed * Time.deltaTime );

		// Same edge as TheLogic's out-of-bounds check.
		float edge = ( logicRef.DriveableArea.transform.localScale.x + 2 ) / 2;
		Vector3 pos = transform.position;
		if( pos.x * pos.x + pos.z * pos.z > edge * edge )
		{
			logicRef.grannyList.Remove( gameObject );
			Destroy( gameObject );
		}
	}
}
