/*
 * Round-trips one Sample through each SerializeHelper format in memory. It then writes the
 * data-contract XML and JSON forms to temporary files and reads them back. Sample carries both
 * [Serializable] and [DataContract], so the same class serves the binary and SOAP formatters as
 * well as the data-contract serializers.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using ValnoLio.Frameworks.Commons.Utility;
using Xunit;

namespace Syrorix.Tests.Frameworks
{
    public class SerializeHelperTests
    {
        [Serializable]
        [DataContract]
        public class Sample
        {
            [DataMember]
            public string Name { get; set; }

            [DataMember]
            public int Count { get; set; }
        }

        [Fact]
        public void RoundTripsInMemoryAndThroughFiles()
        {
            // A non-ASCII name checks that text survives every format, not only plain ASCII.
            Sample sample = new Sample { Name = "全景", Count = 7 };

            Sample binary = (Sample)SerializeHelper.DeserializeBytes(SerializeHelper.SerializeObject(sample, FormatterType.Binary));
            Sample soap = (Sample)SerializeHelper.DeserializeBytes(SerializeHelper.SerializeObject(sample, FormatterType.Soap), FormatterType.Soap);
            Sample xml = SerializeHelper.DataContractDeSerialize<Sample>(SerializeHelper.DataContractSerialize(sample));
            Sample json = SerializeHelper.DataContractJsonDeSerialize<Sample>(SerializeHelper.DataContractJsonSerialize(sample));
            Sample text = SerializeHelper.JsonDeserialize<Sample>(SerializeHelper.JsonSerializer(sample));
            foreach (Sample copy in new[] { binary, soap, xml, json, text })
            {
                Assert.Equal("全景", copy.Name);
                Assert.Equal(7, copy.Count);
            }

            // GetTempFileName creates both empty files up front, and the finally block deletes
            // them even when an assertion fails.
            string xmlFile = Path.GetTempFileName(), jsonFile = Path.GetTempFileName();
            try
            {
                SerializeHelper.DataContractSerialize(sample, xmlFile);
                SerializeHelper.DataContractJsonSerialize(sample, jsonFile);
                Assert.Equal(7, SerializeHelper.DataContractDeSerialize<Sample>(xmlFile).Count);
                // Checks that the file holds JSON object text starting with a brace, not some
                // other encoding.
                Assert.StartsWith("{", File.ReadAllText(jsonFile).Trim());
                Assert.Equal("全景", SerializeHelper.DataContractJsonDeSerialize<Sample>(jsonFile).Name);
            }
            finally
            {
                File.Delete(xmlFile);
                File.Delete(jsonFile);
            }
        }
    }
}
