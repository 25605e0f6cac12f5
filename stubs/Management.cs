// Stand-in for WMI (System.Management), which Mono does not have. It answers
// "SELECT * FROM <class>" from an XML repository file named by the environment variable
// WMI_REPOSITORY: the root holds one element per instance, named after its class, with the
// instance's properties as attributes, e.g. <wmi><Win32_Processor ProcessorId="..."/></wmi>.
// Compiled into the library only where it is not built on Windows.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace System.Management
{
    internal class ManagementObjectSearcher
    {
        private string _query;

        public ManagementObjectSearcher(string query)
        {
            _query = query;
        }

        /// <summary>
        /// Instances of the queried class; none without a repository. Any other query throws.
        /// </summary>
        public List<ManagementObject> Get()
        {
            Match m = Regex.Match(_query, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query: " + _query);
            List<ManagementObject> ret = new List<ManagementObject>();
            string repository = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            if (string.IsNullOrEmpty(repository) || !File.Exists(repository))
                return ret;
            XmlDocument doc = new XmlDocument();
            doc.Load(repository);
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node is XmlElement && string.Equals(node.Name, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                    ret.Add(new ManagementObject((XmlElement)node));
            }
            return ret;
        }
    }

    internal class ManagementObject
    {
        private XmlElement _instance;

        public ManagementObject(XmlElement instance)
        {
            _instance = instance;
        }

        /// <summary>
        /// The property's value, or null when the instance does not have it.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                XmlAttribute a = _instance.Attributes[propertyName];
                return a == null ? null : a.Value;
            }
        }
    }
}
