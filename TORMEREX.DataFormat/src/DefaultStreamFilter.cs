using System;
using System.IO;
using System.Linq;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Responsible for extracting useful data from 2B station telemetry streams.
    /// </summary>
    public class DefaultStreamFilter : IRenmeRioStreamFilter
    {
        public DefaultStreamFilter(IRenmeRioParser parser, IRenmeRioDataFormat format)
        {
            Parser = parser;
            Format = format;
        }

        public IRenmeRioParser Parser { get; set; }

        public IRenmeRioDataFormat Format { get; set; }
        
        /// <summary>
        /// Strip all but date/time, outside temp, inside temp,
        /// barometer,  outside humidity data from source and
        /// save the file to destination.  Does nothing if there is no
        /// time/date values.  Uses the format parameter to parse
        /// data items in the source stream.  Also replaces
        /// a new date/time entry for each row in resulting
        /// file as well.
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="destinationPath"></param>
        /// <remark>Actual data format 2B is from the ISS
        /// and is described with section 6.4 of WeatherLink Computer
        /// Interface Ver 1.03.</remark>
        public void StripMetaData(string sourcePath, string destinationPath, string header)
        {
            var sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            try
            {
                StripMetaData(sourceStream, destinationPath, header);
            }
            finally
            {
                sourceStream.Close();
            }
        }
 
        /// <summary>
        /// Strip all but date/time, outside temp, inside temp,
        /// barometer,  outside humidity data from source and
        /// save the file to destination.  Does nothing if there is no
        /// time/date values.  Uses the format parameter to parse
        /// data items in the source stream.  Also replaces
        /// a new date/time entry for each row in resulting
        /// file as well.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destinationPath"></param>
        /// <remark>Actual data format 2B is from the ISS
        /// and is described with section 6.4 of WeatherLink Computer
        /// Interface Ver 1.03.</remark>
        public void StripMetaData(Stream source, string destinationPath, string header)
        {
            var destination = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
             
            try
            {
                StripMetaData(source, destination, header);
                destination.Flush();
                Parser.Reset();
             }
            finally
            {
                destination.Close();
            }
        }
 
        /// <summary>
        /// Strip all but date/time, outside temp, inside temp,
        /// barometer,  outside humidity data from source and
        /// save the file to destination.  Does nothing if there is no
        /// time/date values.  Uses the format parameter to parse
        /// data items in the source stream.  Also replaces
        /// a new date/time entry for each row in resulting
        /// file as well.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <remark>Actual data format 2B is from the ISS
        /// and is described with section 6.4 of WeatherLink Computer
        /// Interface Ver 1.03.</remark>
        public void StripMetaData(Stream source, Stream destination, string header)
        {
            Parser.ParseData(source, null);
            var writer = new StreamWriter(destination);

            if (!string.IsNullOrEmpty(header))
            {
                writer.WriteLine(header);
            }

            string list = Format.Items.Aggregate(string.Empty, (current, item) => (current.Length > 0 ? current + "," : current) +
                (item.Name == "Date/Time" ? "Date,Time" : item.Name));
                
            writer.WriteLine(list);

            for (int i = Parser.Data.Count - 1; i >= 0; i--)
            {
                var row = Parser.Data[i];
                var line = string.Empty;
                
                for (int j = 0; j < row.Row.ItemArray.Length; j++)
                {
                    if(Format.Items[j].Type == DataType.DateTime)
                    {
                        var d = (DateTime) row[j];
                        line += d.ToString(Format.DateFormat) + "," + d.ToString(Format.TimeFormat);
                     }
                    else
                    {
                        line += row[j];
                    }
                    
                    if (j < row.Row.ItemArray.Length - 1)
                    {
                        line += ",";
                    }
                }

                writer.WriteLine(line);
            }
            
            writer.Flush();
        }
    }
}
