using System.Collections.Generic;
using System.Xml.Serialization;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Defines the Data format for a 2B telemetry
    /// devices.  Expected 2B format is that of the Davis Vantage
    /// Weather Station (6.4.3. 18 Bytes).
    /// </summary>
    public interface IRenmeRioDataFormat : IXmlSerializable
    {
        int DataItemCount { get; }

        List<DataItem> Items { get; set; }

        string DateFormat { get; }

        string TimeFormat { get; }

        string DateTimeFormat { get; }

        void Clear();
    }
}
