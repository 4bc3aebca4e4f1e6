/*
 * Declares P/Invoke entry points for the two kernel32 INI functions, with Unicode marshalling so
 * section, key and value strings pass as UTF-16.
 */
using System;



namespace System.Runtime.InteropServices
{
    public class NTKernel32
    {
        /// <summary>  
        /// 写入INI文件
        /// </summary>  
        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString", CharSet = CharSet.Unicode)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>  
        /// 读取INI文件
        /// </summary>  
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string def, Byte[] retVal, int size, string filePath);
    }
}
