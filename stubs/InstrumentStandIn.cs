/*
 * Stand-in for the ozone monitor (the instrument), which these machines don't have. On a serial
 * port it writes one line every few seconds as the instrument sends it live, without a log number
 * (ozone,cell temp,cell pressure,flow rate,dd/MM/yy,HH:mm:ss), and prints each command character
 * that it receives.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace Stubs
{
    public class InstrumentStandIn
    {
        public void Run(SerialPort port, TimeSpan interval)
        {
            port.DataReceived += (sender, e) =>
            {
                foreach (var c in port.ReadExisting())
                {
                    Console.WriteLine("command received: {0}", c);
                }
            };

            var random = new Random();
            var ozone = 40.0;
            while (port.IsOpen)
            {
                ozone = Math.Max(0, ozone + random.NextDouble() * 4 - 2);
                var line = string.Format(CultureInfo.InvariantCulture, "{0:0.0},{1:0.0},{2:0.0},{3},{4}\r\n",
                                         ozone, 25 + random.NextDouble(), 1010 + random.NextDouble() * 5,
                                         1450 + random.Next(100),
                                         DateTime.Now.ToString("dd'/'MM'/'yy,HH:mm:ss", CultureInfo.InvariantCulture));
                port.Write(line);
                Console.Write(line);
                Thread.Sleep(interval);
            }
        }
    }
}
