// Stand-in for the Unity engine (UnityEngine.GameObject): not the real engine. A GameObject holds
// its components, the first always its Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_tComponents = new List<Component>();
        internal bool m_bActiveSelf = true;
        // False while the scene it was made in is still being built.
        internal bool m_bLoaded;
        // A prefab: outside the scene.
        internal bool m_bAsset;

        /// <summary>
        /// Any string is kept here, unlike Unity, where assigning a tag that is not defined in the
        /// project's tag list throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        /// <summary>
        /// A Transform subclass among the types (RectTransform) is made the object's Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_bLoaded = !World.s_bBuilding;
            World.s_tObjects.Add(this);
            Type tTransformType = Array.Find(components, i_type => typeof(Transform).IsAssignableFrom(i_type)) ?? typeof(Transform);
            Attach((Transform)Activator.CreateInstance(tTransformType));
            foreach (Type tType in components)
            {
                if (tType != tTransformType)
                {
                    AddComponent(tType);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)m_tComponents[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_bActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform tParent = transform.m_tParent;
                return m_bActiveSelf && (tParent == null || tParent.gameObject.activeInHierarchy);
            }
        }

        // Gets messages: in the loaded scene, active, not destroyed.
        internal bool IsLive
        {
            get { return !m_bAsset && m_bLoaded && !m_bDestroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (value != m_bActiveSelf)
            {
                m_bActiveSelf = value;
                World.Sync(World.ComponentsOf(this));
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component tComp in m_tComponents)
            {
                if (tComp is T tFound)
                {
                    return tFound;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] tFound = GetComponentsInChildren<T>(false);
            return tFound.Length > 0 ? tFound[0] : default(T);
        }

        /// <summary>
        /// This object and all below it, parents first; inactive ones only when asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> tFound = new List<T>();
            Collect(this, includeInactive, tFound);
            return tFound.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform tAt = transform; tAt != null; tAt = tAt.m_tParent)
            {
                T tFound = tAt.gameObject.GetComponent<T>();
                if (tFound != null)
                {
                    return tFound;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private Component AddComponent(Type i_type)
        {
            // Through a private constructor too (AnalyticsManager has one).
            Component tComp = (Component)Activator.CreateInstance(i_type, true);
            Attach(tComp);
            World.Sync(new List<Component> { tComp });
            return tComp;
        }

        internal void Attach(Component i_comp)
        {
            i_comp.m_tGameObject = this;
            m_tComponents.Add(i_comp);
            if (!m_bAsset)
            {
                World.s_tComponents.Add(i_comp);
            }
        }

        private static void Collect<T>(GameObject i_obj, bool i_bIncludeInactive, List<T> o_found)
        {
            if (!i_bIncludeInactive && !i_obj.activeInHierarchy)
            {
                return;
            }
            foreach (Component tComp in i_obj.m_tComponents)
            {
                if (tComp is T tFound)
                {
                    o_found.Add(tFound);
                }
            }
            foreach (Transform tChild in i_obj.transform.m_tChildren)
            {
                Collect(tChild.gameObject, i_bIncludeInactive, o_found);
            }
        }
    }
}
