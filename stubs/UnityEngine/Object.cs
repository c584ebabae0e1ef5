// Stand-in for the Unity engine (UnityEngine.Object): not the real engine. It keeps the objects of
// one scene and plays Unity's lifecycle; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_sName = "";
        internal bool m_bDestroyed;

        public virtual string name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object i_a, Object i_b)
        {
            bool bANull = (object)i_a == null || i_a.m_bDestroyed;
            bool bBNull = (object)i_b == null || i_b.m_bDestroyed;
            if (bANull || bBNull)
            {
                return bANull && bBNull;
            }
            return ReferenceEquals(i_a, i_b);
        }

        public static bool operator !=(Object i_a, Object i_b)
        {
            return !(i_a == i_b);
        }

        public override bool Equals(object i_other)
        {
            return i_other is Object tOther ? this == tOther : i_other == null && m_bDestroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T i_original, Vector3 i_position, Quaternion i_rotation) where T : Object
        {
            return (T)Instantiate((Object)i_original, i_position, i_rotation);
        }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (or of a component's GameObject) into the
        /// scene, the root at the given pose, and returns the clone of the original.
        /// </summary>
        public static Object Instantiate(Object i_original, Vector3 i_position, Quaternion i_rotation)
        {
            // A source that is neither a GameObject nor a Component fails the cast and throws
            // here, whereas Unity's Instantiate also clones other objects such as
            // ScriptableObjects.
            GameObject tSource = i_original as GameObject ?? ((Component)i_original).gameObject;
            Dictionary<object, object> tMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> tNew = new List<Component>();
            GameObject tRoot = CloneObject(tSource, null, tMap, tNew);
            foreach (KeyValuePair<object, object> tPair in tMap)
            {
                if (tPair.Key is Component tFrom && !(tFrom is Transform))
                {
                    CopyFields(tFrom, (Component)tPair.Value, tMap);
                }
            }
            tRoot.name = tSource.name + "(Clone)";
            tRoot.transform.m_vLocalPosition = i_position;
            tRoot.transform.m_qLocalRotation = i_rotation;
            World.Sync(tNew);
            return (Object)tMap[i_original];
        }

        public static void Destroy(Object i_obj)
        {
            if ((object)i_obj != null && !i_obj.m_bDestroyed && !World.s_tPendingDestroy.Contains(i_obj))
            {
                World.s_tPendingDestroy.Add(i_obj);
            }
        }

        public static void DestroyImmediate(Object i_obj)
        {
            World.DestroyNow(i_obj);
        }

        /// <summary>
        /// The first live object of the type in the scene (an active GameObject); prefabs are not
        /// searched.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component tComp in World.s_tComponents)
            {
                if (tComp is T tFound && !tComp.m_bDestroyed && tComp.m_tGameObject.activeInHierarchy)
                {
                    return tFound;
                }
            }
            return null;
        }

        private static GameObject CloneObject(GameObject i_source, Transform i_parent, Dictionary<object, object> o_map, List<Component> o_new)
        {
            Transform tFrom = i_source.transform;
            GameObject tClone = new GameObject(i_source.name, tFrom.GetType());
            tClone.tag = i_source.tag;
            tClone.layer = i_source.layer;
            tClone.m_bActiveSelf = i_source.activeSelf;
            Transform tTo = tClone.transform;
            tTo.m_vLocalPosition = tFrom.m_vLocalPosition;
            tTo.m_qLocalRotation = tFrom.m_qLocalRotation;
            tTo.m_vLocalScale = tFrom.m_vLocalScale;
            if (i_parent != null)
            {
                tTo.m_tParent = i_parent;
                i_parent.m_tChildren.Add(tTo);
            }
            o_map[i_source] = tClone;
            o_map[tFrom] = tTo;
            o_new.Add(tTo);
            for (int i = 1; i < i_source.m_tComponents.Count; ++i)
            {
                Component tComp = i_source.m_tComponents[i];
                // Built without its constructor: every field is copied from the original below.
                Component tCopy = (Component)RuntimeHelpers.GetUninitializedObject(tComp.GetType());
                tClone.Attach(tCopy);
                o_map[tComp] = tCopy;
                o_new.Add(tCopy);
            }
            foreach (Transform tChild in tFrom.m_tChildren)
            {
                CloneObject(tChild.gameObject, tTo, o_map, o_new);
            }
            return tClone;
        }

        // Every field from the component's own type down to Component (the engine's bookkeeping
        // in Object, Component and MonoBehaviour is not copied).
        private static void CopyFields(Component i_from, Component i_to, Dictionary<object, object> i_map)
        {
            // Unlike Unity, which copies only serialized fields and leaves the rest at their
            // initial values, every declared field here is copied, private and non-serialized ones
            // included.
            for (Type tType = i_from.GetType(); tType != typeof(Component); tType = tType.BaseType)
            {
                if (tType == typeof(MonoBehaviour))
                {
                    continue;
                }
                foreach (FieldInfo tField in tType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    tField.SetValue(i_to, Remap(tField.GetValue(i_from), i_map));
                }
            }
        }

        // A reference into the cloned hierarchy points to the clone; lists and arrays are copied.
        private static object Remap(object i_value, Dictionary<object, object> i_map)
        {
            if (i_value == null)
            {
                return null;
            }
            if (i_map.TryGetValue(i_value, out object tMapped))
            {
                return tMapped;
            }
            if (i_value is Array tArray)
            {
                Array tCopy = Array.CreateInstance(tArray.GetType().GetElementType(), tArray.Length);
                for (int i = 0; i < tArray.Length; ++i)
                {
                    tCopy.SetValue(Remap(tArray.GetValue(i), i_map), i);
                }
                return tCopy;
            }
            Type tType = i_value.GetType();
            if (tType.IsGenericType && tType.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList tCopy = (IList)Activator.CreateInstance(tType);
                foreach (object tItem in (IList)i_value)
                {
                    tCopy.Add(Remap(tItem, i_map));
                }
                return tCopy;
            }
            // Any other object is shared with the original, whereas Unity gives the clone its own
            // copy of each serialized field that holds a plain serializable class.
            return i_value;
        }
    }
}
