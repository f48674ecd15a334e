/*
 * Finds an accelerometer among the sensors of one custom category through the Windows 7 sensor
 * API, caches it in a static field, and reads X, Y and Z from its data report. GetData looks for
 * the sensor lazily on first use. It returns null when no sensor matches, when reading the report
 * throws, or when any axis is missing or cannot be parsed. ResetSensor clears the cache so the
 * next GetData searches again. ShowMessage has an empty body, so its diagnostic text goes nowhere.
 */
using Windows7.Sensors;
using System;
using System.Collections.Generic;

namespace TransformService.MyClass
{
    public class BoschSensor
    {
        private const string sensor_CUSTOM_GUID = "E83AF229-8640-4D18-A213-E22675EBB2C3";
        /// <summary>
        /// This value is compared as text with Guid.ToString(), which gives lowercase hyphenated
        /// form, so it must stay lowercase to match.
        /// </summary>
        private const string sensor_CUSTOM_GUID_DATA = "b14c764f-07cf-41e8-9d82-ebe3d0776a6f";
        /// <summary>
        /// Shared by every static call with no locking. Null means the sensor has not been found
        /// yet or has been reset.
        /// </summary>
        private static Sensor _sensor;

        private static void GetSensor()
        {
            Sensor[] sensors = null;
            try
            {
                // Any failure while listing sensors is ignored and leaves sensors null, which counts
                // as no sensor found.
                sensors = SensorManager.GetSensorsByCategory(new Guid(sensor_CUSTOM_GUID));
            }
            catch
            {

            }

            if (sensors != null)
            {
                foreach (var item in sensors)
                {
                    try
                    {
                        ShowMessage("CategoryID:" + item.CategoryID + "  ,FriendlyName:" + item.FriendlyName + "  ,SensorDescription:" + item.SensorDescription + "  ,SensorID:"
                                                                + item.SensorID.ToString() + "  ,SensorManufacturer:" + item.SensorManufacturer + "  ,SensorSerialNumber:" + item.SensorSerialNumber
                                                                + "  ,TypeID:" + item.TypeID.ToString());

                        // A sensor matches when its friendly name is "physical accelerometer" in
                        // any case and the third-last character of its serial is '1'. For example,
                        // serial "AB1CD" has '1' at index 2 and matches. If several sensors match,
                        // the last one listed wins. A null name throws here and is caught for that
                        // item alone.
                        if (item.FriendlyName.ToLowerInvariant() == "physical accelerometer" &&
                            !string.IsNullOrEmpty(item.SensorSerialNumber) &&
                            item.SensorSerialNumber.Length >= 3 &&
                            item.SensorSerialNumber[item.SensorSerialNumber.Length - 3] == '1')
                        {
                            _sensor = item;
                        }

                    }
                    catch (Exception ex)
                    {
                        ShowMessage("Get sensor error:" + ex.Message);
                    }
                }
            }

            if (_sensor != null)
                ShowMessage("Get sensor !!!!");
            else
                ShowMessage("no sensor !!!!");
        }

        public static GSensorData GetData()
        {
            string x = null;
            string y = null;
            string z = null;
            GSensorData data = null;

            try
            {
                // A failed search leaves the cache null, so each later call searches again.
                if (_sensor == null)
                    GetSensor();

                if (_sensor != null)
                {
                    SensorDataReport report = _sensor.GetDataReport();

                    IDictionary<PropertyKey, object> dataFields = report.GetDataFields();

                    foreach (var entry in dataFields)
                    {
                        if (entry.Key.fmtid.ToString() == sensor_CUSTOM_GUID_DATA)
                        {
                            var key = entry.Key.fmtid.ToString() + ", " + entry.Key.pid.ToString();
                            ShowMessage("key:" + key + " value:" + entry.Value.ToString());

                            // Only fields in the data format GUID are read: property id 7 gives X,
                            // 8 gives Y and 9 gives Z. Any other id is ignored.
                            if (entry.Key.pid == 7)
                                x = entry.Value.ToString();
                            else if (entry.Key.pid == 8)
                                y = entry.Value.ToString();
                            else if (entry.Key.pid == 9)
                                z = entry.Value.ToString();
                        }
                    }




                    // All three axes must be present. A report with only some of them yields null
                    // rather than partial data.
                    if (!string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(y) && !string.IsNullOrEmpty(z))
                    {
                        double outX;
                        double outY = 0;
                        double outZ = 0;
                        // Both the conversion to text and TryParse use the current culture, so the
                        // values read back consistently. The && chain stops at the first value
                        // that fails, and data stays null.
                        bool bRet = double.TryParse(x, out outX);
                        bRet = bRet && double.TryParse(y, out outY);
                        bRet = bRet && double.TryParse(z, out outZ);
                        if (bRet)
                        {
                            data = new GSensorData(outX, outY, outZ);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the report is swallowed, and the null data is
                // returned.
                ShowMessage("GetDataReport get error:" + ex.Message);
            }
            return data;
        }

        /// <summary>
        /// Repeats the field scan from GetData but only logs the three values and builds no result.
        /// </summary>
        void GetXYZ(IDictionary<PropertyKey, object> dataFields)
        {
            string x = null;
            string y = null;
            string z = null;

            foreach (var entry in dataFields)
            {
                if (entry.Key.fmtid.ToString() == sensor_CUSTOM_GUID_DATA)
                {
                    var key = entry.Key.fmtid.ToString() + ", " + entry.Key.pid.ToString();
                    ShowMessage("key:" + key + " value:" + entry.Value.ToString());

                    if (entry.Key.pid == 7)
                        x = entry.Value.ToString();
                    else if (entry.Key.pid == 8)
                        y = entry.Value.ToString();
                    else if (entry.Key.pid == 9)
                        z = entry.Value.ToString();
                }
            }

            ShowMessage("x:" + x + " ,y:" + y + " ,z:" + z);
        }

        static void ShowMessage(string message)
        {
        }

        /// <summary>
        /// The next GetData call runs the sensor search again.
        /// </summary>
        public static void ResetSensor()
        {
            _sensor = null;
        }

    }

    /// <summary>
    /// Holds the three parsed axis values in public fields that can be changed.
    /// </summary>
    public class GSensorData
    {
        public Double X;
        public Double Y;
        public Double Z;

        public GSensorData(Double x, Double y, Double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

}
