/*
 * Deserializes an XML string into T with a new XmlSerializer; malformed XML or a mismatched root
 * element throws InvalidOperationException.
 */
using System.IO;
using System.Xml.Serialization;
namespace CommonUtils.Tools
{
    public class XmlTools
    {
        /// <summary>
        /// xml文本反序列化为对象
        /// </summary>
        public static T XmlDeserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
