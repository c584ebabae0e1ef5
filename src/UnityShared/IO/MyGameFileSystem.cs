/*
 * Turns serialisable objects into BinaryFormatter bytes and back, either as Base64 text or as a
 * file, and builds the push notification folder path under the persistent data path. One instance,
 * made on the first Get, is shared. Text from SerialiseToBinString reads back with
 * DeserialiseFromBinString, and a file from SerialiseToBinFile with DeserialiseFromBinFile. The
 * readers catch every exception, log its message and return default(T), so a caller must check the
 * out flag rather than expect a throw.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace UnityShared.IO
{
    /// <summary>
    /// Saves objects with BinaryFormatter, as Base64 text or as files, and names the game's data
    /// folders.
    /// </summary>
    public class MyGameFileSystem
    {
        private static MyGameFileSystem s_instance = null;

        public static MyGameFileSystem Get()
        {
            if (s_instance == null)
            {
                s_instance = new MyGameFileSystem();
            }
            return s_instance;
        }

        public string SerialiseToBinString(object i_obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                bf.Serialize(stream, i_obj);
                // Base64 gives four characters for each three bytes, rounded up: 300 bytes become
                // 400 characters.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Empty or unreadable text gives default(T) and o_success false.
        /// </summary>
        public T DeserialiseFromBinString<T>(string i_serialised, out bool o_success)
        {
            o_success = false;
            T retVal = default(T);

            if (!string.IsNullOrEmpty(i_serialised))
            {
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(i_serialised)))
                    {
                        // A stored object that is not a T throws InvalidCastException here, which
                        // the catch handles like bad Base64, leaving o_success false.
                        retVal = (T)bf.Deserialize(stream);
                    }
                    o_success = true;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Overwrites the file; its folder must exist.
        /// </summary>
        public void SerialiseToBinFile<T>(string i_filePath, T i_obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Create(i_filePath))
            {
                bf.Serialize(file, i_obj);
            }
        }

        /// <summary>
        /// A missing or unreadable file gives default(T). The file is closed whatever happens.
        /// </summary>
        public T DeserialiseFromBinFile<T>(string i_filePath, out bool o_wasFilePresent)
        {
            T retVal = default(T);
            // This only reports that the file existed: a file that fails to deserialise still sets
            // it true while the result is default(T).
            o_wasFilePresent = File.Exists(i_filePath);

            if (o_wasFilePresent)
            {
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    using (FileStream file = File.Open(i_filePath, FileMode.Open))
                    {
                        retVal = (T)bf.Deserialize(file);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            return retVal;
        }

        public string GetFullPath_PushNotificationsDir()
        {
            // Only builds the path; nothing here creates the folder, which SerialiseToBinFile
            // needs to exist before writing into it.
            return Application.persistentDataPath + "/PushNotifications";
        }
    }
}
