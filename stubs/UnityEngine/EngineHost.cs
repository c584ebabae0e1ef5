// Stand-in for the Unity engine's player loop: not the real engine. EngineHost is stand-in only:
// the start (the engine host) and the tests drive the scene and the frames through it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the host's side of the engine.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// New GameObjects and components now go into a scene being built: nothing wakes until
        /// LoadScene, so all fields can be set first.
        /// </summary>
        public static void BeginScene(string i_name)
        {
            World.s_bBuilding = true;
            World.s_sSceneName = i_name;
        }

        /// <summary>
        /// Moves the object and its children out of the scene into the assets: a prefab gets no
        /// messages and FindObjectOfType does not see it.
        /// </summary>
        public static void MakePrefab(GameObject i_obj)
        {
            i_obj.transform.SetParent(null, true);
            List<Component> tComps = World.ComponentsOf(i_obj);
            foreach (GameObject tObj in World.ObjectsOf(i_obj))
            {
                tObj.m_bAsset = true;
                World.s_tObjects.Remove(tObj);
            }
            World.s_tAssets.Add(i_obj);
            World.Sync(tComps);
            foreach (Component tComp in tComps)
            {
                World.s_tComponents.Remove(tComp);
            }
        }

        /// <summary>
        /// Ends the build: Awake on every component of every active object, then OnEnable, then
        /// SceneManager.sceneLoaded. Start comes before each component's first Update.
        /// </summary>
        public static void LoadScene()
        {
            World.s_bBuilding = false;
            foreach (GameObject tObj in World.s_tObjects)
            {
                tObj.m_bLoaded = true;
            }
            World.Sync(new List<Component>(World.s_tComponents));
            SceneManager.RaiseSceneLoaded(new Scene(World.s_sSceneName), LoadSceneMode.Single);
        }

        /// <summary>
        /// One frame: Starts, Updates, coroutines, then the objects destroyed meanwhile go.
        /// </summary>
        public static void Step(float i_deltaTime)
        {
            World.s_iFrame++;
            Time.deltaTime = i_deltaTime;
            Input.NewFrame();
            World.RunStarts();
            foreach (Component tComp in World.s_tComponents.ToArray())
            {
                if (tComp.m_bStarted && World.ShouldRun(tComp))
                {
                    World.Send(tComp, "Update");
                }
            }
            foreach (Component tComp in World.s_tComponents.ToArray())
            {
                if (tComp is MonoBehaviour tBehaviour && !tComp.m_bDestroyed)
                {
                    tBehaviour.ResumeCoroutines();
                }
            }
            while (World.s_tPendingDestroy.Count > 0)
            {
                Object tObj = World.s_tPendingDestroy[0];
                World.s_tPendingDestroy.RemoveAt(0);
                World.DestroyNow(tObj);
            }
        }

        /// <summary>
        /// Holds or releases the touch; GetMouseButtonDown(0) is true on the first held frame.
        /// </summary>
        public static void SetMouseButton(bool i_held)
        {
            Input.s_bHeld = i_held;
        }

        public static void SendApplicationPause(bool i_paused)
        {
            World.SendToAll("OnApplicationPause", i_paused);
        }

        public static void SendApplicationQuit()
        {
            World.SendToAll("OnApplicationQuit", null);
        }

        public static void SetPaths(string i_persistentDataPath, string i_dataPath)
        {
            Application.s_sPersistentDataPath = i_persistentDataPath;
            Application.s_sDataPath = i_dataPath;
        }

        public static void SetIsEditor(bool i_isEditor)
        {
            Application.isEditor = i_isEditor;
        }

        public static void SeedRandom(int i_seed)
        {
            Random.s_tRandom = new System.Random(i_seed);
        }

        /// <summary>
        /// For tests: every object goes at once (OnDisable, OnDestroy), no scene is being built,
        /// the touch is released, time and the vibration count restart, the Unity Ads controls
        /// return to their defaults. Paths, isEditor and Random are kept.
        /// </summary>
        public static void Reset()
        {
            World.s_tPendingDestroy.Clear();
            foreach (GameObject tObj in World.s_tObjects.ToArray())
            {
                if (!tObj.m_bDestroyed && tObj.transform.m_tParent == null)
                {
                    World.DestroyNow(tObj);
                }
            }
            // What their OnDestroy made goes without messages.
            foreach (GameObject tObj in World.s_tObjects)
            {
                tObj.m_bDestroyed = true;
            }
            foreach (Component tComp in World.s_tComponents)
            {
                tComp.m_bDestroyed = true;
            }
            foreach (GameObject tAsset in World.s_tAssets)
            {
                foreach (GameObject tObj in World.ObjectsOf(tAsset))
                {
                    tObj.m_bDestroyed = true;
                }
            }
            World.s_tObjects.Clear();
            World.s_tComponents.Clear();
            World.s_tAssets.Clear();
            World.s_tPendingDestroy.Clear();
            World.s_bBuilding = false;
            World.s_sSceneName = "";
            World.s_iFrame = 0;
            Time.deltaTime = 0f;
            Input.s_bHeld = false;
            Input.s_bWasHeld = false;
            Input.s_bDown = false;
            Handheld.VibrateCount = 0;
            Advertisement.ResetControls();
        }
    }

    /// <summary>
    /// The scene's objects and the lifecycle messages.
    /// </summary>
    internal static class World
    {
        internal static readonly List<GameObject> s_tObjects = new List<GameObject>();
        // Every component in the scene, in creation order (the order of the Updates).
        internal static readonly List<Component> s_tComponents = new List<Component>();
        internal static readonly List<GameObject> s_tAssets = new List<GameObject>();
        internal static readonly List<Object> s_tPendingDestroy = new List<Object>();
        internal static bool s_bBuilding;
        internal static string s_sSceneName = "";
        internal static int s_iFrame;

        private static readonly Dictionary<(Type, string), MethodInfo> s_tMessages = new Dictionary<(Type, string), MethodInfo>();

        internal static bool ShouldRun(Component i_comp)
        {
            return !i_comp.m_bDestroyed && i_comp.IsEnabled && i_comp.m_tGameObject.IsLive;
        }

        /// <summary>
        /// Brings the components' messages up to date with their objects: OnDisable where they
        /// stopped running (and the coroutines of inactive objects stop), then Awake where they
        /// first go live, then OnEnable.
        /// </summary>
        internal static void Sync(List<Component> i_comps)
        {
            foreach (Component tComp in i_comps)
            {
                if (tComp.m_bEnabledSent && !ShouldRun(tComp))
                {
                    tComp.m_bEnabledSent = false;
                    Send(tComp, "OnDisable");
                }
                if (tComp is MonoBehaviour tBehaviour && !tComp.m_tGameObject.activeInHierarchy)
                {
                    tBehaviour.StopCoroutines();
                }
            }
            foreach (Component tComp in i_comps)
            {
                if (!tComp.m_bAwoken && !tComp.m_bDestroyed && tComp.m_tGameObject.IsLive)
                {
                    tComp.m_bAwoken = true;
                    Send(tComp, "Awake");
                }
            }
            foreach (Component tComp in i_comps)
            {
                if (tComp.m_bAwoken && !tComp.m_bEnabledSent && ShouldRun(tComp))
                {
                    tComp.m_bEnabledSent = true;
                    Send(tComp, "OnEnable");
                }
            }
        }

        // Start for each running component not yet started, including those the Starts make.
        internal static void RunStarts()
        {
            bool bStarted = true;
            while (bStarted)
            {
                bStarted = false;
                foreach (Component tComp in s_tComponents.ToArray())
                {
                    if (!tComp.m_bStarted && tComp.m_bAwoken && ShouldRun(tComp))
                    {
                        tComp.m_bStarted = true;
                        bStarted = true;
                        Send(tComp, "Start");
                    }
                }
            }
        }

        internal static void DestroyNow(Object i_obj)
        {
            if ((object)i_obj == null || i_obj.m_bDestroyed)
            {
                return;
            }
            List<Component> tComps;
            if (i_obj is GameObject tRoot)
            {
                tComps = ComponentsOf(tRoot);
            }
            else if (i_obj is Component tComp && !(tComp is Transform))
            {
                tComps = new List<Component> { tComp };
            }
            else
            {
                // A texture goes at once; a Transform goes only with its GameObject.
                if (!(i_obj is Transform))
                {
                    i_obj.m_bDestroyed = true;
                }
                return;
            }
            foreach (Component tComp in tComps)
            {
                if (tComp.m_bEnabledSent)
                {
                    tComp.m_bEnabledSent = false;
                    Send(tComp, "OnDisable");
                }
            }
            foreach (Component tComp in tComps)
            {
                if (tComp.m_bAwoken)
                {
                    Send(tComp, "OnDestroy");
                }
            }
            if (i_obj is GameObject tGone)
            {
                Transform tTransform = tGone.transform;
                tTransform.m_tParent?.m_tChildren.Remove(tTransform);
                tTransform.m_tParent = null;
                foreach (GameObject tObj in ObjectsOf(tGone))
                {
                    tObj.m_bDestroyed = true;
                    s_tObjects.Remove(tObj);
                }
                s_tAssets.Remove(tGone);
            }
            foreach (Component tComp in tComps)
            {
                tComp.m_bDestroyed = true;
                if (!(i_obj is GameObject))
                {
                    tComp.m_tGameObject.m_tComponents.Remove(tComp);
                }
                s_tComponents.Remove(tComp);
                (tComp as MonoBehaviour)?.StopCoroutines();
            }
        }

        internal static void SendToAll(string i_sName, object i_arg)
        {
            foreach (Component tComp in s_tComponents.ToArray())
            {
                if (tComp.m_bAwoken && !tComp.m_bDestroyed && tComp.m_tGameObject.IsLive)
                {
                    if (i_arg == null)
                    {
                        Send(tComp, i_sName);
                    }
                    else
                    {
                        Invoke(tComp, i_sName, new[] { i_arg.GetType() }, new[] { i_arg });
                    }
                }
            }
        }

        internal static void Send(Component i_comp, string i_sName)
        {
            Invoke(i_comp, i_sName, Type.EmptyTypes, null);
        }

        // A message is found by name, public or private, also when a base class declares it.
        private static void Invoke(Component i_comp, string i_sName, Type[] i_tTypes, object[] i_tArgs)
        {
            Type tType = i_comp.GetType();
            if (!s_tMessages.TryGetValue((tType, i_sName), out MethodInfo tMethod))
            {
                for (Type tAt = tType; tMethod == null && tAt != typeof(Component); tAt = tAt.BaseType)
                {
                    tMethod = tAt.GetMethod(i_sName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, i_tTypes, null);
                }
                s_tMessages[(tType, i_sName)] = tMethod;
            }
            if (tMethod == null)
            {
                return;
            }
            try
            {
                tMethod.Invoke(i_comp, i_tArgs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // The object and all below it, parents first, active or not.
        internal static List<GameObject> ObjectsOf(GameObject i_root)
        {
            List<GameObject> tObjs = new List<GameObject> { i_root };
            for (int i = 0; i < tObjs.Count; ++i)
            {
                foreach (Transform tChild in tObjs[i].transform.m_tChildren)
                {
                    tObjs.Add(tChild.gameObject);
                }
            }
            return tObjs;
        }

        internal static List<Component> ComponentsOf(GameObject i_root)
        {
            List<Component> tComps = new List<Component>();
            foreach (GameObject tObj in ObjectsOf(i_root))
            {
                tComps.AddRange(tObj.m_tComponents);
            }
            return tComps;
        }
    }
}
