/*
 * Turns a DataFormatConfigurationElement into a RenmeRioDataFormat by adding one DataItem per
 * configured dataItem in configuration order. That order later fixes the column order of the
 * parser's table.
 */
using System;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Reponsible for generating a IRenmeRioDataFormat.
    /// </summary>
    public class DataFormatFactory : IDataFormatFactory
    {
        public IRenmeRioDataFormat LoadDataFormat(DataFormatConfigurationElement dataFormatConfigurationElement)
        {
            var result = new RenmeRioDataFormat();

            foreach (DataItemElement element in dataFormatConfigurationElement.DataItems)
            {
                result.AddDataItem(new DataItem(element.Name, element.Type));
            }

            return result;
        } 
    }
}
