// Stand-in for the Unity engine (Transform, RectTransform): not the real engine. The pose math is
// Unity's: scale, then rotate, then translate, up the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_vLocalPosition = Vector3.zero;
        internal Quaternion m_qLocalRotation = Quaternion.identity;
        internal Vector3 m_vLocalScale = Vector3.one;
        internal Transform m_tParent;
        internal readonly List<Transform> m_tChildren = new List<Transform>();

        public Vector3 localPosition
        {
            get { return m_vLocalPosition; }
            set { m_vLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_qLocalRotation; }
            set { m_qLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_vLocalScale; }
            set { m_vLocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_tParent == null ? m_vLocalPosition : m_tParent.TransformPoint(m_vLocalPosition); }
            set { m_vLocalPosition = m_tParent == null ? value : m_tParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_tParent == null ? m_qLocalRotation : m_tParent.rotation * m_qLocalRotation; }
            set { m_qLocalRotation = m_tParent == null ? value : Quaternion.Inverse(m_tParent.rotation) * value; }
        }

        /// <summary>
        /// Internal in this stub; Unity's Transform exposes lossyScale publicly.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_tParent == null ? m_vLocalScale : Vector3.Scale(m_tParent.lossyScale, m_vLocalScale); }
        }

        public Transform parent
        {
            get { return m_tParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// With worldPositionStays the world position, rotation and scale are kept; otherwise the
        /// local ones.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 vPosition = position;
            Quaternion qRotation = rotation;
            Vector3 vScale = lossyScale;
            m_tParent?.m_tChildren.Remove(this);
            m_tParent = parent;
            parent?.m_tChildren.Add(this);
            if (worldPositionStays)
            {
                position = vPosition;
                rotation = qRotation;
                m_vLocalScale = parent == null ? vScale : Vector3.Divide(vScale, parent.lossyScale);
            }
            World.Sync(World.ComponentsOf(gameObject));
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 vPoint = m_vLocalPosition + m_qLocalRotation * Vector3.Scale(m_vLocalScale, position);
            return m_tParent == null ? vPoint : m_tParent.TransformPoint(vPoint);
        }

        /// <summary>
        /// Internal in this stub, whereas Unity's InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 i_position)
        {
            Vector3 vPoint = m_tParent == null ? i_position : m_tParent.InverseTransformPoint(i_position);
            return Vector3.Divide(Quaternion.Inverse(m_qLocalRotation) * (vPoint - m_vLocalPosition), m_vLocalScale);
        }

        /// <summary>
        /// Moves along its own axes; the scale does not stretch the move.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        /// <summary>
        /// Turns by the Euler angles (degrees) about its own axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_qLocalRotation = Quaternion.Normalize(m_qLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle));
        }
    }

    /// <summary>
    /// Adds nothing in this stub; Unity's RectTransform also carries anchors, pivot and size for UI
    /// layout.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
