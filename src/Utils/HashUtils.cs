/*
 * Hashes a string's UTF-8 bytes and returns the digest as uppercase hex, two characters per byte.
 * ToMd5 applies this with MD5, giving 32 characters.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace EvidenciaUctov.Utils
{
	public static class HashUtils
	{
        public static String GetHash(String value, HashAlgorithm hashAlgorithm)
        {
            byte[] data = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(value));

            StringBuilder sb = new StringBuilder();
            foreach (byte d in data)
            {
                // X2 pads each byte to two digits, for example 10 becomes "0A", so the output
                // length is exactly twice the digest size.
                sb.Append(d.ToString("X2"));
            }

            return sb.ToString();
        }

        public static String ToMd5(this String value)
        {
            return GetHash(value, new MD5CryptoServiceProvider());
        }
	}
}
