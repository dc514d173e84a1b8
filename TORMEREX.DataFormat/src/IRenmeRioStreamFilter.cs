using System.IO;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Defines a method to extract interesting data from a 2B stream
    /// (data items described as required by the Davis Vantage
    /// 2B format HexReport.) Expects a sample of data from the Davis Vantage
    /// Pro telemetry output.  The implemenation is required to work with a
    /// string that already has telemetry date/time values.
    /// Retains date/time and temp/barometic/humidity data and
    /// will replace any date/time values with new ones.
    /// </summary>
    public interface IRenmeRioStreamFilter
    {
        void StripMetaData(string sourcePath, string destinationPath, string header);
        void StripMetaData(Stream source, Stream destination, string header);

        void StripMetaData(Stream source, string destinationPath, string header);
      }
}
