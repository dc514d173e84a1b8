using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Stubs;
using TORMEREX.SerialInterface;
using Xunit;

namespace DataDisplay.Tests
{
    public class WeatherStationTests
    {
        /// <summary>
        /// Opens the device end, runs the station on a thread, and passes the program end's path to
        /// the read callback. Both ports are disposed when the callback returns.
        /// </summary>
        private static void WithStation(WeatherStationStandIn station, Action<string> read)
        {
            using (var pair = new PseudoTerminalPair())
            using (var port = new SerialPort(pair.DeviceEnd, 19200, Parity.None, 8, StopBits.One))
            {
                port.ReadTimeout = 200;
                port.Open();
                var serving = new Thread(() =>
                {
                    // Any exception from Serve, such as one raised when the port closes at the end
                    // of the using block, is swallowed, because it would otherwise end the test
                    // process.
                    try { station.Serve(port); }
                    catch (Exception) { }
                }) { IsBackground = true };
                serving.Start();
                read(pair.ProgramEnd);
            }
        }

        [Fact]
        public void ReadsTheStationsValues()
        {
            var station = new WeatherStationStandIn
            {
                Temperature = -3.5f, Humidity = 45, Barometer = 29.921f, WindSpeed = 7, WindDirection = 270, DailyRain = 0.25f
            };
            WithStation(station, portName =>
            {
                var sample = new WeatherStation().ReadSample(portName);

                // Exact float equality holds here only if the values survive the trip unchanged.
                Assert.Equal(-3.5f, sample.OutsideTemperature);
                Assert.Equal(45, sample.OutsideHumidity);
                Assert.Equal(29.921f, sample.Barometer);
                Assert.Equal(7, sample.AvgWindSpeed);
                Assert.Equal(270, sample.WindDirection);
                Assert.Equal(0.25f, sample.DailyRain);
            });
        }

        [Fact]
        public void FailsWithoutAnAnswerOrOnABadCrc()
        {
            using (var pair = new PseudoTerminalPair())
            {
                // Nothing has the device end open, so the read can only time out.
                Assert.Throws<TimeoutException>(() => new WeatherStation().ReadSample(pair.ProgramEnd));
            }

            WithStation(new WeatherStationStandIn { Humidity = 45, SpoilCrc = true }, portName =>
                Assert.Throws<InvalidDataException>(() => new WeatherStation().ReadSample(portName)));
        }
    }
}
