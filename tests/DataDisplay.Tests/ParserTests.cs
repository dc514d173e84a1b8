using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using TORMEREX.DataFormat;
using Xunit;

namespace DataDisplay.Tests
{
    public class ParserTests
    {
        private static Stream Lines(params string[] lines)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\r\n", lines) + "\r\n"));
        }

        [Fact]
        public void ParsesLiveAndLoggedLinesAndSkipsBadOnes()
        {
            var parser = new RenmeRioParser(Devices.Weather.Format);
            var weather = new WeatherDataParms
            {
                OutsideTemperature = 71.5f, OutsideHumidity = 45, Barometer = 29.921f,
                WindDirection = 270, AvgWindSpeed = 7, DailyRain = 0.25f
            };

            var rows = parser.ParseData(Lines("41.5,25.3,1012.5,1500,18/12/26,10:00:00",
                                              "7,43.0,25.4,1012.4,1510,18/12/26,10:00:10",
                                              "44.0,25.4,1012.4,18/12/26,10:00:20",
                                              "4x.0,25.4,1012.4,1510,18/12/26,10:00:30",
                                              "Ozone monitor ready"), weather);

            Assert.Equal(2, rows.Count);
            var live = rows.Dequeue();
            Assert.Equal(-1, live["Log Number"]);
            Assert.Equal(41.5m, live["Ozone"]);
            Assert.Equal(1500, live["Flow Rate"]);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 0, 0), live["Date/Time"]);
            Assert.Equal(71.5m, live["Temperature"]);
            Assert.Equal(45, live["Humidity"]);
            Assert.Equal(29.921m, live["Pressure"]);
            Assert.Equal(270, live["Wind Direction"]);
            Assert.Equal(7, live["Wind Speed"]);
            Assert.Equal(0.25m, live["Rainfall"]);
            var logged = rows.Dequeue();
            Assert.Equal(7, logged["Log Number"]);
            Assert.Equal(43.0m, logged["Ozone"]);

            parser.ParseData(Lines("40.0,25.0,1012.0,1490,18/12/26,09:59:50"), null);
            Assert.Equal(0m, parser.GetLastDataRow()["Temperature"]);
            Assert.Equal(0, parser.GetLastDataRow()["Humidity"]);
        }

        [Fact]
        public void QueriesTheParsedData()
        {
            var parser = new RenmeRioParser(Devices.Weather.Format);
            parser.ParseData(Lines("41.5,25.3,1012.5,1500,18/12/26,10:00:00",
                                   "43.0,25.4,1012.4,1510,18/12/26,10:00:20",
                                   "39.0,25.4,1012.4,1510,18/12/26,10:00:10"), null);

            Assert.Equal(new object[] { 43.0m, 39.0m, 41.5m }, parser.Data.Cast<DataRowView>().Select(r => r["Ozone"]));
            var recent = parser.GetMostRecentData("Date/Time", 2);
            Assert.Equal(new object[] { 43.0m, 39.0m }, recent.Rows.Cast<DataRow>().Select(r => r["Ozone"]));
            Assert.Equal(39.0, parser.GetMinValue("Ozone"));
            Assert.Equal(43.0, parser.GetMaxValue("Ozone"));
            Assert.Equal(39.0m, parser.GetLastDataRow()["Ozone"]);
            Assert.False(parser.HasColumn("Latitude"));
            Assert.True(new RenmeRioParser(Devices.Gps.Format).HasColumn("Latitude"));

            parser.Reset();
            Assert.Empty(parser.Data);
        }

        [Fact]
        public void RawCaptureBecomesCsvThatLoadsBack()
        {
            var format = Devices.Weather.Format;
            var raw = Path.GetTempFileName();
            var csv = Path.GetTempFileName();
            File.WriteAllText(raw, "Ozone monitor ready\r\n41.5,25.3,1012.5,1500,18/12/26,10:00:00\r\n" +
                                   "3,43.0,25.4,1012.4,1510,18/12/26,10:00:10\r\n");
            try
            {
                new DefaultStreamFilter(new RenmeRioParser(format), format).StripMetaData(raw, csv, "Saved capture");

                var lines = File.ReadAllLines(csv);
                Assert.Equal("Saved capture", lines[0]);
                Assert.Equal("Log Number,Ozone,Cell Temp,Cell Pressure,Flow Rate,Date,Time,Temperature,Humidity," +
                             "Pressure,Wind Direction,Wind Speed,Rainfall", lines[1]);
                Assert.Equal(4, lines.Length);

                var loaded = new RenmeRioParser(format);
                using (var reader = new StreamReader(csv))
                {
                    loaded.LoadCSVData(reader);
                }
                var rows = loaded.Data.Cast<DataRowView>().Reverse().ToList();
                Assert.Equal(2, rows.Count);
                Assert.Equal(-1, rows[0]["Log Number"]);
                Assert.Equal(41.5m, rows[0]["Ozone"]);
                Assert.Equal(3, rows[1]["Log Number"]);
                Assert.Equal(1012.4m, rows[1]["Cell Pressure"]);
                Assert.Equal(new DateTime(2026, 12, 18, 10, 0, 10), rows[1]["Date/Time"]);
                Assert.Equal(0m, rows[1]["Rainfall"]);
            }
            finally
            {
                File.Delete(raw);
                File.Delete(csv);
            }
        }
    }
}
