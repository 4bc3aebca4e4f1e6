/*
 * Wraps one XML settings file in an in-memory key/value table guarded by a lock. The constructor
 * loads the table through Update, and reads and edits then work on the table. Save writes the
 * whole table back through SimpleConfigOperator.SaveConfig, which keeps the file's existing Name
 * attribute. Update replaces the table outright, so unsaved edits are lost unless Save is called
 * first.
 */
using System.Collections.Generic;
using ValnoLio.Frameworks.Commons.Utility;

namespace ValnoLio.Frameworks.Configuration
{
    /// <summary>
    /// XML配置文件操作辅助类
    /// </summary>
    public class XMLConfigFileOperator
    {
        /// <summary>
        /// Every method locks this one object, but the public Coefficients property hands out the
        /// dictionary itself, and use through it is not locked.
        /// </summary>
        private object lockHelper = new object();
        /// <summary>
        /// 构造函数，初始化文件路径
        /// </summary>
        /// <param name="filePath">文件绝对路径</param>
        public XMLConfigFileOperator(string filePath)
        {
            // The path must be set before Update, which reads it; a missing or malformed file
            // makes the constructor throw.
            this.FilePath = filePath;
            Update();
        }
        private Dictionary<string, string> coefficients = new Dictionary<string, string>();
        /// <summary>
        /// 以<Key,Value>存储的系数表，每次更新Xml文件{Update()}都会覆盖原有数据，
        /// 所以，如果需要更新Xml文件，请在更新前将数据保存，或者在覆盖表之前修改数据。
        /// </summary>
        public Dictionary<string, string> Coefficients
        {
            get { return coefficients; }
            set { coefficients = value; }
        }
        /// <summary>
        /// 配置文件所在路径
        /// </summary>
        private string filePath = null;
        public string FilePath
        {
            get { return filePath; }
            protected set { filePath = value; }
        }
        /// <summary>
        /// 从指定的Xml文件中加载数据
        /// </summary>
        public void Update()
        {
            lock (lockHelper)
            {
                Coefficients = SimpleConfigOperator.GetConfigItems(FilePath);
                if (Coefficients == null)
                    throw new FrameworksException("读取配置时出错");
            }
        }

        public void Save()
        {
            lock (lockHelper)
            {
                // The file already exists, so SaveConfig keeps its stored Name and rewrites only
                // the items.
                SimpleConfigOperator.SaveConfig(FilePath, Coefficients);

            }
        }

        /// <summary>
        /// 修改参数
        /// </summary>
        /// <param name="paramKey"></param>
        /// <param name="paramValue"></param>
        public void Modify(string paramKey, string paramValue)
        {
            lock (lockHelper)
            {
                // Only existing keys are changed; an unknown key is ignored silently rather than
                // added.
                if (Coefficients.ContainsKey(paramKey))
                {
                    Coefficients[paramKey] = paramValue;
                }
            }
        }


        /// <summary>
        /// 获取指定参数
        /// </summary>
        /// <param name="paramKey">参数键</param>
        /// <returns>参数Coefficient</returns>
        public string GetValue(string paramKey)
        {
            lock (lockHelper)
            {
                // A missing key yields null instead of an exception.
                string configItem = null;
                if (Coefficients.ContainsKey(paramKey))
                    configItem = Coefficients[paramKey];
                return configItem;
            }
        }

        /// <summary>
        /// 获取所有系数参数
        /// </summary>
        /// <returns>系数参数列表</returns>
        public System.ComponentModel.BindingList<ConfigItem> GetAllCoefficients()
        {
            lock (lockHelper)
            {
                // Returns a copy; changing the returned list does not touch the table until it is
                // passed to SetAllCoefficients.
                System.ComponentModel.BindingList<ConfigItem> coefficients = new System.ComponentModel.BindingList<ConfigItem>();
                foreach (string key in Coefficients.Keys)
                {
                    coefficients.Add(new ConfigItem(key, Coefficients[key]));
                }
                return coefficients;
            }
        }

        /// <summary>
        /// 设置所有系数
        /// </summary>
        /// <param name="paramCoefficients">参数列表</param>
        public void SetAllCoefficients(IEnumerable<ConfigItem> paramCoefficients)
        {
            lock (lockHelper)
            {
                // The table is emptied first. A duplicate key in the input makes Add throw partway
                // through, leaving only the items added before it.
                Coefficients.Clear();
                foreach (ConfigItem item in paramCoefficients)
                {
                    Coefficients.Add(item.Key, item.Value);
                }
            }
        }
    }
}
