using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using DataDisplayApp.OzoneWebService;
using Stubs;
using Xunit;

namespace DataDisplay.Tests
{
    public class UploadTests
    {
        [Fact]
        public void UploadsPointsForARegisteredPairAndRefusesAnUnknownOne()
        {
            // Port 0 makes the OS choose a free port; the listener is stopped so the service can
            // bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint) probe.LocalEndpoint).Port + "/OzoneWebService.asmx";
            probe.Stop();
            var store = Path.GetTempFileName();
            // "GO3:1234" registers the same pair that the first call passes as 1234 and "GO3".
            var service = new UploadServiceStandIn(address, store, new[] { "GO3:1234" });
            service.Start();
            var client = new OzoneWebServiceSoapClient(new BasicHttpBinding(), new EndpointAddress(address));
            try
            {
                var points = new[]
                {
                    new OzoneDataPoint { DateTimeRecorded = "2026-12-18T10:00:00", Ozone = 41.5m, Temperature = 25.3m, Pressure = 1012.5m, FlowRate = 1500 },
                    new OzoneDataPoint { DateTimeRecorded = "2026-12-18T10:00:10", Ozone = 43.0m, Temperature = 25.4m, Pressure = 1012.4m, FlowRate = 1510 }
                };

                var saved = client.SaveOzoneDataPoints(points, 1234, "GO3");

                Assert.False(saved.IsInError);
                Assert.Contains("2", saved.Response);
                // Each line is the id followed by the point's fields; 43.0 keeps the decimal's
                // scale.
                Assert.Equal(new[] { "1234,2026-12-18T10:00:00,41.5,25.3,1012.5,1500",
                                     "1234,2026-12-18T10:00:10,43.0,25.4,1012.4,1510" }, File.ReadAllLines(store));

                var refused = client.SaveOzoneDataPoints(points, 9999, "GO3");
                Assert.True(refused.IsInError);
                // The store still has two lines, so the refused call wrote nothing.
                Assert.Equal(2, File.ReadAllLines(store).Length);
            }
            finally
            {
                // Abort drops the channel immediately, without a graceful close.
                client.Abort();
                service.Stop();
                File.Delete(store);
            }
        }
    }
}
