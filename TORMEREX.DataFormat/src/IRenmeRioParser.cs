using System.Collections.Generic;
using System.Data;
using System.IO;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Defines methods to a parse 2B format stream to produce
    /// and allow examination of a DataTable,DataView.
    /// </summary>
    public interface IRenmeRioParser
    {
        DataView Data { get; }

        IRenmeRioDataFormat Format { get; }

        string CurrentDateTimeField { get; }

        Queue<DataRow> ParseData(Stream source, WeatherDataParms weatherDataParms);

        Queue<DataRow> ParseData(StreamReader sr, WeatherDataParms weatherDataParms);

        void LoadCSVData(StreamReader sr);

        /// <summary>
        /// Clears existing data.
        /// </summary>
        void Reset ();

        double GetMinValue(string field);

        double GetMaxValue(string field);

        DataTable GetMostRecentData(string sortField, int dataPoints);

        DataRow GetLastDataRow();
        bool HasColumn(string name);
    }
}
