/*
 * Loads objects from an assembly's Properties.Resources and keeps one ResourceManager per assembly
 * simple name in a static dictionary. GetSecurityResource looks up or creates the manager, reads
 * the named object and wraps any lookup error in WindowsUIException. The generic overload casts
 * the result with as, giving null on a type mismatch.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using ValnoLio.Frameworks.WindowsUI.Commons;
using System.Security.Cryptography;

namespace ValnoLio.Frameworks.WindowsUI.Commons
{
    public class ResourceProvider
    {
        #region resource
        private static Dictionary<string, ResourceManager> resourceManagers = new Dictionary<string, ResourceManager>();

        public static object GetSecurityResource(string resourceName, Assembly resourceAssembly)
        {
            object result = null;
            ResourceManager resourceManager = null;
            if (resourceManagers.ContainsKey(GetAssemblyName(resourceAssembly)))
            {
                resourceManager = resourceManagers[GetAssemblyName(resourceAssembly)];
            }
            else
            {

                // For an assembly named MyLib, the base name is "MyLib.Properties.Resources".
                resourceManager = new ResourceManager(GetAssemblyName(resourceAssembly) + ".Properties.Resources", resourceAssembly);
                // The key is checked again under the lock, so if two callers create a manager at
                // the same time, only the first is stored and the other uses its own.
                lock (resourceManagers)
                {
                    if (!resourceManagers.ContainsKey(GetAssemblyName(resourceAssembly))) resourceManagers.Add(GetAssemblyName(resourceAssembly), resourceManager);
                }
            }
            try
            {
                result = resourceManager.GetObject(resourceName);
            }
            catch (Exception ex)
            {
                throw new WindowsUIException(String.Format("获取资源文件出错：{0}", ex.Message), ex);
            }
            return result;
        }

        public static T GetSecurityResource<T>(string resourceName, Assembly resourceAssembly) where T : class
        {
            return ResourceProvider.GetSecurityResource(resourceName, resourceAssembly) as T;
        }

        private static string GetAssemblyName(Assembly assembly)
        {
            // The first comma-separated part of FullName is the simple name. For example, "MyLib,
            // Culture=neutral, ..." gives "MyLib".
            return assembly.FullName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)[0];
        }
        #endregion
    }
}
