using UnityEngine;

namespace Camera
{
	/// <summary>
	/// A camera GameController knows of; ReInit puts it back where it started.
	/// </summary>
	public class CameraController : MonoBehaviour
	{
		private Vector3						m_tStartPosition;
		private Quaternion					m_tStartRotation;

		private void Start()
		{
			m_tStartPosition = transform.position;
			m_tStartRotation = transform.rotation;
			GameController.Instance.AddCameraController( this );
		}

		private void OnDestroy()
		{
			if( GameController.Instance != null )
				GameController.Instance.RemoveCameraController( this );
		}

		public void ReInit()
		{
			transform.position = m_tStartPosition;
			transform.rotation = m_tStartRotation;
		}
	}
}
