/*
 * Checks two configuration layers. appSettings are read, changed and saved through AppOperatorFace
 * inside a separate AppDomain whose configuration file is a temp file. Standalone XML config files
 * are saved, listed, edited, reloaded and deleted through SimpleConfigOperator and
 * XMLConfigFileOperator in a temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ValnoLio.Frameworks.Configuration;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class ConfigurationTests
    {
        /// <summary>在以临时 .config 为配置文件的应用程序域中运行：读取、修改并保存 appSettings。</summary>
        private static void ReadModifySave()
        {
            int changes = 0;
            // The test expects exactly one change event for one modify followed by a save.
            AppOperatorFace.Instance.ConfigChange += (s, e) => changes++;
            AppDomain.CurrentDomain.SetData("read", AppOperatorFace.Instance.GetValue("Thread"));
            AppOperatorFace.Instance.ModifyItem("Thread", "8");
            AppOperatorFace.Instance.Save();
            AppDomain.CurrentDomain.SetData("changes", changes);
        }

        [Fact]
        public void AppConfigReadsModifiesAndSavesAppSettings()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"IsBack\" value=\"0\"/><add key=\"Thread\" value=\"4\"/></appSettings></configuration>");
            // ApplicationBase points at the test assembly's folder so the framework assembly can
            // load there. ConfigurationFile makes that domain's appSettings come from the temp
            // file, leaving the test domain's own configuration alone.
            AppDomain domain = AppDomain.CreateDomain("config", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(ConfigurationTests).Assembly.Location), ConfigurationFile = config });
            try
            {
                domain.DoCallBack(ReadModifySave);
                Assert.Equal("4", domain.GetData("read"));
                Assert.Equal(1, domain.GetData("changes"));

                XmlDocument saved = new XmlDocument();
                saved.Load(config);
                Assert.Equal("8", saved.SelectSingleNode("/configuration/appSettings/add[@key='Thread']/@value").Value);
                // A key that was not touched keeps its value after saving.
                Assert.Equal("0", saved.SelectSingleNode("/configuration/appSettings/add[@key='IsBack']/@value").Value);
            }
            finally
            {
                // The domain is unloaded before the file it used is deleted.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void XmlConfigFilesSaveLoadListAndDelete()
        {
            // A trailing separator is needed because paths are built by plain concatenation, as in
            // dir + "camera.xml".
            string dir = Path.Combine(Path.GetTempPath(), "cfg" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            try
            {
                SimpleConfigOperator.SaveConfigByName("camera", dir, new Dictionary<string, string> { { "Fps", "30" }, { "Width", "1920" } });
                Assert.Equal("camera", SimpleConfigOperator.GetConfigName(dir + "camera.xml"));
                Assert.Equal("1920", SimpleConfigOperator.GetConfigItems(dir, "camera")["Width"]);
                Assert.Equal(new[] { "camera" }, SimpleConfigOperator.GetAllConfigName(dir));

                XMLConfigFileOperator file = new XMLConfigFileOperator(dir + "camera.xml");
                file.Modify("Fps", "25");
                file.Save();
                file.Update();
                // The edited value is read back after Save and then Update.
                Assert.Equal("25", file.GetValue("Fps"));
                // Both saved keys, Fps and Width, are present.
                Assert.Equal(2, file.GetAllCoefficients().Count);

                SimpleConfigOperator.DeleteConfig("camera", dir);
                Assert.Empty(SimpleConfigOperator.GetAllConfigPath(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
