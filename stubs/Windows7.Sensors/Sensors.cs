// Stand-in for the Windows 7 sensor API (Windows7.Sensors), standing for the machine's sensors: a
// device. It holds only the members BoschSensor calls. The sensors and their current readings come
// from the XML file that the STUB_SENSOR_DATA setting names, read again at every report, so a run
// can turn the device over by rewriting it:
//   <Sensors>
//     <Sensor id="GUID" category="GUID" type="GUID" name="Physical Accelerometer" serial="SN0100"
//             description="..." manufacturer="...">
//       <Field fmtid="GUID" pid="9">9.81</Field>
//     </Sensor>
//   </Sensors>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Windows7.Sensors
{
    public static class SensorManager
    {
        public static Sensor[] GetSensorsByCategory(Guid category)
        {
            List<Sensor> sensors = new List<Sensor>();
            foreach (XmlElement element in SensorData.Load())
            {
                if (new Guid(element.GetAttribute("category")) == category)
                    sensors.Add(new Sensor(element));
            }
            return sensors.ToArray();
        }
    }

    public class Sensor
    {
        public Guid CategoryID { get; private set; }
        public string FriendlyName { get; private set; }
        public string SensorDescription { get; private set; }
        public Guid SensorID { get; private set; }
        public string SensorManufacturer { get; private set; }
        public string SensorSerialNumber { get; private set; }
        public Guid TypeID { get; private set; }

        internal Sensor(XmlElement element)
        {
            SensorID = new Guid(element.GetAttribute("id"));
            CategoryID = new Guid(element.GetAttribute("category"));
            TypeID = new Guid(element.GetAttribute("type"));
            FriendlyName = element.GetAttribute("name");
            SensorDescription = element.GetAttribute("description");
            SensorManufacturer = element.GetAttribute("manufacturer");
            SensorSerialNumber = element.GetAttribute("serial");
        }

        /// <summary>
        /// The sensor's current fields; throws when the sensor is no longer there.
        /// </summary>
        public SensorDataReport GetDataReport()
        {
            foreach (XmlElement element in SensorData.Load())
            {
                if (new Guid(element.GetAttribute("id")) == SensorID)
                    return new SensorDataReport(element);
            }
            throw new InvalidOperationException("The sensor is gone: " + SensorID);
        }
    }

    public class SensorDataReport
    {
        private readonly Dictionary<PropertyKey, object> _fields = new Dictionary<PropertyKey, object>();

        internal SensorDataReport(XmlElement sensor)
        {
            foreach (XmlElement field in sensor.GetElementsByTagName("Field"))
            {
                PropertyKey key = new PropertyKey(new Guid(field.GetAttribute("fmtid")), uint.Parse(field.GetAttribute("pid"), CultureInfo.InvariantCulture));
                double number;
                _fields[key] = double.TryParse(field.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : field.InnerText;
            }
        }

        public IDictionary<PropertyKey, object> GetDataFields()
        {
            return _fields;
        }
    }

    public struct PropertyKey
    {
        public Guid fmtid;
        public uint pid;

        public PropertyKey(Guid fmtid, uint pid)
        {
            this.fmtid = fmtid;
            this.pid = pid;
        }
    }

    internal static class SensorData
    {
        public static XmlNodeList Load()
        {
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(Environment.GetEnvironmentVariable("STUB_SENSOR_DATA"));
            return document.DocumentElement.SelectNodes("Sensor");
        }
    }
}
