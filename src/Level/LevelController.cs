using UnityEngine;

namespace Level
{
	/// <summary>
	/// A level GameController knows of; ReInit puts it back as it started.
	/// </summary>
	public class LevelController : MonoBehaviour
	{
		private Vector3						m_tStartPosition;
		private Quaternion					m_tStartRotation;

		private void Start()
		{
			m_tStartPosition = transform.position;
			m_tStartRotation = transform.rotation;
			GameController.Instance.AddLevelController( this );
		}

		private void OnDestroy()
		{
			if( GameController.Instance != null )
				GameController.Instance.RemoveLevelController( this );
		}

		public void ReInit()
		{
			transform.position = m_tStartPosition;
			transform.rotation = m_tStartRotation;
		}
	}
}
