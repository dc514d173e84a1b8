namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Encapsulates DataFormat object construction.
    /// </summary>
    public interface IDataFormatFactory
    {
         IRenmeRioDataFormat LoadDataFormat(DataFormatConfigurationElement dataFormatConfigurationElement);
   }
}
