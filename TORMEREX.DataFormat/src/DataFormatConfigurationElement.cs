/*
 * Configuration element whose required dataItems child holds an ordered DataItemCollection of
 * dataItem entries. DataFormatFactory reads this collection to build a data format.
 */
using System.Configuration;

namespace TORMEREX.DataFormat
{
    /// <summary>
    ///  Responsible for managing configuration element.
    /// </summary>
    public class DataFormatConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("dataItems", IsRequired = true, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof (DataItemCollection), AddItemName = "dataItem")]
        public DataItemCollection DataItems
        {
            get { return (DataItemCollection) this["dataItems"]; }
        }
    }
}
