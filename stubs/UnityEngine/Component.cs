// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, Coroutine): not the real
// engine. The lifecycle messages are sent by World (EngineHost.cs).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_tGameObject;
        internal bool m_bAwoken;
        // OnEnable was sent and OnDisable not since.
        internal bool m_bEnabledSent;
        internal bool m_bStarted;

        public GameObject gameObject
        {
            get { return m_tGameObject; }
        }

        public Transform transform
        {
            get { return m_tGameObject.transform; }
        }

        public string tag
        {
            get { return m_tGameObject.tag; }
            set { m_tGameObject.tag = value; }
        }

        public override string name
        {
            get { return m_tGameObject.name; }
            set { m_tGameObject.name = value; }
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return m_tGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_tGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_tGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_tGameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (value != m_bEnabled)
                {
                    m_bEnabled = value;
                    World.Sync(new List<Component> { this });
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return m_bEnabled; }
        }
    }

    /// <summary>
    /// Only StartCoroutine is offered; Unity's MonoBehaviour also has StopCoroutine,
    /// StopAllCoroutines, Invoke and more, none of which this stub has.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private List<Coroutine> m_tCoroutines;

        /// <summary>
        /// Runs the routine at once up to its first yield; it resumes each frame after the
        /// Updates. An inactive object cannot start one, as in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine tRoutine = new Coroutine(routine);
            if (m_tCoroutines == null)
            {
                m_tCoroutines = new List<Coroutine>();
            }
            m_tCoroutines.Add(tRoutine);
            tRoutine.Run();
            return tRoutine;
        }

        internal void ResumeCoroutines()
        {
            if (m_tCoroutines == null)
            {
                return;
            }
            foreach (Coroutine tRoutine in m_tCoroutines.ToArray())
            {
                if (!tRoutine.m_bDone && tRoutine.m_iLastFrame != World.s_iFrame)
                {
                    tRoutine.Run();
                }
            }
            m_tCoroutines?.RemoveAll(i_routine => i_routine.m_bDone);
        }

        internal void StopCoroutines()
        {
            if (m_tCoroutines != null)
            {
                foreach (Coroutine tRoutine in m_tCoroutines)
                {
                    tRoutine.m_bDone = true;
                }
                m_tCoroutines = null;
            }
        }
    }

    /// <summary>
    /// A running routine: each yield waits one frame.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly IEnumerator m_tRoutine;
        internal int m_iLastFrame;
        internal bool m_bDone;

        internal Coroutine(IEnumerator i_routine)
        {
            m_tRoutine = i_routine;
        }

        internal void Run()
        {
            m_iLastFrame = World.s_iFrame;
            // The yielded value is ignored, so a WaitForSeconds or a nested routine also waits
            // just one frame, unlike Unity, which waits for the time or for that routine to end.
            if (!m_bDone && !m_tRoutine.MoveNext())
            {
                m_bDone = true;
            }
        }
    }
}
