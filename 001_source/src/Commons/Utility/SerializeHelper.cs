/*
 * Converts objects to and from bytes, strings and files with three serializer families:
 * BinaryFormatter or SoapFormatter chosen by a FormatterType value, DataContractSerializer for
 * XML, and DataContractJsonSerializer for JSON. Most public methods are thin overloads that fill
 * in defaults (offset 0 and the full length, Binary, no known types) and pass on to one full
 * overload per format. The file-based data-contract methods first check the path and, through
 * ReflectHelper, that T has a data contract name, then wrap any serializer failure in a
 * FrameworksException. Every call builds a new serializer and stream, and the class has no fields,
 * so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Xml;
using System.Linq;

namespace ValnoLio.Frameworks.Commons.Utility
{
    public static class SerializeHelper
    {
        /// <summary>
        /// Reads buff.Length before delegating, so unlike the full overload a null array raises
        /// NullReferenceException here rather than returning null.
        /// </summary>
        public static object DeserializeBytes(Byte[] buff)
        {
            return SerializeHelper.DeserializeBytes(buff, 0, buff.Length, FormatterType.Binary);
        }
        public static object DeserializeBytes(Byte[] buff, FormatterType formatterType)
        {
            return SerializeHelper.DeserializeBytes(buff, 0, buff.Length, formatterType);
        }
        /// <summary>
        /// 外部类型解序列化
        /// </summary>
        public static object DeserializeBytes(byte[] buff, int index, int count, FormatterType formatter_type)
        {
            if (buff == null)
                return null;

            IFormatter formatter = null;

            // Any value other than FormatterType.Binary selects SoapFormatter, and the bytes must
            // be read back with the same formatter kind that wrote them.
            if (formatter_type == FormatterType.Binary)
                formatter = new BinaryFormatter();
            else
                formatter = new SoapFormatter();

            // The stream covers only the count bytes starting at index, so a payload embedded in a
            // larger buffer can be read in place; index and count must lie within buff or the
            // MemoryStream constructor throws.
            MemoryStream stream = new MemoryStream(buff, index, count);
            object obj = formatter.Deserialize(stream);
            stream.Close();
            return obj;
        }

        /// <summary>
        /// 外部类型序列化
        /// </summary>
        public static byte[] SerializeObject(object obj, FormatterType formatter_type)
        {
            if (obj == null)
                return null;

            // A string is not serialized at all: it is treated as Base64 text and decoded, so
            // "AQID" yields the three bytes 1, 2 and 3, and text that is not valid Base64 throws
            // FormatException.
            if (obj is string)
                return Convert.FromBase64String(obj as string);

            IFormatter formatter = null;
            if (formatter_type == FormatterType.Binary)
                formatter = new BinaryFormatter();
            else
                formatter = new SoapFormatter();

            MemoryStream stream = new MemoryStream();

            formatter.Serialize(stream, obj);

            // ToArray returns only the bytes written, not the stream's larger internal buffer.
            byte[] buff = stream.ToArray();
            stream.Close();

            return buff;
        }

        /// <summary>
        /// 取得序列化后的大小
        /// </summary>
        public static int GetSerializeLength(object obj, FormatterType formatter_type)
        {
            IFormatter formatter = null;
            if (formatter_type == FormatterType.Binary)
                formatter = new BinaryFormatter();
            else
                formatter = new SoapFormatter();

            MemoryStream stream = new MemoryStream();

            // The object is fully serialized just to measure it, so this costs as much as
            // SerializeObject. There is no null or string shortcut here, so a string is measured
            // as its formatter encoding, not as the length of its Base64-decoded bytes.
            formatter.Serialize(stream, obj);

            int length = (int)stream.Length;
            stream.Close();

            return length;
        }

        /// <summary>
        /// Serializes obj with SerializeObject and copies the bytes into buff starting at offset.
        /// buff must already have room for offset plus the serialized length, or the copy throws
        /// IndexOutOfRangeException after writing the earlier bytes. The ref parameter is never
        /// reassigned, so the caller's array is filled in place.
        /// </summary>
        public static void SerializeObject(object obj, FormatterType formatter_type, ref byte[] buff, int offset)
        {
            byte[] buffTmp = SerializeHelper.SerializeObject(obj, formatter_type);

            for (int i = 0; i < buffTmp.Length; i++)
                buff[offset + i] = buffTmp[i];
        }

        /// <summary>
        /// Serializes against the static type T, so a derived instance whose type is not declared
        /// as a known type makes DataContractSerializer throw.
        /// </summary>
        public static byte[] DataContractSerialize<T>(T data)
        {
            return SerializeHelper.DataContractSerialize(typeof(T), data);
        }
        public static byte[] DataContractSerialize(Type t, object data)
        {
            return DataContractSerialize(t, null, data);
        }
        /// <summary>
        /// Known types are passed only when the sequence has at least one element; Count()
        /// enumerates the whole sequence to check this, and null or empty both give the plain
        /// constructor.
        /// </summary>
        public static byte[] DataContractSerialize(Type t, IEnumerable<Type> knownTypes, object data)
        {
            DataContractSerializer ser = null;
            if (knownTypes != null && knownTypes.Count() > 0)
                ser = new DataContractSerializer(t, knownTypes);
            else
                ser = new DataContractSerializer(t);

            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, data);
                stream.Position = 0;
                byte[] result = stream.ToArray();
                stream.Close();
                return result;
            }
        }

        /// <summary>
        /// Returns null when the deserialized object is not a T, because the result is converted
        /// with as rather than a cast.
        /// </summary>
        public static T DataContractDeSerialize<T>(byte[] data) where T : class
        {
            return DataContractDeSerialize(typeof(T), data) as T;
        }

        public static object DataContractDeSerialize(Type dataType, byte[] data)
        {
            return DataContractDeSerialize(dataType, null, data);
        }

        /// <summary>
        /// The known types given here must cover the derived types that were present when the data
        /// was written, or their elements in the XML cannot be resolved.
        /// </summary>
        public static object DataContractDeSerialize(Type dataType, IEnumerable<Type> knownTypes, byte[] data)
        {
            DataContractSerializer ser = null;
            object result = null;
            if (knownTypes != null && knownTypes.Count() > 0)
                ser = new DataContractSerializer(dataType, knownTypes);
            else
                ser = new DataContractSerializer(dataType);
            using (MemoryStream memory = new MemoryStream(data))
            {
                memory.Position = 0;
                result = ser.ReadObject(memory);
                memory.Close();
            }
            return result;
        }

        /// <summary>
        /// The path, existence and contract checks throw FrameworksException directly, before any
        /// file is opened; only errors raised while reading are wrapped, with the original
        /// exception kept as the inner exception.
        /// </summary>
        public static T DataContractDeSerialize<T>(string filePath) where T : class
        {
            if (string.IsNullOrEmpty(filePath))
                throw new FrameworksException("数据契约序列化目标文件路径不能为NullOrEmpty");

            if (!File.Exists(filePath))
                throw new FrameworksException("数据契约序列化目标文件不存在！,输入路径：" + filePath);

            // A null result from ReflectHelper.GetDataContractTypeName is taken to mean T has no
            // usable data contract, and the file is never opened.
            if (ReflectHelper.GetDataContractTypeName(typeof(T)) == null)
                throw new FrameworksException("反序列化的类型 T 必须是定义了数据契约(System.Runtime.Serialization.DataContractAttribute)的自定义类型或系统内部基础类型");

            T target = null;
            FileStream sourcefile = null;
            try
            {
                sourcefile = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Maximum quotas lift the reader's default limits on nesting depth, string length
                // and array size, so large files can be read.
                XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(sourcefile, XmlDictionaryReaderQuotas.Max);
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                // Passing true makes the serializer verify that the root element's name and
                // namespace match T's contract, throwing on a mismatch; a root object that is not
                // a T gives null through as.
                target = serializer.ReadObject(reader, true) as T;
                reader.Close();
                sourcefile.Close();
            }
            catch (Exception ex)
            {
                throw new FrameworksException("数据契约反序列化时出错", ex);
            }
            finally
            {
                // Closes the file even when reading fails; closing a FileStream that the try block
                // already closed has no further effect.
                if (sourcefile != null)
                {
                    sourcefile.Close();
                    sourcefile = null;
                }
            }
            return target;
        }

        public static void DataContractSerialize<T>(T target, string filePath) where T : class
        {
            if (string.IsNullOrEmpty(filePath))
                throw new FrameworksException("数据契约序列化目标文件路径不能为NullOrEmpty");

            if (ReflectHelper.GetDataContractTypeName(typeof(T)) == null)
                throw new FrameworksException("序列化的类型 T 必须是定义了数据契约(System.Runtime.Serialization.DataContractAttribute)的自定义类型或系统内部基础类型");

            try
            {

                // XmlTextWriter creates the file at filePath or overwrites an existing one and
                // writes UTF-8; indented formatting keeps the XML readable by hand.
                using (XmlTextWriter xmlWriter = new XmlTextWriter(filePath, Encoding.UTF8))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(xmlWriter, target);
                    xmlWriter.Close();
                }
            }
            catch (Exception ex)
            {
                throw new FrameworksException("数据契约序列化时出错", ex);
            }
        }

        #region 
        public static byte[] DataContractJsonSerialize<T>(T data)
        {
            return SerializeHelper.DataContractJsonSerialize(typeof(T), data);
        }
        public static byte[] DataContractJsonSerialize(Type t, object data)
        {
            return DataContractJsonSerialize(t, null, data);
        }

        /// <summary>
        /// Same flow as the XML overload but produces JSON text bytes; the known-types rule is the
        /// same.
        /// </summary>
        public static byte[] DataContractJsonSerialize(Type t, IEnumerable<Type> knownTypes, object data)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = null;
            if (knownTypes != null && knownTypes.Count() > 0)
                ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(t, knownTypes);
            else
                ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(t);

            using (MemoryStream stream = new MemoryStream())
            {
                ser.WriteObject(stream, data);
                stream.Position = 0;
                byte[] result = stream.ToArray();
                stream.Close();
                return result;
            }
        }

        /// <summary>
        /// As with the XML version, an object that is not a T comes back as null.
        /// </summary>
        public static T DataContractJsonDeSerialize<T>(byte[] data) where T : class
        {
            return DataContractJsonDeSerialize(typeof(T), data) as T;
        }

        public static object DataContractJsonDeSerialize(Type dataType, byte[] data)
        {
            return DataContractJsonDeSerialize(dataType, null, data);
        }

        public static object DataContractJsonDeSerialize(Type dataType, IEnumerable<Type> knownTypes, byte[] data)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = null;
            object result = null;
            if (knownTypes != null && knownTypes.Count() > 0)
                ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(dataType, knownTypes);
            else
                ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(dataType);
            using (MemoryStream memory = new MemoryStream(data))
            {
                memory.Position = 0;
                result = ser.ReadObject(memory);
                memory.Close();
            }
            return result;
        }

        public static void DataContractJsonSerialize<T>(T target, string filePath) where T : class
        {
            if (string.IsNullOrEmpty(filePath))
                throw new FrameworksException("数据契约序列化目标文件路径不能为NullOrEmpty");

            if (ReflectHelper.GetDataContractTypeName(typeof(T)) == null)
                throw new FrameworksException("序列化的类型 T 必须是定义了数据契约(System.Runtime.Serialization.DataContractAttribute)的自定义类型或系统内部基础类型");

            try
            {

                // File.Create truncates any existing file. The writer is created with ownsStream
                // true, so disposing it also closes the file stream, and indent true spreads the
                // JSON over several lines.
                using (XmlDictionaryWriter xmlWriter = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonWriter(File.Create(filePath), Encoding.UTF8, true, true))
                {
                    System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
                    serializer.WriteObject(xmlWriter, target);
                    xmlWriter.Close();
                }
            }
            catch (Exception ex)
            {
                throw new FrameworksException("数据契约序列化时出错", ex);
            }
        }

        public static T DataContractJsonDeSerialize<T>(string filePath) where T : class
        {
            if (string.IsNullOrEmpty(filePath))
                throw new FrameworksException("数据契约序列化目标文件路径不能为NullOrEmpty");

            if (!File.Exists(filePath))
                throw new FrameworksException("数据契约序列化目标文件不存在！,输入路径：" + filePath);

            if (ReflectHelper.GetDataContractTypeName(typeof(T)) == null)
                throw new FrameworksException("反序列化的类型 T 必须是定义了数据契约(System.Runtime.Serialization.DataContractAttribute)的自定义类型或系统内部基础类型");

            T target = null;
            FileStream sourcefile = null;
            try
            {
                sourcefile = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                // CreateJsonReader presents the JSON as XML nodes so DataContractJsonSerializer
                // can read it with the same quotas and root check as the XML file reader.
                XmlDictionaryReader reader = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonReader(sourcefile, XmlDictionaryReaderQuotas.Max);
                System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
                target = serializer.ReadObject(reader, true) as T;
                reader.Close();
                sourcefile.Close();
            }
            catch (Exception ex)
            {
                throw new FrameworksException("数据契约反序列化时出错", ex);
            }
            finally
            {
                if (sourcefile != null)
                {
                    sourcefile.Close();
                    sourcefile = null;
                }
            }
            return target;
        }
        #endregion

        /// <summary>
        /// JSON序列化
        /// </summary>
        public static string JsonSerializer<T>(T t)
        {
            // Uses the static type T and decodes the UTF-8 bytes into a string; these are the same
            // bytes DataContractJsonSerialize<T> returns for the same value.
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            ser.WriteObject(ms, t);
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        /// <summary>
        /// JSON反序列化
        /// </summary>
        public static T JsonDeserialize<T>(string jsonString)
        {
            // The string is encoded back to UTF-8 for the reader; a null string makes GetBytes
            // throw, and a result that is not a T throws InvalidCastException here, whereas the
            // byte overloads return null.
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (T)ser.ReadObject(ms);
        }
    }
}
