/*
 * Reads and writes one INI file through the Win32 profile-string calls declared in NTKernel32,
 * using the path given to the constructor. Read also lists names: a null section returns all
 * section names, and a null key returns all keys of a section, as one null-separated string.
 * ReadSections and ReadKeys split that string. WriteMulti and ReadMulti build on ReadKeys to store
 * an array as numbered keys with a shared prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace Syrorix.Video.Base.IO
{
    /// <summary>
    /// INI文件处理
    /// </summary>
    public class IniReadWriter
    {
        /// <summary>
        /// The path is passed unchanged to every Win32 call. A relative path is resolved by
        /// Windows, not against the current directory.
        /// </summary>
        private string inipath = null;

        /// <summary>  
        /// windows下Kernel32.DLL中提供了用于读写INI文件的操作函数 WritePrivateProfileString 和GetPrivateProfileString  
        /// 分别用来写入和读取数据  
        /// </summary>  
        /// <param name="INIPath"></param>  
        public IniReadWriter(string INIPath)
        {
            this.inipath = INIPath;
        }

        /// <summary>  
        /// 写INI文件  
        /// </summary>  
        /// <param name="section"></param>  
        /// <param name="key"></param>  
        /// <param name="value"></param>  
        public void Write(string section,string key, string value)
        {
            NTKernel32.WritePrivateProfileString(section, key, value, this.inipath);
        }

        /// <summary>  
        /// 写INI文件(多行文本框)  
        /// </summary>  
        /// <param name="section"></param>  
        /// <param name="keyStart"></param>  
        /// <param name="values"></param>  
        public void WriteMulti(string section, string keyStart, string[] values)
        {
            // Every existing key whose name starts with keyStart is deleted first, including ones
            // not followed by a number. This keeps a shorter array from leaving old trailing
            // entries behind.
            IEnumerable<string> rankKeys = (from key in ReadKeys(section)
                                            where key.StartsWith(keyStart)
                                            select key);
            foreach (var key in rankKeys)
            {
                // A null value makes WritePrivateProfileString remove the key instead of writing
                // an empty value.
                Write(section, key, null);
            }
            for (int i = 0; i < values.Count(); i++)
            {
                // Numbering is 1-based, so values {"a","b"} with keyStart "Line" are stored as
                // Line1=a and Line2=b.
                Write(section, keyStart + (i + 1), values[i]);
            }
        }

        /// <summary>  
        /// 读取INI文件  
        /// </summary>  
        /// <param name="section"></param>  
        /// <param name="key"></param>  
        /// <returns></returns> 
        public string Read(string section,string key)
        {
            byte[] ByteTemp = new byte[65535];
            // The size argument is in characters. The 65535-byte buffer holds 32767 UTF-16
            // characters, so longer values are cut short. A missing key returns the default "",
            // which gives length 0.
            int ReturnLength = NTKernel32.GetPrivateProfileString(section, key, "", ByteTemp, ByteTemp.Length / 2, inipath);            
            // The returned length counts characters, so it is doubled to get a byte count for
            // Unicode decoding. Trailing nulls are trimmed so the name lists do not end with empty
            // entries.
            return System.Text.Encoding.Unicode.GetString(ByteTemp, 0, ReturnLength * 2).TrimEnd('\0');
        }

        /// <summary>  
        /// 读取INI文件所有节名  
        /// </summary>  
        /// <returns></returns>  
        public string[] ReadSections()
        {
            // With no sections, this returns a one-element array holding "" rather than an empty
            // array. ReadKeys behaves the same way.
            return Read(null, null).Split('\0');
        }
        /// <summary>  
        /// 读取节下所有键名  
        /// </summary>  
        /// <param name="section"></param>  
        /// <returns></returns>  
        public string[] ReadKeys(string section)
        {
            return Read(section, null).Split('\0');
        }
        /// <summary>  
        /// 读取INI文件(多行文本框)  
        /// </summary>  
        /// <param name="section"></param>  
        /// <param name="keyStart"></param>  
        /// <returns></returns>  
        public string[] ReadMulti(string section, string keyStart)
        {
            List<string> Values = new List<string>();
            IEnumerable<string> rankKeys = (from key in ReadKeys(section)
                                            where key.StartsWith(keyStart)
                                            select key);
            foreach (var key in rankKeys)
            {
                // Values come back in the order their keys appear in the file, not sorted by their
                // numeric suffix.
                Values.Add(Read(section, key));
            }
            return Values.ToArray();
        }
    }
}
