/*
 * Talks to a serial device and turns its character stream into complete lines. DeviceConnector
 * hands out a DefaultDeviceInterface. Its caller must call Connect, which opens the raw log and
 * builds the SerialPort, before Start, which opens the port, and then Stop or Dispose to close
 * everything. Incoming text goes unframed into the raw log; it is also cut at the last CRLF and
 * raised through DataReceived, with the remainder kept for the next read. Every ConnectionState
 * assignment raises ConnectionStateChanged, and a lost device starts a blocking reconnect loop
 * that gives up after 30 seconds with ConnectionTimedOut. DeviceDefinition and the configuration
 * classes carry the serial settings from XML or app configuration.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Xml.Serialization;
using TORMEREX.DataFormat;

namespace TORMEREX.SerialInterface
{
    public static class DeviceConnector
    {
        /// <summary>
        /// Each call returns a new, unconnected instance; nothing is cached or shared between
        /// callers.
        /// </summary>
        public static IDeviceInterface GetDevice()
        {
            return new DefaultDeviceInterface();
        }

    }

    public class DeviceDataEventArgs: EventArgs
    {
        /// <summary>
        /// Holds one or more complete lines, ending in CRLF, as cut by PortDataReceived.
        /// </summary>
        public string Data { get; private set; }

        public DeviceDataEventArgs(string data)
        {
            Data = data;
        }

    }

    public class DefaultDeviceInterface : IDeviceInterface, IDisposable
    {
        public event EventHandler<DeviceDataEventArgs> DataReceived;
        public event EventHandler ConnectionStateChanged;
        public event EventHandler ConnectionTimedOut;

        private ConnectionState _connectionState;
        private IDeviceDefinition _currentDeviceDefinition;
        /// <summary>
        /// Start time of the current reconnect attempt; it is set just before ReconnectToPort runs
        /// and compared there against the 30-second limit.
        /// </summary>
        private DateTime _firstReconnectAttempt;
        private StreamWriter _logWriter;
        private string _path;
        private SerialPort _port;
        private StreamWriter _realTimeWriter;
        private MemoryStream _realTimeStream;

        /// <summary>
        /// Text after the last CRLF seen so far, which is prepended to the next read; it stays null
        /// until the first read without a line end.
        /// </summary>
        private string DataFragment { get; set; }
        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
            // Assigning the same state again still raises the event, so listeners see repeats as
            // well as transitions.
            private set
            {
                _connectionState = value; InvokeConnectionStateChanged(EventArgs.Empty);
            }
        }

        public string LogFilePath
        {
            get { return _path; }
        }

        public void Connect(IDeviceDefinition deviceDefinition, string rawFilePath, string portName)
        {
            _currentDeviceDefinition = deviceDefinition;
            _path = rawFilePath;

            // File.Create overwrites any existing file; WriteThrough with AutoFlush pushes each
            // received chunk to disk as soon as it is written.
            _logWriter = new StreamWriter(File.Create(_path, 256, FileOptions.WriteThrough));
            _logWriter.AutoFlush = true;

            _realTimeStream = new MemoryStream();
            // The writer and memory stream live until Stop, which closes the writer first and then
            // the stream.
            _realTimeWriter = new StreamWriter(RealTimeStream);
            _realTimeWriter.AutoFlush = true;

            // The port is only constructed here and stays closed until Start, so Start needs
            // Connect to have run first.
            ConnectToPort(portName);
        }

        public void Start()
        {
            ConnectionState = ConnectionState.Connecting;

            try
            {
                _port.Open();
            }
            finally
            {
                // This runs even when Open throws, so a failed open leaves the state Disconnected
                // while the exception still reaches the caller.
                ConnectionState = _port.IsOpen ? ConnectionState.ConnectedWaiting : ConnectionState.Disconnected;
            }
        }

        public void Stop()
        {
            // Set first so that a data event arriving during shutdown returns at its early-exit
            // check.
            ConnectionState = ConnectionState.Disconnected;

            if (_port != null && _port.IsOpen)
            {
                try
                {
                    _port.Close();
                }
                catch (IOException ex)
                {
                    // An IOException with this message is ignored so that the log writers below
                    // are still closed.
                    if (!ex.Message.Contains("The device does not recognize the command"))
                    {
                        throw;
                    }
                }
            }
            // Each close is guarded by a null check, so Stop, and with it Dispose, can run before
            // Connect or more than once.
            if (_logWriter != null) _logWriter.Close();
            if (_realTimeWriter != null) _realTimeWriter.Close();
            if (RealTimeStream != null) RealTimeStream.Close();
        }

        public MemoryStream RealTimeStream
        {
            get { return _realTimeStream; }
        }

        public void Dispose()
        {
            Stop();
        }

        public void PortDataSend(string sendChar)
        {
            // Both assignments raise ConnectionStateChanged, so each send reports two state
            // changes around the write.
            ConnectionState = ConnectionState.ConnectedSending;

            try
            {
                _port.Write(sendChar);
            }
            catch (IOException ex)
            {
                // The failure is logged and ConnectedWaiting restored before the exception is
                // rethrown to the caller.
                Logger.Log(ex);
                ConnectionState = ConnectionState.ConnectedWaiting;
                throw;
            }

            ConnectionState = ConnectionState.ConnectedWaiting;
        }

        private void ConnectToPort(string portName)
        {
            // The port name comes from the argument, not from the definition's PortName; the other
            // four settings come from the definition.
            _port = new SerialPort(portName, _currentDeviceDefinition.BaudRate, _currentDeviceDefinition.Parity,
                                   _currentDeviceDefinition.DataBits, _currentDeviceDefinition.StopBits);
            // The handler stays attached to this port object for its whole life, including
            // reopenings in ReconnectToPort.
            _port.DataReceived += PortDataReceived;
        }

        /// <summary>
        /// Blocks the calling thread, which is the serial event thread when the call comes from
        /// PortDataReceived, until the port reopens or 30 seconds pass since
        /// _firstReconnectAttempt. IOExceptions whose message names a missing or unresponsive
        /// device are retried every 100 ms; any other IOException propagates.
        /// </summary>
        private void ReconnectToPort()
        {
            var connected = false;
            while (!connected)
            {
                try
                {
                    // On timeout the loop exits without reopening; the caller then derives the
                    // state from IsOpen.
                    if (DateTime.Now.Subtract(_firstReconnectAttempt).TotalSeconds > 30)
                    {
                        InvokeConnectionTimedOut(EventArgs.Empty);

                        break;
                    }
                    // Closing first avoids calling Open on a port that is already open, which
                    // SerialPort rejects.
                    if (_port.IsOpen)
                    {
                        _port.Close();
                    }
                    _port.Open();
                    if (_port.IsOpen)
                    {
                        connected = true;
                    }
                }
                catch (IOException ex)
                {
                    if (!ex.Message.Contains("The device does not recognize the command") && !ex.Message.Contains("does not exist"))
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Runs on the thread SerialPort uses for its events. Every read goes to the raw log in
        /// full, while DataReceived only gets text up to and including the last CRLF, with the rest
        /// carried in DataFragment.
        /// </summary>
        private void PortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Catch early exit condition
            if (ConnectionState == ConnectionState.Disconnected) return;

            ConnectionState = ConnectionState.ConnectedReceiving;

            // Receive only character type data
            if (e.EventType == SerialData.Chars)
            {
                try
                {
                    // The port may have been closed before this event was handled
                    if (!_port.IsOpen)
                    {
                        return;
                    }

                    // ReadExisting returns whatever is buffered: a partial line, several lines, or
                    // a line ending split between two reads.
                    var portData = _port.ReadExisting();
                    _logWriter.Write(portData);
                    // Example: DataFragment "12,3" and a read of "4\r\n56" join to "12,34\r\n56";
                    // the last CRLF is at index 5, so "56" becomes the fragment and "12,34\r\n" is
                    // raised. The second test covers a CRLF split across reads: "ab\r" then "\ncd"
                    // both take the else branch, and the next read is raised once the fragment
                    // holds the joined CRLF.
                    if (portData.Contains("\r\n") || (DataFragment != null && DataFragment.Contains("\r\n")))
                    {
                        portData = DataFragment + portData;
                        DataFragment = portData.Substring(portData.LastIndexOf("\r\n") + 2);
                        portData = portData.Substring(0, portData.LastIndexOf("\r\n") + 2);
                        InvokeDataReceived(new DeviceDataEventArgs(portData));
                    }
                    else
                    {
                        // No line end yet, so the whole read is kept; a null fragment concatenates
                        // as empty text.
                        DataFragment += portData;
                    }
                }
                catch (IOException ex)
                {
                    Logger.Log(ex);
                    // Only this message counts as a lost device; other IOExceptions are logged,
                    // and reading resumes on the next event.
                    if (ex.Message.Contains("The device does not recognize the command"))
                    {
                        // Set before reconnecting so that events raised while the port reopens
                        // return at the early-exit check.
                        ConnectionState = ConnectionState.Disconnected;
                        _firstReconnectAttempt = DateTime.Now;
                        ReconnectToPort();
                    }
                }
                catch (InvalidOperationException)
                {
                    // Stop closed the port or the raw log while this event was handled
                    return;
                }
            }

            // Recomputed from the port, so a successful reconnect ends in ConnectedWaiting, and a
            // port left closed ends in Disconnected.
            ConnectionState = _port.IsOpen ? ConnectionState.ConnectedWaiting : ConnectionState.Disconnected;
        }

        /// <summary>
        /// Each Invoke helper copies the event delegate before the null check, so a handler removed
        /// on another thread in between cannot cause a null call; handlers run synchronously on the
        /// raising thread.
        /// </summary>
        private void InvokeConnectionStateChanged(EventArgs e)
        {
            var handler = ConnectionStateChanged;
            if (handler != null) handler(this, e);
        }

        private void InvokeDataReceived(DeviceDataEventArgs e)
        {
            var handler = DataReceived;
            if (handler != null) handler(this, e);
        }

        private void InvokeConnectionTimedOut(EventArgs e)
        {
            var handler = ConnectionTimedOut;
            if (handler != null) handler(this, e);
        }
    }

    /// <summary>
    /// Read-only view of one device's serial settings and data format; DeviceDefinition implements
    /// it for the factory and for XML reading.
    /// </summary>
    public interface IDeviceDefinition
    {
        string DeviceName { get; }
        string PortName { get; }
        int BaudRate { get;  }
        Parity Parity { get; }
        int DataBits { get; }
        StopBits StopBits { get; }
        bool EnableUpload { get;  }
        bool EnableWeather { get;  }
        IRenmeRioDataFormat Format { get; }
    }

    /// <summary>
    /// Connecting is set only inside Start; ConnectedReceiving and ConnectedSending are set around
    /// a read or a write.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        ConnectedWaiting,
        ConnectedReceiving,
        ConnectedSending
    }
    public interface IDeviceInterface
    {
        string LogFilePath { get; }
        MemoryStream RealTimeStream { get; }
        ConnectionState ConnectionState { get; }
        void Connect(IDeviceDefinition deviceDefinition, string rawFilePath, string portName);
        void Start();
        void Stop();
        void PortDataSend(string sendChar);
        event EventHandler<DeviceDataEventArgs> DataReceived;
        event EventHandler ConnectionStateChanged;
        event EventHandler ConnectionTimedOut;
    }

    public class DeviceDefinition : IDeviceDefinition, IXmlSerializable
    {
        #region IDeviceDefinition Members

        /// <summary>
        /// The protected internal setters mean code outside this assembly can only read these
        /// values unless it derives from the class.
        /// </summary>
        public string DeviceName { get; protected internal set; }
        public string PortName { get; protected internal set; }
        public int BaudRate { get; protected internal set; }
        public Parity Parity { get; protected internal set; }
        public int DataBits { get; protected internal set; }
        public StopBits StopBits { get; protected internal set; }
        public bool EnableUpload { get; protected internal set; }
        public bool EnableWeather { get; protected internal set; }
        public IRenmeRioDataFormat Format { get; protected internal set; }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads by name the attributes that WriteXml writes, then deserializes the nested format
        /// element. Enum.Parse is case-sensitive here and matches the ToString names that WriteXml
        /// emits, and Convert.ToBoolean accepts the "True" and "False" that bool.ToString writes.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToAttribute("deviceName");
            DeviceName = reader.Value;

            reader.MoveToAttribute("portName");
            PortName = reader.Value;

            reader.MoveToAttribute("baudRate");
            BaudRate = Convert.ToInt32(reader.Value);

            reader.MoveToAttribute("parity");
            Parity = (Parity) Enum.Parse(typeof (Parity), reader.Value);

            reader.MoveToAttribute("dataBits");
            DataBits = Convert.ToInt32(reader.Value);

            reader.MoveToAttribute("stopBits");
            StopBits = (StopBits) Enum.Parse(typeof (StopBits), reader.Value);

            reader.MoveToAttribute("enableUpload");
            EnableUpload = Convert.ToBoolean(reader.Value);

            reader.MoveToAttribute("enableWeather");
            EnableWeather = Convert.ToBoolean(reader.Value);

            reader.MoveToAttribute("dataFormatType");
            // The name is assembly-qualified, so Type.GetType can resolve format types defined
            // outside this assembly.
            var configType = reader.Value;
            // Moves from the attributes to the content after the start tag, where the serialized
            // format is expected.
            reader.Read();

            var type = Type.GetType(configType);
            var serializer = new XmlSerializer(type);
            Format = (IRenmeRioDataFormat) serializer.Deserialize(reader);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // All attributes are written before the nested format element, and ReadXml looks them
            // up by these same names.
            writer.WriteAttributeString("deviceName", DeviceName);
            writer.WriteAttributeString("portName", PortName);
            writer.WriteAttributeString("baudRate", BaudRate.ToString());
            writer.WriteAttributeString("parity", Parity.ToString());
            writer.WriteAttributeString("dataBits", DataBits.ToString());
            writer.WriteAttributeString("stopBits", StopBits.ToString());
            writer.WriteAttributeString("enableUpload", EnableUpload.ToString());
            writer.WriteAttributeString("enableWeather", EnableWeather.ToString());
            writer.WriteAttributeString("dataFormatType", Format.GetType().AssemblyQualifiedName);
            var serializer = new XmlSerializer(Format.GetType());
            serializer.Serialize(writer, Format);
        }

        #endregion
    }

    /// <summary>
    /// Maps a configuration section whose required devices child lists device entries, each of
    /// which becomes a DeviceElement.
    /// </summary>
    public class DeviceConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("devices", IsRequired = true, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof (DeviceCollection), AddItemName = "device")]
        public DeviceCollection Devices
        {
            get { return (DeviceCollection) this["devices"]; }
        }
    }

    public class DeviceCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DeviceElement();
        }

        /// <summary>
        /// Entries in the collection are keyed by their name attribute.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((DeviceElement) element).Name;
        }
    }

    public class DeviceElement : ConfigurationElement
    {
        /// <summary>
        /// Every attribute is required, and the configuration system converts its text to the
        /// property's declared type before the casts in these getters run.
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return this["name"].ToString(); }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("portName", IsRequired = true)]
        public string PortName
        {
            get { return this["portName"].ToString(); }
            set { this["portName"] = value; }
        }

        [ConfigurationProperty("baudRate", IsRequired = true)]
        public int BaudRate
        {
            get { return (int) this["baudRate"]; }
            set { this["baudRate"] = value; }
        }

        [ConfigurationProperty("parity", IsRequired = true)]
        public Parity Parity
        {
            get { return (Parity) this["parity"]; }
            set { this["parity"] = value; }
        }

        [ConfigurationProperty("dataBits", IsRequired = true)]
        public int DataBits
        {
            get { return (int) this["dataBits"]; }
            set { this["dataBits"] = value; }
        }

        [ConfigurationProperty("stopBits", IsRequired = true)]
        public StopBits StopBits
        {
            get { return (StopBits) this["stopBits"]; }
            set { this["stopBits"] = value; }
        }

        [ConfigurationProperty("enableUpload", IsRequired = true)]
        public bool EnableUpload
        {
            get { return (bool) this["enableUpload"]; }
            set { this["enableUpload"] = value; }
        }

        [ConfigurationProperty("enableWeather", IsRequired = true)]
        public bool EnableWeather
        {
            get { return (bool) this["enableWeather"]; }
            set { this["enableWeather"] = value; }
        }

        /// <summary>
        /// The as cast yields null when the stored value is not a DataFormatConfigurationElement.
        /// </summary>
        [ConfigurationProperty("dataFormat", IsRequired = true)]
        public DataFormatConfigurationElement DataFormat
        {
            get { return this["dataFormat"] as DataFormatConfigurationElement; }
        }
    }
}
