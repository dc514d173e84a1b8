/*
 * The stand-ins for the outside things the program talks to, one per file:
 *   weather PORT TEMPERATURE HUMIDITY BAROMETER WINDSPEED WINDDIRECTION DAILYRAIN
 *   instrument PORT
 *   upload ADDRESS STOREFILE MODEL:SERIAL...
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;

namespace Stubs
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var usage = "usage: Stubs weather PORT TEMPERATURE HUMIDITY BAROMETER WINDSPEED WINDDIRECTION DAILYRAIN\n" +
                        "       Stubs instrument PORT\n" +
                        "       Stubs upload ADDRESS STOREFILE MODEL:SERIAL...";
            if (args.Length < 2)
            {
                Console.Error.WriteLine(usage);
                return 2;
            }

            var culture = CultureInfo.InvariantCulture;
            switch (args[0])
            {
                case "weather":
                    if (args.Length < 8)
                    {
                        break;
                    }
                    var station = new WeatherStationStandIn
                    {
                        Temperature = float.Parse(args[2], culture),
                        Humidity = int.Parse(args[3], culture),
                        Barometer = float.Parse(args[4], culture),
                        WindSpeed = int.Parse(args[5], culture),
                        WindDirection = int.Parse(args[6], culture),
                        DailyRain = float.Parse(args[7], culture)
                    };
                    using (var port = new SerialPort(args[1], 19200, Parity.None, 8, StopBits.One))
                    {
                        port.ReadTimeout = 500;
                        port.Open();
                        Console.WriteLine("weather station on {0}", args[1]);
                        station.Serve(port);
                    }
                    return 0;
                case "instrument":
                    using (var port = new SerialPort(args[1], 2400, Parity.None, 8, StopBits.One))
                    {
                        port.Open();
                        Console.WriteLine("instrument on {0}", args[1]);
                        new InstrumentStandIn().Run(port, TimeSpan.FromSeconds(3));
                    }
                    return 0;
                case "upload":
                    if (args.Length < 4)
                    {
                        break;
                    }
                    var service = new UploadServiceStandIn(args[1], args[2], args.Skip(3));
                    service.Start();
                    Console.WriteLine("upload service on {0}, storing to {1}; Ctrl+C stops it", args[1], args[2]);
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                    return 0;
            }

            Console.Error.WriteLine(usage);
            return 2;
        }
    }
}
