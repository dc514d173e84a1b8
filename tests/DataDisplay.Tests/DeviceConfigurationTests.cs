using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using TORMEREX.DataFormat;
using TORMEREX.SerialInterface;
using Xunit;

namespace DataDisplay.Tests
{
    public class DeviceConfigurationTests
    {
        [Fact]
        public void LoadsTheProgramsDevicesWithTheirFormats()
        {
            var devices = Devices.Load();

            Assert.Equal(2, devices.Count);
            var monitor = devices[0];
            Assert.Equal("COM1", monitor.PortName);
            Assert.Equal(2400, monitor.BaudRate);
            Assert.Equal(Parity.None, monitor.Parity);
            Assert.Equal(8, monitor.DataBits);
            Assert.Equal(StopBits.One, monitor.StopBits);
            Assert.True(monitor.EnableUpload);
            Assert.True(monitor.EnableWeather);
            Assert.Equal(new[] { "Log Number", "Ozone", "Cell Temp", "Cell Pressure", "Flow Rate", "Date/Time",
                                 "Temperature", "Humidity", "Pressure", "Wind Direction", "Wind Speed", "Rainfall" },
                         monitor.Format.Items.Select(i => i.Name));
            Assert.Equal(DataType.DateTime, monitor.Format.Items[5].Type);
            Assert.Equal(DataType.OptionalInteger, monitor.Format.Items[7].Type);

            var gps = devices[1];
            Assert.False(gps.EnableUpload);
            Assert.False(gps.EnableWeather);
            Assert.Equal(new[] { "Latitude", "Longitude", "Date/Time" }, gps.Format.Items.Skip(5).Select(i => i.Name));
        }

        [Fact]
        public void DeviceDefinitionSurvivesTheUserSettingsAndConnectionUpdates()
        {
            var weather = Devices.Weather;
            var factory = new DeviceDefinitionFactory();
            var updated = factory.UpdateConnectionSettings(weather, "/dev/ttyS4", 9600, Parity.Even, 7,
                                                           StopBits.Two, false, true);

            var serializer = new XmlSerializer(typeof (DeviceDefinition));
            var text = new StringWriter();
            serializer.Serialize(text, updated);
            var back = (DeviceDefinition) serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(weather.DeviceName, back.DeviceName);
            Assert.Equal("/dev/ttyS4", back.PortName);
            Assert.Equal(9600, back.BaudRate);
            Assert.Equal(Parity.Even, back.Parity);
            Assert.Equal(7, back.DataBits);
            Assert.Equal(StopBits.Two, back.StopBits);
            Assert.False(back.EnableUpload);
            Assert.True(back.EnableWeather);
            Assert.Equal(weather.Format.Items, back.Format.Items);
        }
    }
}
