using System.Net;
using System.Xml;

namespace com.sap.nw.nwbc.util
{
    /// <summary>
    /// Extension methods for strings and XML nodes.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// True when the string is neither null nor empty.
        /// </summary>
        public static bool IsSet(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The value of the named attribute, or null when the node has no such attribute.
        /// </summary>
        public static string GetAttribute(this XmlNode node, string name)
        {
            return node.Attributes?[name]?.Value;
        }
    }

    public static class ConvertUtils
    {
        /// <summary>
        /// Decodes %XX escapes and '+' in a URL-encoded string.
        /// </summary>
        public static string UrlDecode(string value)
        {
            return WebUtility.UrlDecode(value);
        }
    }
}
