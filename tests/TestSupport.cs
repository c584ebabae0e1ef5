/*
 * Base class that every engine test derives from, so each test starts from the same state. Its
 * constructor clears the library's singletons through reflection, resets the engine host onto a
 * new temporary folder and redirects the console. Dispose undoes the engine and console changes
 * and deletes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityShared.Analytics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts fresh: no objects, a new empty data folder, the library's process-wide
    /// singletons put back, and the console captured (the stand-ins report there).
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// A unique folder per test, named with a GUID, used as both engine paths.
        /// </summary>
        protected readonly string m_sDataPath;
        private readonly StringWriter m_tConsole = new StringWriter();
        /// <summary>
        /// Read when the object is built, before the constructor redirects the console, so Dispose
        /// can put back the real writer.
        /// </summary>
        private readonly TextWriter m_tOldConsole = Console.Out;

        protected EngineTest()
        {
            AnalyticsManager.DestroyInstance();
            EngineHost.Reset();
            m_sDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_sDataPath);
            EngineHost.SetPaths(m_sDataPath, m_sDataPath);
            EngineHost.SetIsEditor(false);
            // Nulling the private instance field makes the next access create a new singleton
            // instead of reusing one from an earlier test.
            ResetStatic(typeof(AnalyticsManager), "s_instance");
            ResetStatic(typeof(BackendServices), "s_instance");
            ResetStatic(typeof(PlayGamesPlatform), "s_instance");
            Social.Active = null;
            Console.SetOut(m_tConsole);
        }

        /// <summary>
        /// Everything logged since the test began.
        /// </summary>
        protected string Log => m_tConsole.ToString();

        protected static void ResetStatic(Type i_type, string i_sField)
        {
            // The name must match a private static field. GetField returns null otherwise, and the
            // SetValue call then throws.
            i_type.GetField(i_sField, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        protected static void Frame()
        {
            // Advances the engine by one fixed step of 0.02 seconds.
            EngineHost.Step(0.02f);
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            Console.SetOut(m_tOldConsole);
            // A failed delete, such as a file still held open, is ignored so cleanup can't fail a
            // test.
            try
            {
                Directory.Delete(m_sDataPath, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
