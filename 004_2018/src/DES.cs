/*
 * Turns a string into DES ciphertext written as uppercase hex, and reverses that. DESEncrypt takes
 * the text's bytes in Encoding.Default, encrypts them with the algorithm's default CBC mode and
 * PKCS7 padding, and hex-encodes the result. DESDecrypt parses the hex back to bytes, decrypts
 * them and decodes them in Encoding.Default. A string only round-trips when both calls get the
 * same sKey and Encoding.Default is the same on both sides. GenerateKey returns the same constant
 * on every call.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;


namespace Syrorix.Video.Base
{
    /// <summary>
    /// Des加解密操作
    /// </summary>
    public class DES
    {
        /// <summary>
        /// 获取密钥
        /// </summary>
        /// <returns></returns>
        public static string GenerateKey()
        {
            return "abcdefgh";
        }

        /// <summary>
        /// 把明文加密为密文
        /// </summary>
        /// <param name="pToEncrypt">明文</param>
        /// <param name="sKey">密钥</param>
        /// <returns>密文</returns>
        public static string DESEncrypt(string pToEncrypt, string sKey)
        {
            using DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            //把字符串放到byte数组中
            byte[] inputByteArray = System.Text.Encoding.Default.GetBytes(pToEncrypt);
            //建立加密对象的密钥和偏移量
            des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            // The ASCII bytes of sKey serve as both Key and IV, so sKey must be exactly 8 ASCII
            // characters. Any other length makes the Key assignment throw.
            des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            using MemoryStream ms = new MemoryStream();
            using ICryptoTransform transform = des.CreateEncryptor();
            using CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);

            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the last padded block into ms. Without it, ms.ToArray() would
            // miss the final 8 bytes. Padding rounds the output up: a 5-byte input gives 8 bytes,
            // and an 8-byte input gives 16.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each byte becomes two uppercase hex digits, so 0x0A gives "0A" and the string is
                // twice the ciphertext length.
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// 把密文转换成明文
        /// </summary>
        /// <param name="pToDecrypt">密文</param>
        /// <param name="sKey">密钥</param>
        /// <returns></returns>
        public static string DESDecrypt(string pToDecrypt, string sKey)
        {
            using DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // Two hex characters make one byte. An odd-length input drops its last character, and
            // a non-hex pair makes Convert.ToInt32 throw FormatException.
            byte[] inputByteArray = new byte[pToDecrypt.Length / 2];

            for (int x = 0; x < pToDecrypt.Length / 2; x++)
            {
                int i = Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16);
                inputByteArray[x] = (byte)i;
            }

            des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
            using MemoryStream ms = new MemoryStream();
            using ICryptoTransform transform = des.CreateDecryptor();
            using CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);

            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // A wrong key, or ciphertext that is not whole 8-byte blocks, fails here with a
            // CryptographicException.
            cs.FlushFinalBlock();

            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }
    }
}
