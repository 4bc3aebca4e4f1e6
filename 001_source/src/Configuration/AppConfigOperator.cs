/*
 * Keeps an in-memory copy of the application config's appSettings, lets callers read and change
 * entries, and writes changed values back into the config file. The constructor loads every key
 * through UpdateConfig. GetValue and ModifyItem work only on the dictionary, with ModifyItem
 * raising ConfigChange. Save reopens the config file as XML and copies dictionary values onto the
 * matching appSettings entries.
 */
using System;
using System.Collections.Generic;

namespace ValnoLio.Frameworks.Configuration
{
    using System.Configuration;
    using System.Xml;
    using Commons.Utility;

    public class AppConfigOperator : IConfigOperator
    {
        public AppConfigOperator()
        {
            UpdateConfig();
        }

        private Dictionary<String, String> paramters = new Dictionary<String, String>();
        private ConfigChangeHandler configChange;
        public event ConfigChangeHandler ConfigChange
        {
            add
            {
                ConfigChangeHandler oldHandler;
                ConfigChangeHandler newHandler;

                do
                {
                    oldHandler = configChange;
                    newHandler = (ConfigChangeHandler)Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref configChange, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                ConfigChangeHandler oldHandler;
                ConfigChangeHandler newHandler;

                do
                {
                    oldHandler = configChange;
                    newHandler = (ConfigChangeHandler)Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref configChange, newHandler, oldHandler) != oldHandler);
            }
        }
        public void UpdateConfig()
        {
            // Loading is allowed only while the dictionary is empty, so a second call after a
            // successful load throws FrameworksException. If appSettings had no keys, the count
            // stays 0 and a later call loads again instead of throwing.
            if (paramters.Count == 0)
            {
                foreach (String key in ConfigurationSettings.AppSettings.AllKeys)
                {
                    paramters.Add(key, ConfigurationSettings.AppSettings[key]);
                }
                if (configChange != null)
                    configChange(this, new EventArgs());
            }
            else
                throw new FrameworksException("不支持数据的更新(重配置文件中重读！)");
        }


        public string GetValue(string paramKey)
        {
            // An unknown key throws KeyNotFoundException rather than returning null.
            return paramters[paramKey];
        }

        public void ModifyItem(string paramKey, string paramValue)
        {
            // The indexer adds the key when it is absent. Save, however, only rewrites add
            // elements that already exist, so a newly added key never reaches the file.
            paramters[paramKey] = paramValue;
            if (configChange != null)
                configChange(this, new EventArgs());
        }

        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the config file are not
            // fetched during Load.
            doc.XmlResolver = null;
            String file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            doc.Load(file);
            // Each key is matched by a linear scan of the add elements, stopping at the first
            // match. Every add element must carry a key attribute, and only the first element with
            // a given key is updated.
            XmlNodeList nodes = doc.SelectNodes("/configuration/appSettings/add");
            foreach (string key in paramters.Keys)
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlAttribute arrt = nodes[i].Attributes["key"];
                    if (arrt.Value == key)
                    {
                        arrt = nodes[i].Attributes["value"];
                        arrt.Value = paramters[key];
                        break;
                    }
                }
            }
            doc.Save(file);
        }
    }
}
