/*
 * Resolves types by name, both for data contract names and for plugins. GetPlugin and
 * CreateInstance both go through GetPluginType. GetPluginType first searches the assemblies
 * already loaded in the current AppDomain. Only if that fails does it load each *.dll and *.exe of
 * the plugin directory in turn. Both steps rely on FindType, which accepts only non-abstract types
 * assignable to T. When nothing matches, GetPlugin returns default(T), while CreateInstance
 * searches loaded assemblies alone and throws FrameworksException. Instances are built with
 * Activator.CreateInstance(Type), so a found type needs a public parameterless constructor.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace ValnoLio.Frameworks.Commons.Utility
{
    /// <summary>
    /// 反射辅助类
    /// </summary>
    public static class ReflectHelper
    {
        #region 数据契约

        /// <summary>
        /// 获取类型的数据契约名称
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>数据契约名称；既未定义数据契约又非系统内部类型时返回null</returns>
        public static string GetDataContractTypeName(Type type)
        {
            // Inherit is false, so a [DataContract] on a base class does not count for a derived
            // type. An attribute with an empty Name falls back to the plain type name.
            DataContractAttribute attribute = (DataContractAttribute)Attribute.GetCustomAttribute(type, typeof(DataContractAttribute), false);
            if (attribute != null)
                return string.IsNullOrEmpty(attribute.Name) ? type.Name : attribute.Name;
            // Types from the core library (the assembly holding object, such as Int32 or String)
            // have no attribute but still get their short name. Every other type without the
            // attribute yields null.
            if (type.Assembly == typeof(object).Assembly)
                return type.Name;
            return null;
        }

        #endregion

        #region 插件

        /// <summary>
        /// 在已加载的程序集及插件目录的程序集（*.dll、*.exe）中查找实现T的类型
        /// </summary>
        /// <typeparam name="T">插件接口或基类</typeparam>
        /// <param name="pluginsDirectory">插件目录</param>
        /// <param name="typeName">类型全名或短名</param>
        /// <returns>找到的类型，未找到时返回null</returns>
        public static Type GetPluginType<T>(string pluginsDirectory, string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return null;
            // Trimmed so that spaces around a configured name do not break the exact name
            // comparisons in FindType.
            typeName = typeName.Trim();
            // Loaded assemblies come first, so a match there wins over any plugin file and no file
            // is loaded.
            Type type = FindType(AppDomain.CurrentDomain.GetAssemblies(), typeName, typeof(T));
            if (type == null && !string.IsNullOrEmpty(pluginsDirectory) && Directory.Exists(pluginsDirectory))
            {
                // All .dll files are tried before any .exe file, each in the order
                // Directory.GetFiles returns them. The first assembly with a match ends the loop.
                foreach (string file in Directory.GetFiles(pluginsDirectory, "*.dll").Concat(Directory.GetFiles(pluginsDirectory, "*.exe")))
                {
                    Assembly assembly;
                    // A file that cannot be loaded as an assembly is skipped instead of aborting
                    // the whole search.
                    try
                    {
                        assembly = Assembly.LoadFrom(file);
                    }
                    catch
                    {
                        continue;
                    }
                    type = FindType(new Assembly[] { assembly }, typeName, typeof(T));
                    if (type != null)
                        break;
                }
            }
            return type;
        }

        /// <summary>
        /// 创建插件实例
        /// </summary>
        /// <typeparam name="T">插件接口或基类</typeparam>
        /// <param name="typeName">类型全名或短名</param>
        /// <param name="pluginsDirectory">插件目录</param>
        /// <returns>插件实例，未找到类型时返回默认值</returns>
        public static T GetPlugin<T>(string typeName, string pluginsDirectory)
        {
            Type type = GetPluginType<T>(pluginsDirectory, typeName);
            if (type == null)
                return default(T);
            return (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// 根据类型名称在已加载的程序集中创建实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="typeName">类型全名或短名</param>
        /// <returns>实例</returns>
        public static T CreateInstance<T>(string typeName)
        {
            // A null directory limits the search to assemblies that are already loaded.
            Type type = GetPluginType<T>(null, typeName);
            if (type == null)
                throw new FrameworksException("找不到类型：" + typeName);
            return (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// 在程序集中按全名或短名查找可赋值给baseType的非抽象类型
        /// </summary>
        private static Type FindType(Assembly[] assemblies, string typeName, Type baseType)
        {
            Type type = null;
            try
            {
                // Type.GetType covers assembly-qualified names; with throwOnError false a missing
                // type gives null, and the empty catch swallows any exception that still escapes.
                type = Type.GetType(typeName, false);
            }
            catch
            {
            }
            // The direct hit is used only if it is concrete and assignable to baseType. Otherwise
            // the name is looked up by scanning each assembly.
            if (type != null && !type.IsAbstract && baseType.IsAssignableFrom(type))
                return type;
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When some types of an assembly fail to load, the ones that did load are
                    // still searched. The null slots for the failed ones are dropped.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                types = types.Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t)).ToArray();
                // Within one assembly a full-name match beats a short-name match. Assemblies are
                // visited in order, though: for typeName "Bar", a short-name match in the first
                // assembly is returned even if a later assembly has a type whose full name is
                // exactly "Bar".
                type = types.FirstOrDefault(t => t.FullName == typeName) ?? types.FirstOrDefault(t => t.Name == typeName);
                if (type != null)
                    return type;
            }
            return null;
        }

        #endregion
    }
}
