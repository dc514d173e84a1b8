using System.Configuration;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Configuration element that defines name and data type for an item in 2B format string.
    /// </summary>
    public class DataItemElement : ConfigurationElement
    {
        [ConfigurationProperty("type", IsRequired = true)]
        public DataType Type
        {
            get { return (DataType) this["type"]; }
            set { this["type"] = value; }
        }

        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return this["name"].ToString(); }
            set { this["name"] = value; }
        }
    }
}
