/*
 * Holds a file's name parts and its contents in memory, either as a byte array or as an ArrayList.
 * The name fields are filled either from a FileInfo or by splitting a full path string on
 * backslashes. SimpleName and Length are derived from the stored fields.
 */
using System;
using System.IO;
using System.Collections;

namespace ValnoLio.Frameworks.IO.FileSystem
{
    public class FileInformation
    {
        private string name;
        private string fullName;
        private string extension;
        private string directoryName;
        private byte[] fileBytes;
        private ArrayList fileArrayBytes;

        public FileInformation()
        { }

        public FileInformation(FileInfo paramFileInfo, byte[] paramFileBytes)
        {
            this.Name = paramFileInfo.Name;
            this.FullName = paramFileInfo.FullName;
            this.Extension = paramFileInfo.Extension;
            this.DirectoryName = paramFileInfo.DirectoryName;
            this.FileBytes = paramFileBytes;
        }

        public FileInformation(string paramFullName, byte[] paramFileBytes)
        {
            string[] vArray = null;
            this.FullName = paramFullName;
            // Only backslashes are split on. "C:\data\log.txt" gives Name "log.txt", while a path
            // using forward slashes comes back whole as Name.
            vArray = FullName.Split(Convert.ToChar("\\"));
            this.Name = vArray[vArray.Length - 1];
            vArray = Name.Split('.');
            // The extension is taken after the last dot: "log.txt" gives ".txt", "a.tar.gz" gives
            // ".gz", and "README" gives an empty string.
            this.Extension = vArray.Length > 1 ? "." + vArray[vArray.Length - 1] : string.Empty;
            // Unlike FileInfo.DirectoryName, this keeps the trailing backslash: "C:\data\log.txt"
            // gives "C:\data\".
            this.DirectoryName = fullName.Substring(0, fullName.Length - Name.Length);
            this.FileBytes = paramFileBytes;
        }

        /// <summary>
        /// Only the ArrayList is stored here; FileBytes stays null, so Length reports 0 for objects
        /// built this way.
        /// </summary>
        public FileInformation(FileInfo paramFileInfo, ArrayList paramFileBytes)
        {
            this.Name = paramFileInfo.Name;
            this.FullName = paramFileInfo.FullName;
            this.Extension = paramFileInfo.Extension;
            this.DirectoryName = paramFileInfo.DirectoryName;
            this.fileArrayBytes = paramFileBytes;
        }

        public string SimpleName
        {
            get
            {
                // Replace removes every occurrence of the extension, not just the ending; for
                // example, "my.txtfile.txt" becomes "myfile". With no extension the result is
                // null.
                if (!string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Extension))
                    return Name.Replace(Extension, string.Empty);
                else
                    return null;
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        public string DirectoryName
        {
            get { return directoryName; }
            set { directoryName = value; }
        }

        public byte[] FileBytes
        {
            get { return fileBytes; }
            set { fileBytes = value; }
        }

        public ArrayList FileArrayBytes
        {
            get { return fileArrayBytes; }
            set { fileArrayBytes = value; }
        }

        /// <summary>
        /// Counts only FileBytes; content held in FileArrayBytes is not included.
        /// </summary>
        public int Length
        {
            get
            {
                if (FileBytes != null)
                    return FileBytes.Length;
                else
                    return 0;
            }
        }
    }
}
