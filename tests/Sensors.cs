using System.Collections.Generic;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Writes the sensor stand-in's data file (STUB_SENSOR_DATA).
    /// </summary>
    public static class Sensors
    {
        public const string Category = "E83AF229-8640-4D18-A213-E22675EBB2C3";
        public const string CustomFields = "b14c764f-07cf-41e8-9d82-ebe3d0776a6f";

        /// <summary>
        /// A sensor keeps its id from one write to the next, as a device does.
        /// </summary>
        public static string Sensor(string category, string name, string serial, params string[] fields)
        {
            System.Guid id = new System.Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(category + name + serial)));
            return string.Format("<Sensor id=\"{0}\" category=\"{1}\" type=\"{1}\" name=\"{2}\" serial=\"{3}\">{4}</Sensor>",
                id, category, name, serial, string.Join("", fields));
        }

        public static string Field(string fmtid, int pid, double value)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "<Field fmtid=\"{0}\" pid=\"{1}\">{2}</Field>", fmtid, pid, value);
        }

        /// <summary>
        /// The keyboard base's accelerometer with Z as given, or without a Z field when null.
        /// </summary>
        public static void WriteBase(string path, double? z)
        {
            List<string> fields = new List<string> { Field(CustomFields, 7, 0), Field(CustomFields, 8, 0) };
            if (z.HasValue)
                fields.Add(Field(CustomFields, 9, z.Value));
            Write(path, Sensor(Category, "Physical Accelerometer", "BMA0100", fields.ToArray()));
        }

        public static void Write(string path, params string[] sensors)
        {
            // A read in the middle of the write is not well-formed, and the service skips that tick.
            File.WriteAllText(path, "<Sensors>" + string.Join("", sensors) + "</Sensors>");
        }
    }
}
