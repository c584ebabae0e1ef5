/*
 * Base for game tests. Each constructor run clears the SaveData singleton so every test reads
 * fresh save data. Add builds a named GameObject carrying one component of the requested type.
 */
using UnityEngine;
using UnityShared.Patterns;

namespace Tests
{
    /// <summary>
    /// Fresh save data per test.
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected GameTest()
        {
            ResetStatic(typeof(Singleton<SaveData>), "s_instance");
        }

        protected static SaveData Save => SaveData.Instance;

        protected static T Add<T>(string i_sName) where T : Component
        {
            return new GameObject(i_sName).AddComponent<T>();
        }
    }
}
