/*
 * Static helpers that cut or replace text between a start marker and an end marker, split a string
 * into a list, test whether text is all numeric characters and count one character. Each method
 * works directly on its arguments with String search calls and keeps no state. The string
 * overloads of IndexOf and LastIndexOf used by the marker methods compare with the current
 * culture. Several methods return null rather than an empty result when a marker is missing or
 * nothing is left.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Commons.Utility
{
    public  class StringHelper
    {
        /// <summary>
        /// 截取字符串中的子字符串
        /// </summary>
        /// <param name="oldString">源字符串</param>
        /// <param name="leftString">开始子字符串</param>
        /// <param name="rightString">结束子字符串</param>
        /// <returns>截取字符串，若源字符串不包含开始及结束子字符串，则返回空</returns>
        public static string GetMiddleString(string oldString, string leftString, string rightString)
        {
            string newString = null;
            // The end marker is found from the right with LastIndexOf, so the result runs to the
            // last end marker: "a[x]b[y]c" with "[" and "]" gives "x]b[y". The end marker must
            // start at or after the end of the start marker, otherwise null is returned.
            if (oldString.IndexOf(leftString) != -1 && oldString.LastIndexOf(rightString) >= oldString.IndexOf(leftString) + leftString.Length)
            {
                newString = oldString.Substring(oldString.IndexOf(leftString) + leftString.Length, oldString.LastIndexOf(rightString) - (oldString.IndexOf(leftString) + leftString.Length));
            }
            return newString;
        }

        /// <summary>
        /// 截取指定源字符串中指定开始子字符串及结束子字符串中之间的字符串 
        /// </summary>
        /// <param name="oldString">源字符串</param>
        /// <param name="beginString">开始子字符串</param>
        /// <param name="endString">结束子字符串</param>
        public static String GetSubstirng(String oldString, String beginString, String endString)
        {
            // Unlike GetMiddleString, the end marker is the first one after the start marker, so
            // "a[x]b[y]c" with "[" and "]" gives "x".
            if (oldString.IndexOf(beginString) == -1 || oldString.IndexOf(endString, oldString.IndexOf(beginString) + beginString.Length) == -1) return null;
            return oldString.Substring(oldString.IndexOf(beginString) + beginString.Length, oldString.IndexOf(endString, oldString.IndexOf(beginString) + beginString.Length) - (oldString.IndexOf(beginString) + beginString.Length));
        }

        /// <summary>
        /// 替换指定源字符串中指定开始子字符串及结束子字符串中之间的字符串 
        /// </summary>
        /// <param name="oldString">源字符串</param>
        /// <param name="beginString">开始子字符串</param>
        /// <param name="endString">结束子字符串</param>
         public static String ReplaceSubstirng(String oldString, String beginString, String endString,String newString)
        {
            // The markers are removed along with the text between them, so "a[x]b" with "[", "]"
            // and "Z" gives "aZb"; null is returned when either marker is missing.
            if (oldString.IndexOf(beginString) == -1 || oldString.IndexOf(endString, oldString.IndexOf(beginString) + beginString.Length) == -1) return null;
            String left = oldString.Substring(0, oldString.IndexOf(beginString));
            int end = oldString.IndexOf(endString, oldString.IndexOf(beginString) + beginString.Length);
            String right = oldString.Substring(end + endString.Length, oldString.Length - (end + endString.Length));

            return left + newString + right;
        }

     /// <summary>
         /// 截取位于指定字符串前面的子字符串
     /// </summary>
     /// <param name="paramSourceString">源字符串</param>
     /// <param name="paramReference">开始子字符串</param>
     /// <param name="paramCopyCount">欲截取的字符数</param>
        public static string GetBeforeSubstirng(string paramSourceString, string paramReference,int paramCopyCount)
       {
           // Takes paramCopyCount characters ending just before the first occurrence of
           // paramReference: "abc=1" with "=" and 2 gives "bc". If the reference is missing or too
           // close to the start, the start index is negative and Substring throws
           // ArgumentOutOfRangeException.
           return paramSourceString.Substring(paramSourceString.IndexOf(paramReference) - paramCopyCount, paramCopyCount);
       }

        /// <summary>
        /// 指定的字符串是否为数字
        /// </summary>
        public static bool IsNumber(string paramSourceString)
        {
            // char.IsNumber accepts any Unicode numeric character, such as superscript digits, not
            // only 0 to 9; an empty string returns true because the loop never runs.
            for(int i=0;i<paramSourceString.Length;i++)
            {
                if (!char.IsNumber(paramSourceString,i)) return false;
            }
            return true;
        }
       /// <summary>
        /// 将字符串拆分成字符串列表
       /// </summary>
        public static List<string> GetStringList(string paramOldString, char paramSeparator, bool paramIsTrim)
        {
            List<string> sl = new List<string>();
            string handledString;
            string[] result = paramOldString.Split(paramSeparator);
            foreach (var item in result)
            {
                handledString = item;
                // With paramIsTrim true, empty pieces are dropped but whitespace is not trimmed:
                // "a,,b" gives a and b, and with false gives a, an empty string and b.
                if ((!paramIsTrim) || (!string.IsNullOrEmpty(handledString)))
                {
                    sl.Add(handledString);
                }
            }
            // Returns null instead of an empty list, for example for an empty input with
            // paramIsTrim true.
            if (sl.Count > 0) return sl;
            return null;
        }

        /// <summary>
        /// 统计字符串中的某字符的个数
        /// </summary>
        public static int GetCharCount(string sourceString, char targetChar)
        {
            int retInt = 0;
            if (!string.IsNullOrEmpty(sourceString))
            {
                char[] stringChars = sourceString.ToCharArray();
                if (stringChars != null)
                {
                    for (int i = 0; i < sourceString.Length; i++)
                        if (stringChars[i] == targetChar) retInt++;
                }
            }
            return retInt;
        }
    }
}
