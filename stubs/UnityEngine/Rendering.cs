// Stand-in for the Unity engine (Camera, textures, renderers, Animator, AudioSource): not the real
// engine. Nothing is drawn or heard: these keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    /// <summary>
    /// A perspective camera looking along its transform's forward axis.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect { get; set; } = 1f;
        public RenderTexture targetTexture { get; set; }

        // No renderer: nothing is drawn.
        public void Render()
        {
        }

        /// <summary>
        /// (0, 0) is the bottom left of the view, (1, 1) the top right; z is the distance ahead.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 vLocal = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float fHalfHeight = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * vLocal.z;
            return new Vector3(vLocal.x / (2f * fHalfHeight * aspect) + 0.5f, vLocal.y / (2f * fHalfHeight) + 0.5f, vLocal.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float fHalfHeight = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            Vector3 vLocal = new Vector3((position.x - 0.5f) * 2f * fHalfHeight * aspect, (position.y - 0.5f) * 2f * fHalfHeight, position.z);
            return transform.position + transform.rotation * vLocal;
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class Texture2D : Object
    {
        private static uint[] s_tCrcTable;
        // RGBA, bottom row first; starts transparent black.
        private readonly byte[] m_tPixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            m_tPixels = new byte[width * height * 4];
        }

        public int width { get; }
        public int height { get; }

        /// <summary>
        /// Nothing renders into the active render texture here: what it would copy is blank, as
        /// the pixels already are.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// An 8-bit RGBA PNG of the pixels, top row first.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream tPng = new MemoryStream();
            tPng.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] tHeader = new byte[13];
            WriteBigEndian(tHeader, 0, (uint)width);
            WriteBigEndian(tHeader, 4, (uint)height);
            tHeader[8] = 8;
            tHeader[9] = 6;
            WriteChunk(tPng, "IHDR", tHeader);
            MemoryStream tData = new MemoryStream();
            using (ZLibStream tZLib = new ZLibStream(tData, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; --y)
                {
                    tZLib.WriteByte(0);
                    tZLib.Write(m_tPixels, y * width * 4, width * 4);
                }
            }
            WriteChunk(tPng, "IDAT", tData.ToArray());
            WriteChunk(tPng, "IEND", new byte[0]);
            return tPng.ToArray();
        }

        private static void WriteChunk(MemoryStream o_png, string i_sType, byte[] i_tData)
        {
            byte[] tBody = new byte[4 + i_tData.Length];
            for (int i = 0; i < 4; ++i)
            {
                tBody[i] = (byte)i_sType[i];
            }
            Array.Copy(i_tData, 0, tBody, 4, i_tData.Length);
            byte[] tWord = new byte[4];
            WriteBigEndian(tWord, 0, (uint)i_tData.Length);
            o_png.Write(tWord);
            o_png.Write(tBody);
            WriteBigEndian(tWord, 0, Crc32(tBody));
            o_png.Write(tWord);
        }

        private static uint Crc32(byte[] i_tData)
        {
            if (s_tCrcTable == null)
            {
                s_tCrcTable = new uint[256];
                for (uint n = 0; n < 256; ++n)
                {
                    uint c = n;
                    for (int k = 0; k < 8; ++k)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    s_tCrcTable[n] = c;
                }
            }
            uint uCrc = 0xFFFFFFFFu;
            foreach (byte b in i_tData)
            {
                uCrc = s_tCrcTable[(uCrc ^ b) & 0xFF] ^ (uCrc >> 8);
            }
            return uCrc ^ 0xFFFFFFFFu;
        }

        private static void WriteBigEndian(byte[] o_buffer, int i_iOffset, uint i_uValue)
        {
            o_buffer[i_iOffset] = (byte)(i_uValue >> 24);
            o_buffer[i_iOffset + 1] = (byte)(i_uValue >> 16);
            o_buffer[i_iOffset + 2] = (byte)(i_uValue >> 8);
            o_buffer[i_iOffset + 3] = (byte)i_uValue;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] m_vPositions = new Vector3[2];

        public bool enabled { get; set; } = true;

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= m_vPositions.Length)
            {
                Array.Resize(ref m_vPositions, index + 1);
            }
            m_vPositions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Animator : Behaviour
    {
        // The names of the bool parameters set true (a list, so that a clone gets its own).
        private List<string> m_tTrueBools = new List<string>();

        public void SetBool(string name, bool value)
        {
            m_tTrueBools.Remove(name);
            if (value)
            {
                m_tTrueBools.Add(name);
            }
        }

        public bool GetBool(string name)
        {
            return m_tTrueBools.Contains(name);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Stand-in only: a clip is just its name here.
        /// </summary>
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Plays nothing: it records what is playing, at which volume and pitch.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
