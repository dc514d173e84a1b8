/*
 * Stand-in for the upload web service (SOAP 1.1 over HTTP), which can't be had here. It listens on
 * a loopback address, takes SaveOzoneDataPoint and SaveOzoneDataPoints in the message shapes that
 * the program's client sends, checks the model number (passcode) and serial number (schoolID)
 * against the registrations it was given, appends the points of a registered pair to its store
 * file, and answers with an OzoneWebServiceResponse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class UploadServiceStandIn
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = "DataDisplayApp.WebService";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _storePath;
        private readonly HashSet<string> _registrations;

        /// <param name="address">The service's address, such as http://127.0.0.1:8731/OzoneWebService.asmx.</param>
        /// <param name="storePath">The file that the saved points are appended to.</param>
        /// <param name="registrations">Registered pairs, each MODEL:SERIAL.</param>
        public UploadServiceStandIn(string address, string storePath, IEnumerable<string> registrations)
        {
            var uri = new Uri(address);
            _listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
            _storePath = storePath;
            _registrations = new HashSet<string>(registrations);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("upload stand-in: {0}", ex.Message);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XDocument request;
            using (var reader = new StreamReader(context.Request.InputStream))
            {
                request = XDocument.Load(reader);
            }

            var call = request.Root.Element(Soap + "Body").Elements().First();
            var operation = call.Name.LocalName;
            IList<XElement> points;
            if (operation == "SaveOzoneDataPoints")
            {
                points = call.Element(Service + "dataList").Elements().ToList();
            }
            else if (operation == "SaveOzoneDataPoint")
            {
                points = new List<XElement> { call };
            }
            else
            {
                throw new InvalidOperationException("unknown operation " + operation);
            }

            var schoolID = (string) call.Element(Service + "schoolID");
            var passcode = (string) call.Element(Service + "passcode");
            bool isInError;
            string message;
            if (!_registrations.Contains(passcode + ":" + schoolID))
            {
                isInError = true;
                message = string.Format("No registration for model {0}, serial {1}.", passcode, schoolID);
            }
            else
            {
                var lines = points.Select(p => string.Join(",", schoolID,
                    Value(p, "DateTimeRecorded", "datetimeRecorded"), Value(p, "Ozone", "ozone"),
                    Value(p, "Temperature", "temperature"), Value(p, "Pressure", "pressure"),
                    Value(p, "FlowRate", "flowRate")));
                File.AppendAllLines(_storePath, lines);
                isInError = false;
                message = string.Format("{0} points saved.", points.Count);
            }
            Console.WriteLine("{0}: {1}", operation, message);

            var response = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body",
                    new XElement(Service + operation + "Response", new XAttribute("xmlns", Service.NamespaceName),
                        new XElement(Service + operation + "Result",
                            new XElement(Service + "IsInError", isInError ? "true" : "false"),
                            new XElement(Service + "Response", message))))));
            var body = Encoding.UTF8.GetBytes(response.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Value(XElement point, string name, string singleName)
        {
            return (string) (point.Element(Service + name) ?? point.Element(Service + singleName));
        }
    }
}
