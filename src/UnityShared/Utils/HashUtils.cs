using System;
using System.Security.Cryptography;

namespace UnityShared.Utils
{
    public class HashUtils
    {
        public HashUtils()
        {
            //empty
        }
         

        //Return an unsigned 64bit number as a hash of a string
        public static ulong Hash(string text)
        {
            //we use only the first 8bytes of the MD5 hash to create a 64bit unsigned number
            using (MD5 md5 = MD5.Create())
            {
                // Null text throws. BitConverter uses the platform byte order, so the same text can
                // hash differently on big-endian hardware.
                byte[] hashbytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
                ulong hash = BitConverter.ToUInt64(hashbytes, 0);
                return hash;
            }
        }
    }
}
