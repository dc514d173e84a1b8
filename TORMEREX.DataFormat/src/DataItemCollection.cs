/*
 * Configuration collection of DataItemElement entries keyed by Name. The key decides how the
 * configuration system matches dataItem entries that share a name.
 */
using System.Configuration;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Handle colleciton of configuration elements.
    /// </summary>
    public class DataItemCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new DataItemElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((DataItemElement) element).Name;
        }
    }
}
