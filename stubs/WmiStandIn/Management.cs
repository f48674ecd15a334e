// Stand-in for Windows' WMI (System.Management), which Mono does not implement. It holds only the
// members WifiControl calls and answers "Select * From Class [WHERE Property = 'value']" over the
// instances in the XML file that the STUB_WMI_DATA setting names:
//   <Instances><Win32_PnPSignedDriver ClassGuid="{...}" HardWareID="PCI\VEN_8086..." DriverVersion="1.2.3.4" /></Instances>
// Each element is an instance: its name is the class, its attributes the properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly Regex Query = new Regex(
            @"^\s*select\s+\*\s+from\s+(?<class>\w+)(\s+where\s+(?<property>\w+)\s*=\s*'(?<value>[^']*)')?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string _query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match match = Query.Match(_query);
            if (!match.Success)
                throw new ManagementException("Invalid query");

            var found = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable("STUB_WMI_DATA");
            if (string.IsNullOrEmpty(path))
                return new ManagementObjectCollection(found);

            var document = new XmlDocument { XmlResolver = null };
            document.Load(path);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                var element = node as XmlElement;
                if (element == null || !string.Equals(element.Name, match.Groups["class"].Value, StringComparison.OrdinalIgnoreCase))
                    continue;
                var instance = new ManagementObject(element);
                if (match.Groups["property"].Success && !string.Equals(
                        Convert.ToString(instance[match.Groups["property"].Value]), match.Groups["value"].Value, StringComparison.OrdinalIgnoreCase))
                    continue;
                found.Add(instance);
            }
            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly XmlElement _element;

        internal ManagementObject(XmlElement element)
        {
            _element = element;
        }

        /// <summary>
        /// Property names are not case-sensitive, as in WMI; a property the instance lacks is null.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                foreach (XmlAttribute attribute in _element.Attributes)
                {
                    if (string.Equals(attribute.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                        return attribute.Value;
                }
                return null;
            }
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
