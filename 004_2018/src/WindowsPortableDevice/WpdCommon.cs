/*
 * Pulls JPG and MP4 files off connected portable devices into local folders, and reports which
 * devices are attached. Each public entry point lists devices afresh through a new
 * StandardWindowsPortableDeviceService. It matches each device ID against the sd1 to sd7 entries
 * of a hashtable with GetCopyName, then passes each matched device to a worker as an object array
 * of device, slot number with layout flag, and job data. Workers run on new threads or inline, and
 * share no state beyond the files they write. The layout flag picks a flat or a nested photo
 * folder, and files are chosen by position among matching names in device enumeration order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Syrorix.Video.Base;
using Syrorix.Video.DataEntity;

namespace Syrorix.Video.Base.WindowsPortableDevice
{
    /// <summary>
    /// Holds only static methods and no fields, so calls do not depend on each other.
    /// </summary>
    public class WpdCommon
    {
        /// <summary>
        /// Starts one highest-priority thread per matched device to copy the video at zero-based
        /// position index, and returns without waiting for any of them.
        /// </summary>
        public static void CopyCache(int index, Hashtable sdHt)
        {
            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                // Slot 3 stays null, which makes the worker write into the temp folder under the
                // application startup path.
                object[] pars = new object[4];
                pars[0] = m_WindowsPortableDevice;
                string[] sds = GetCopyName(m_WindowsPortableDevice.DeviceID, sdHt);
                pars[1] = sds;
                pars[2] = index;
                if (sds[0] != null)
                {
                    ParameterizedThreadStart tPart = new ParameterizedThreadStart(p =>
                    {
                        // Exceptions are caught and logged inside the thread, because an unhandled
                        // exception on a worker thread would end the whole process.
                        try { CopyCacheSinglePhoto(p); } catch (Exception ex) { CommonOperation.panoramaLogger.Error(ex); }
                    });
                    Thread task = new Thread(tPart);
                    task.Priority = ThreadPriority.Highest;
                    task.Start(pars);
                }

            }
        }

        /// <summary>
        /// Does the same as the index-based CopyCache but runs inline and passes outPath, so each
        /// matched device in turn writes outPath\&lt;slot&gt;.mp4 and any exception reaches the
        /// caller.
        /// </summary>
        public static void CopySingleCache(string outPath, int index, Hashtable sdHt)
        {
            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                object[] pars = new object[4];
                pars[0] = m_WindowsPortableDevice;
                string[] sds = GetCopyName(m_WindowsPortableDevice.DeviceID, sdHt);
                pars[1] = sds;
                pars[2] = index;
                pars[3] = outPath;
                if (sds[0] != null)
                {
                    CopyCacheSinglePhoto(pars);
                }

            }
        }

        /// <summary>
        /// Finds the first of the keys sd1 to sd7, in that order, whose value minus its last two
        /// characters occurs in the device ID. It returns that key's digit with the value's last
        /// character. Example: sdHt["sd2"] = "ABC-1" and an ID containing "ABC" give {"2", "1"}
        /// unless sd1 matched first.
        /// </summary>
        private static string[] GetCopyName(string MarkId, Hashtable sdHt)
        {
            string[] sds = new string[2];

            // A missing key reads as null and is skipped; a value shorter than two characters
            // makes Substring throw.
            if (sdHt["sd1"] != null && MarkId.IndexOf(sdHt["sd1"].ToString().Substring(0, sdHt["sd1"].ToString().Length - 2)) > -1)
            {
                sds[0] = "1";
                sds[1] = sdHt["sd1"].ToString().Substring(sdHt["sd1"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd2"] != null && MarkId.IndexOf(sdHt["sd2"].ToString().Substring(0, sdHt["sd2"].ToString().Length - 2)) > -1)
            {
                sds[0] = "2";
                sds[1] = sdHt["sd2"].ToString().Substring(sdHt["sd2"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd3"] != null && MarkId.IndexOf(sdHt["sd3"].ToString().Substring(0, sdHt["sd3"].ToString().Length - 2)) > -1)
            {
                sds[0] = "3";
                sds[1] = sdHt["sd3"].ToString().Substring(sdHt["sd3"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd4"] != null && MarkId.IndexOf(sdHt["sd4"].ToString().Substring(0, sdHt["sd4"].ToString().Length - 2)) > -1)
            {
                sds[0] = "4";
                sds[1] = sdHt["sd4"].ToString().Substring(sdHt["sd4"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd5"] != null && MarkId.IndexOf(sdHt["sd5"].ToString().Substring(0, sdHt["sd5"].ToString().Length - 2)) > -1)
            {
                sds[0] = "5";
                sds[1] = sdHt["sd5"].ToString().Substring(sdHt["sd5"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd6"] != null && MarkId.IndexOf(sdHt["sd6"].ToString().Substring(0, sdHt["sd6"].ToString().Length - 2)) > -1)
            {
                sds[0] = "6";
                sds[1] = sdHt["sd6"].ToString().Substring(sdHt["sd6"].ToString().Length - 1, 1);
            }
            else if (sdHt["sd7"] != null && MarkId.IndexOf(sdHt["sd7"].ToString().Substring(0, sdHt["sd7"].ToString().Length - 2)) > -1)
            {
                sds[0] = "7";
                sds[1] = sdHt["sd7"].ToString().Substring(sdHt["sd7"].ToString().Length - 1, 1);
            }

            // Both elements stay null when no key matches, which is what callers test through
            // sds[0].
            return sds;
        }

        /// <summary>
        /// Each pars entry is {ordinal, destination folder}, and the same list object goes to every
        /// device thread, which only reads it.
        /// </summary>
        public static void CopyCache(Hashtable sdHt, List<string[]> pars)
        {
            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                object[] par = new object[3];
                par[0] = m_WindowsPortableDevice;
                string[] sds = GetCopyName(m_WindowsPortableDevice.DeviceID, sdHt);
                par[1] = sds;
                par[2] = pars;
                if (sds[0] != null)
                {
                    ParameterizedThreadStart tPart = new ParameterizedThreadStart(p =>
                    {
                        try { CopyCachePhoto(p); } catch (Exception ex) { CommonOperation.panoramaLogger.Error(ex); }
                    });
                    Thread task = new Thread(tPart);
                    // Unlike the single-video variant this thread keeps normal priority; it is not
                    // joined either.
                    task.Start(par);
                }
            }
        }

        /// <summary>
        /// Starts one thread per matched device that downloads every JPG into a subfolder of path
        /// named after the slot.
        /// </summary>
        public static void CopyBatchCache(Hashtable sdHt, string path)
        {
            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                object[] par = new object[3];
                par[0] = m_WindowsPortableDevice;
                string[] sds = GetCopyName(m_WindowsPortableDevice.DeviceID, sdHt);
                par[1] = sds;
                par[2] = path;
                if (sds[0] != null)
                {
                    ParameterizedThreadStart tPart = new ParameterizedThreadStart(p =>
                    {
                        try { CopyBatchCachePhoto(p); } catch (Exception ex) { CommonOperation.panoramaLogger.Error(ex); }
                    });
                    Thread task = new Thread(tPart);
                    task.Start(par);
                }
            }
        }

        /// <summary>
        /// Walks the device's JPG files in order, with index as the position of the current JPG and
        /// k as the next entry of paths to serve. An entry is served when its ordinal equals index,
        /// so paths must be sorted ascending. For {{"1", A}, {"3", B}}, JPG 1 goes to A and JPG 3
        /// to B, and the next JPG finds k equal to the count and returns. An entry whose ordinal
        /// was already passed is never served and blocks all later ones.
        /// </summary>
        private static void CopyCachePhoto(object pars)
        {
            object[] args = pars as object[];
            WindowsPortableDevice device = args[0] as WindowsPortableDevice;
            string[] sds = args[1] as string[];
            string markId = sds[0];
            string deviceFlag = sds[1];

            List<string[]> paths = args[2] as List<string[]>;
            // Flag "0" means the photos sit directly in the first child folder of the device root.
            if (deviceFlag == "0")
            {
                PortableDeviceFolder clientFolder = device.GetContents();
                // The first entry of the root must be a folder, or the cast throws.
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);

                int index = 0;
                int k = 0;
                // Every entry is cast to a file, so a subfolder here throws InvalidCastException.
                foreach (PortableDeviceObject item in workFolder.Files)
                {
                    PortableDeviceFile file = (PortableDeviceFile)item;
                    // Matches "jpg" anywhere in the lower-cased name, not only as an extension.
                    if (file.Name.ToLower().Contains("jpg"))
                    {
                        if (k < paths.Count)
                        {
                            string[] photo = paths[k];

                            if (index == Convert.ToInt32(photo[0]))
                            {
                                // The file is downloaded into a scratch folder named after the
                                // slot under the destination, copied out under the slot name with
                                // a fixed suffix, and the scratch folder is then deleted.
                                string temp = photo[1] + "\\" + markId;
                                if (!Directory.Exists(temp))
                                    Directory.CreateDirectory(temp);

                                device.GetFile(file, temp);

                                // Overwrite is on, so two entries with the same destination folder
                                // leave only the later photo.
                                File.Copy(temp + "\\" + file.Name, photo[1] + "\\" + markId + ".~!@#$.JPG", true);
                                Directory.Delete(temp, true);
                                k += 1;
                            }

                            index += 1;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                // Any other flag means a nested layout: root, its first child, that folder's first
                // child, then one level of subfolders holding the files.
                PortableDeviceFolder clientFolder = device.GetContents();
                PortableDeviceFolder workFolder1 = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)workFolder1.Files[0]);

                // index and k are not reset per subfolder, so ordinals count across all subfolders
                // in enumeration order.
                int index = 0;
                int k = 0;

                // Each entry is cast to a folder, so a loose file at this level throws.
                foreach (PortableDeviceFolder folder in workFolder.Files)
                {
                    PortableDeviceFolder tempFolder = device.GetContents(folder);

                    foreach (PortableDeviceObject item in tempFolder.Files)
                    {
                        PortableDeviceFile file = (PortableDeviceFile)item;
                        if (file.Name.ToLower().Contains("jpg"))
                        {
                            if (k < paths.Count)
                            {
                                string[] photo = paths[k];
                                if (index == Convert.ToInt32(photo[0]))
                                {
                                    string temp = photo[1] + "\\" + markId;
                                    if (!Directory.Exists(temp))
                                        Directory.CreateDirectory(temp);

                                    device.GetFile(file, temp);

                                    File.Copy(temp + "\\" + file.Name, photo[1] + "\\" + markId + ".~!@#$.JPG", true);
                                    Directory.Delete(temp, true);
                                    k += 1;
                                }

                                index += 1;
                            }
                            else
                            {
                                // Returns from the whole method, not just the inner loop, once
                                // every entry is served.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Downloads every JPG of the device into path\&lt;slot&gt; under its original name, in the
        /// same flat or nested layout as CopyCachePhoto, and leaves that folder in place.
        /// </summary>
        private static void CopyBatchCachePhoto(object pars)
        {
            object[] args = pars as object[];
            WindowsPortableDevice device = args[0] as WindowsPortableDevice;
            string[] sds = args[1] as string[];
            string markId = sds[0];
            string deviceFlag = sds[1];

            string path = args[2].ToString();

            if (deviceFlag == "0")
            {
                PortableDeviceFolder clientFolder = device.GetContents();
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);

                foreach (PortableDeviceObject item in workFolder.Files)
                {
                    PortableDeviceFile file = (PortableDeviceFile)item;
                    if (file.Name.ToLower().Contains("jpg"))
                    {
                        string temp = path + "\\" + markId;
                        if (!Directory.Exists(temp))
                            Directory.CreateDirectory(temp);

                        device.GetFile(file, temp);
                    }
                }
            }
            else
            {
                PortableDeviceFolder clientFolder = device.GetContents();
                PortableDeviceFolder workFolder1 = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)workFolder1.Files[0]);

                foreach (PortableDeviceFolder folder in workFolder.Files)
                {
                    PortableDeviceFolder tempFolder = device.GetContents(folder);

                    foreach (PortableDeviceObject item in tempFolder.Files)
                    {
                        PortableDeviceFile file = (PortableDeviceFile)item;
                        if (file.Name.ToLower().Contains("jpg"))
                        {
                            string temp = path + "\\" + markId;
                            if (!Directory.Exists(temp))
                                Directory.CreateDirectory(temp);

                            device.GetFile(file, temp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the mp4 at zero-based position args[2] among the device's mp4 files to
        /// &lt;cachePath&gt;&lt;slot&gt;.mp4, downloading it first into a scratch folder. If the
        /// position is past the last video nothing is copied and the empty scratch folder remains.
        /// </summary>
        private static void CopyCacheSinglePhoto(object pars)
        {
            object[] args = pars as object[];
            WindowsPortableDevice device = args[0] as WindowsPortableDevice;
            string[] sds = args[1] as string[];
            string markId = sds[0];
            string deviceFlag = sds[1];

            int index = Convert.ToInt32(args[2]);

            // The scratch folder is named after the slot and is deleted and recreated, so it
            // starts empty on every call.
            string savePath = Application.StartupPath + "\\temp\\" + sds[0];
            // A null slot 3 selects the temp folder under the startup path; otherwise the given
            // folder gets a trailing separator before the file name is appended.
            string cachePath = args[3] == null ? Application.StartupPath + "\\\\temp\\\\" : args[3] + "\\";
            if (Directory.Exists(savePath))
            {
                Directory.Delete(savePath, true);
            }
            Directory.CreateDirectory(savePath);

            int k = 0;
            if (deviceFlag == "0")
            {
                PortableDeviceFolder clientFolder = device.GetContents();
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);

                foreach (PortableDeviceObject item in workFolder.Files)
                {
                    PortableDeviceFile file = (PortableDeviceFile)item;
                    if (file.Name.ToLower().Contains("mp4"))
                    {
                        if (k == index)
                        {
                            device.GetFile(file, savePath);

                            // Overwrites any earlier copy, removes the scratch folder and stops at
                            // the first match.
                            File.Copy(savePath + "\\" + file.Name, cachePath + markId + ".mp4", true);
                            Directory.Delete(savePath, true);
                            return;
                        }

                        k++;
                    }
                }
            }
            else
            {
                PortableDeviceFolder clientFolder = device.GetContents();
                PortableDeviceFolder workFolder1 = device.GetContents((PortableDeviceFolder)clientFolder.Files[0]);
                PortableDeviceFolder workFolder = device.GetContents((PortableDeviceFolder)workFolder1.Files[0]);

                foreach (PortableDeviceFolder folder in workFolder.Files)
                {
                    PortableDeviceFolder tempFolder = device.GetContents(folder);
                    // Counts this subfolder's mp4 files first so a whole folder can be skipped
                    // without visiting each file.
                    int videoCount = tempFolder.Files.OfType<PortableDeviceFile>().Count(f => f.Name.ToLower().Contains("mp4"));

                    // A folder is skipped only when index is beyond k plus its count. With folders
                    // of 3 and 2 videos and index 4, the first is skipped with k = 3, and the
                    // second video of the second folder (k = 4) is copied. For index 3 the first
                    // folder is still scanned but matches nothing, leaving k = 3 for the first
                    // video of the next folder.
                    if (index > k + videoCount)
                    {
                        k += videoCount;
                        continue;
                    }
                    else
                    {
                        foreach (PortableDeviceObject item in tempFolder.Files)
                        {
                            PortableDeviceFile file = (PortableDeviceFile)item;
                            if (file.Name.ToLower().Contains("mp4"))
                            {
                                if (k == index)
                                {
                                    device.GetFile(file, savePath);

                                    File.Copy(savePath + "\\" + file.Name, cachePath + markId + ".mp4", true);
                                    Directory.Delete(savePath, true);
                                    return;
                                }

                                k++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a string of the form id,flag, finds the first device whose ID contains the id
        /// part, and returns as a decimal string the count of names containing "mp4" in the layout
        /// the flag selects.
        /// </summary>
        public static string CheckPhoto(string markId)
        {
            // boxs[1] is read only after a device matches, so a string without a comma fails only
            // in that case.
            string[] boxs = markId.Split(',');

            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            int index = 0;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                // Only the first matching device is counted; both branches return from inside the
                // loop.
                if (m_WindowsPortableDevice.DeviceID.IndexOf(boxs[0]) > -1)
                {
                    if (boxs[1] == "0")
                    {
                        PortableDeviceFolder clientFolder = m_WindowsPortableDevice.GetContents();
                        PortableDeviceFolder workFolder = m_WindowsPortableDevice.GetContents((PortableDeviceFolder)clientFolder.Files[0]);

                        foreach (PortableDeviceObject item in workFolder.Files)
                        {
                            PortableDeviceFile file = (PortableDeviceFile)item;
                            if (file.Name.ToLower().Contains("mp4"))
                            {
                                index += 1;
                            }
                        }

                        return index + "";
                    }
                    else
                    {

                        PortableDeviceFolder clientFolder = m_WindowsPortableDevice.GetContents();
                        PortableDeviceFolder workFolder1 = m_WindowsPortableDevice.GetContents((PortableDeviceFolder)clientFolder.Files[0]);
                        PortableDeviceFolder workFolder = m_WindowsPortableDevice.GetContents((PortableDeviceFolder)workFolder1.Files[0]);

                        foreach (PortableDeviceFolder folder in workFolder.Files)
                        {
                            PortableDeviceFolder tempFolder = m_WindowsPortableDevice.GetContents(folder);

                            foreach (PortableDeviceObject item in tempFolder.Files)
                            {
                                PortableDeviceFile file = (PortableDeviceFile)item;
                                if (file.Name.ToLower().Contains("mp4"))
                                {
                                    index += 1;
                                }
                            }
                        }

                        return index + "";
                    }
                }
            }

            // An empty string means no attached device matched, as distinct from "0" for a matched
            // device with no videos.
            return "";
        }

        /// <summary>
        /// Returns whether any attached device's ID contains the part of markId before the first
        /// comma; the flag part is ignored.
        /// </summary>
        public static bool CheckPhotoDist(string markId)
        {
            string[] boxs = markId.Split(',');

            StandardWindowsPortableDeviceService m_WindowsPortableDeviceService = new StandardWindowsPortableDeviceService();
            IList<WindowsPortableDevice> m_WindowsPortableDevices = m_WindowsPortableDeviceService.Devices;

            foreach (WindowsPortableDevice m_WindowsPortableDevice in m_WindowsPortableDevices)
            {
                if (m_WindowsPortableDevice.DeviceID.IndexOf(boxs[0]) > -1)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
