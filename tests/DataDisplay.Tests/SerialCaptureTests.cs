/*
 * Tests the device from DeviceConnector end to end over a pseudo-terminal pair. An instrument port
 * writes three CRLF-ended lines in fragments that each split a line. The test then checks four
 * things: DataReceived delivers only whole lines that rejoin to the exact text, the state moves
 * from waiting to receiving and back, commands reach the instrument, and the raw file keeps every
 * byte, including an unterminated tail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using TORMEREX.SerialInterface;
using Xunit;

namespace DataDisplay.Tests
{
    public class SerialCaptureTests
    {
        [Fact]
        public void CapturesWholeLinesAndSendsCommands()
        {
            using (var pair = new PseudoTerminalPair())
            using (var instrument = new SerialPort(pair.DeviceEnd, 2400))
            {
                var device = DeviceConnector.GetDevice();
                var received = new List<string>();
                var states = new List<ConnectionState>();
                // Both handlers lock their list so that the later reads taken under the same lock
                // see consistent contents.
                device.DataReceived += (s, e) => { lock (received) received.Add(e.Data); };
                // Records the device's state as it stands when the event is raised.
                device.ConnectionStateChanged += (s, e) => { lock (states) states.Add(device.ConnectionState); };
                var rawPath = Path.GetTempFileName();

                device.Connect(Devices.Weather, rawPath, pair.ProgramEnd);
                device.Start();
                // Connect and Start must have produced exactly these two changes, in this order,
                // before any data flows.
                Assert.Equal(new[] { ConnectionState.Connecting, ConnectionState.ConnectedWaiting }, states);
                instrument.Open();

                // The greeting line is 21 characters, and each reading line is 41 characters
                // including CRLF, for 103 in total.
                var sent = "Ozone monitor ready\r\n41.5,25.3,1012.5,1500,18/12/26,10:00:00\r\n" +
                           "43.0,25.4,1012.4,1510,18/12/26,10:00:10\r\n";
                // The cuts fall at 30, inside "41.5,25.3", and at 55, inside the time "10:00:00".
                // No fragment therefore ends on a line boundary, and the 300 ms pauses make them
                // arrive separately.
                foreach (var fragment in new[] { sent.Substring(0, 30), sent.Substring(30, 25), sent.Substring(55) })
                {
                    instrument.Write(fragment);
                    Thread.Sleep(300);
                }
                var deadline = DateTime.Now.AddSeconds(10);
                // Polls for up to 10 seconds, until the delivered pieces rejoin to the sent text
                // and the device is back to waiting.
                while ((string.Concat(received.ToArray()) != sent || device.ConnectionState != ConnectionState.ConnectedWaiting) &&
                       DateTime.Now < deadline)
                {
                    Thread.Sleep(50);
                }

                lock (received)
                {
                    Assert.Equal(sent, string.Concat(received));
                    // Every delivery ending in CRLF shows that partial fragments were buffered
                    // until their line completed.
                    Assert.All(received, data => Assert.EndsWith("\r\n", data));
                }
                Assert.Contains(ConnectionState.ConnectedReceiving, states);
                Assert.Equal(ConnectionState.ConnectedWaiting, device.ConnectionState);

                instrument.ReadTimeout = 5000;
                device.PortDataSend("L");
                Assert.Equal('L', (char) instrument.ReadChar());

                // Counts how often the device entered ConnectedReceiving, so that new activity can
                // be detected.
                Func<int> receives = () => { lock (states) return states.Count(s => s == ConnectionState.ConnectedReceiving); };
                var before = receives();
                // A fragment with no line end, used to check what Stop leaves in the raw file.
                instrument.Write("44.0,25.");
                deadline = DateTime.Now.AddSeconds(10);
                while ((receives() == before || device.ConnectionState != ConnectionState.ConnectedWaiting) && DateTime.Now < deadline)
                {
                    Thread.Sleep(50);
                }
                device.Stop();
                Assert.Equal(ConnectionState.Disconnected, device.ConnectionState);
                Assert.Throws<InvalidOperationException>(() => device.PortDataSend("L"));
                // The raw capture holds the unterminated tail as well, so it records bytes as they
                // arrive, not only whole lines.
                Assert.Equal(sent + "44.0,25.", File.ReadAllText(rawPath));
                File.Delete(rawPath);
            }
        }
    }
}
