namespace DataDisplayApp.ViewModels {
    using System.IO.Ports;
    /// <summary>
    /// The serial port settings that the ConnectionSettings dialog edits.
    /// </summary>
    public class ConnectionSettingsModel {
        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public Parity Parity { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }
    }
}
