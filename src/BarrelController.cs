using UnityEngine;

/// <summary>
/// An exploding barrel; it ends the game only once.
/// </summary>
public class BarrelController : MonoBehaviour
{
	public bool								bBarrelHit = false;
}
