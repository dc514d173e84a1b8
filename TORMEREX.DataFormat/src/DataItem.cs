/*
 * Declares the item types a data format may use, and DataItem, a name and type pair with private
 * setters. A DataItem round-trips through XML as two attributes and compares equal when both
 * fields match.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Defines the various data types expected from 2B packet.
    /// </summary>
    public enum DataType
    {
        Integer,
        Decimal,
        String,
        DateTime,
        /// <summary>
        /// The parser stores the local time at parse time for this type and reads no field from the
        /// line.
        /// </summary>
        InternalDateTime,
        InternalDateTimeReplace,
        /// <summary>
        /// The Optional types read no field in TryParse; their values come from WeatherDataParms,
        /// chosen by item name.
        /// </summary>
        OptionalInteger,
        OptionalDecimal,
        OptionalString,
        Graph,
        Scatter,
        HeatMap,
        Summary,
    }

    public class DataItem : IXmlSerializable, IEquatable<DataItem>
    {
        public DataItem()
        {
        }

        public DataItem(string name, DataType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public DataType Type { get; private set; }

        public XmlSchema GetSchema()
        {
            return null;
        }
  
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToAttribute("name");
            Name = reader.Value;
            reader.MoveToAttribute("type");
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name outside
            // DataType. WriteXml writes Type.ToString(), which reads back unchanged.
            Type = (DataType) Enum.Parse(typeof (DataType), reader.Value);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("type", Type.ToString());
        }

        public bool Equals(DataItem other)
        {
            if (other == null)
            {
                return false;
            }

            return other.Type == Type && other.Name == Name;
        }
    }
}
