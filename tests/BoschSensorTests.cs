using System;
using TransformService.MyClass;
using Xunit;

namespace Tests
{
    public class BoschSensorTests : TestFolder
    {
        [Fact]
        public void TakesOnlyTheBaseAccelerometerAndItsCustomAxisFields()
        {
            // Each decoy differs from the wanted sensor in just one of category, name or model.
            // Field 10 and the field 9 under the other category must be ignored.
            string other = Guid.NewGuid().ToString();
            Sensors.Write(this["sensors.xml"],
                Sensors.Sensor(Sensors.Category, "Physical Accelerometer", "BMA0100",
                    Sensors.Field(Sensors.CustomFields, 7, 1.5), Sensors.Field(Sensors.CustomFields, 8, 2.5),
                    Sensors.Field(Sensors.CustomFields, 9, 3.5), Sensors.Field(Sensors.CustomFields, 10, 99),
                    Sensors.Field(other, 9, 42)),
                Sensors.Sensor(Sensors.Category, "Physical Accelerometer", "BMA0200", Sensors.Field(Sensors.CustomFields, 9, 1)),
                Sensors.Sensor(Sensors.Category, "Display Accelerometer", "BMA0100", Sensors.Field(Sensors.CustomFields, 9, 2)),
                Sensors.Sensor(other, "Physical Accelerometer", "BMA0100", Sensors.Field(Sensors.CustomFields, 9, 3)));
            Environment.SetEnvironmentVariable("STUB_SENSOR_DATA", this["sensors.xml"]);
            // Reset only after the variable points at the new file, so GetData reads this file.
            BoschSensor.ResetSensor();

            GSensorData data = BoschSensor.GetData();

            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, new[] { data.X, data.Y, data.Z });
        }
    }
}
