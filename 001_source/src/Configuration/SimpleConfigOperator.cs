/*
 * Stores named sets of key/value settings as small XML files and reads, lists and deletes them.
 * Each file has a ConfigItems root with a Name attribute and one Item element per entry, with Key
 * and Value attributes. ConfigItem is a plain key/value pair, used by callers that need objects
 * rather than a dictionary. The directory-based helpers build paths by concatenating directory,
 * name and ".xml", so the directory string must end with a separator.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ValnoLio.Frameworks.Commons.Utility;
using System.ComponentModel;
namespace ValnoLio.Frameworks.Configuration
{
    /// <summary>
    /// A key/value pair; the parameterless constructor leaves both properties null.
    /// </summary>
    public class ConfigItem
    {
        public ConfigItem(string paramKey,string paramValue)
        {
            Key = paramKey;
            Value = paramValue;
        }
        public ConfigItem()
        {
        }
        private string key;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        private string item;

        public string Value
        {
            get { return item; }
            set { item = value; }
        }
    }

    public class SimpleConfigOperator
    {
        ///<summary>
        ///创建配置Xml文档
        ///</summary>
        ///<param name="paramName">配置项名称</param>
        ///<param name="paramPath">配置项存放路径</param>
        ///<param name="paramConfigItems">配置项</param>
        public static bool SaveConfig(string paramName,string paramPath, Dictionary<string, string> paramConfigItems)
        {
            XmlDocument doc = new XmlDocument();
            // The root element carries the set's name; each dictionary entry becomes one Item
            // child below it.
            XmlElement configureItem = doc.CreateElement("ConfigItems");
            XmlAttribute docItem = doc.CreateAttribute("Name");
            docItem.Value = paramName;
            configureItem.Attributes.Append(docItem);

            foreach (string key in paramConfigItems.Keys)
            {
                XmlElement item = doc.CreateElement("Item");
                XmlAttribute arrtKey = doc.CreateAttribute("Key");
                arrtKey.Value = key;
                item.Attributes.Append(arrtKey);
                XmlAttribute arrtValue = doc.CreateAttribute("Value");
                arrtValue.Value = paramConfigItems[key];
                item.Attributes.Append(arrtValue);
                configureItem.AppendChild(item);
            }
            try
            { 
                doc.AppendChild(configureItem);
            }
            catch (Exception ex)
            {
                throw new FrameworksException("错误的Xml结构",ex);
            }
            try
            {
                // Save overwrites any existing file at the path; an I/O failure is wrapped in
                // FrameworksException.
                doc.Save(paramPath);
            }
            catch (Exception ex) { throw new FrameworksException("保存Xml失败！", ex); }
            // Returns true on every path that completes; failures only surface as exceptions.
            return true;
        }

        ///<summary>
        ///创建配置Xml文档
        ///</summary>
        ///<param name="paramPath">配置项存放路径</param>
        ///<param name="paramConfigItems">配置项</param>
        public static bool SaveConfig(string paramPath, Dictionary<string, string> paramConfigItems)
        {
            // An existing file keeps the Name already stored in it. A new file takes its name from
            // the path; for example, a new "C:\cfg\motor.xml" gets Name "motor".
            return SaveConfig(System.IO.File.Exists(paramPath) ? GetConfigName(paramPath) : System.IO.Path.GetFileNameWithoutExtension(paramPath), paramPath, paramConfigItems);
        }
        ///<summary>
        ///获取配置Xml文档
        ///</summary>
        ///<param name="paramPath">配置项存放于文档的路径</param>
        public static Dictionary<string, string> GetConfigItems(string paramPath)
        {
            Dictionary<string, string> configItems = new Dictionary<string, string>();
            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs or entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(paramPath);
            XmlNodeList nodes = doc.SelectNodes("/ConfigItems/Item");
            foreach (XmlNode node in nodes)
            {
                XmlAttribute arrtKey = node.Attributes["Key"];
                XmlAttribute arrtValue = node.Attributes["Value"];
                // Every Item must have both Key and Value attributes, and keys must be unique; a
                // repeated key makes Add throw ArgumentException.
                configItems.Add(arrtKey.Value,arrtValue.Value);
            }
            return configItems;
        }
        ///<summary>
        ///获取配置Xml文档
        ///</summary>
        ///<param name="paramConfigDirectory">配置项存放目录</param>
        ///<param name="paramTemplateName">配置项内容</param>
        public static Dictionary<string, string> GetConfigItems(string paramConfigDirectory,string paramTemplateName)
        {
            // Plain concatenation: ("C:\cfg\", "motor") gives "C:\cfg\motor.xml", but ("C:\cfg",
            // "motor") gives "C:\cfgmotor.xml".
            return GetConfigItems(paramConfigDirectory + paramTemplateName+".xml");
        }

        ///<summary>
        ///获取配置文件的配置项名称
        ///</summary>
        ///<param name="paramPath">配置项存放于文档的路径</param>
        public static string GetConfigName(string paramPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(paramPath);
            XmlNode node = doc.SelectSingleNode("/ConfigItems");
            // The file's root must be ConfigItems and must carry a Name attribute for this to
            // return a value.
            return node.Attributes["Name"].Value;
        }
        ///<summary>
        ///获取配置文件的配置项名称
        ///</summary>
        ///<param name="paramConfigDirectory">配置项存放目录</param>
        public static BindingList<string> GetAllConfigName(string paramConfigDirectory)
        {
            BindingList<string> configItems = new BindingList<string>();
            // The names are taken from the file paths, not read from each file's Name attribute,
            // so a file saved under another name lists by its file name.
            foreach (string ConfigPath in GetAllConfigPath(paramConfigDirectory))
            {
                configItems.Add(StringHelper.GetSubstirng(ConfigPath, paramConfigDirectory, ".xml"));
            }
            return configItems;
        }

        ///<summary>
        ///创建配置Xml文档
        ///</summary>
        ///<param name="paramName">配置名称</param>
        ///<param name="paramDirectory">配置项存放目录</param>
        ///<param name="paramConfigItems">配置项内容</param>
        public static bool SaveConfigByName(string paramName,string paramDirectory, Dictionary<string, string> paramConfigItems)
        {
           // The given name is written as the Name attribute and also used as the file name, so
           // the two agree.
           return SaveConfig(paramName,paramDirectory + paramName  + ".xml", paramConfigItems);
        }
        /// <summary>
        /// 获取指定目录下的配置文档路径
        /// </summary>
        /// <param name="paramConfigDirectory">目录路径</param>
        /// <returns>目录下配置文件路径</returns>
        public static List<string> GetAllConfigPath(string paramConfigDirectory)
        {
            // Only the top directory is searched, and a missing directory makes GetFiles throw.
            string[] paths = System.IO.Directory.GetFiles(paramConfigDirectory);
            List<string> configPaths = new List<string>();
            if (paths != null)
            {
                foreach (string path in paths)
                {
                    // Matching is a case-sensitive substring test anywhere in the full path.
                    // "a.xml.bak" is included but "A.XML" is not, and a directory path containing
                    // ".xml" matches every file in it.
                    if (path.IndexOf(".xml") != -1)
                    {
                        configPaths.Add(path); 
                    }
                }
            }
            return configPaths;
        }

        /// <summary>
        /// 删除指定配置文档
        /// </summary>
        /// <param name="paramPath">配置文档路径</param>
        public static void DeleteConfig(string paramPath)
        {
            IO.FileSystem.FileOperator.DeleteFile(paramPath);
        }
        
        /// <summary>
        /// 删除指定配置文档
        /// </summary>
        /// <param name="paramName">配置名称</param>
        /// <param name="paramConfigDirectory">配置文档目录</param>
        public static void DeleteConfig(string paramName,string paramConfigDirectory)
        {
            // Builds the path the same way as SaveConfigByName, so a directory without a trailing
            // separator points at the wrong file.
            DeleteConfig(paramConfigDirectory + paramName + ".xml");
        }
    }
}
