/*
 * Parses comma-separated telemetry lines into a DataTable whose columns follow the items of an
 * IRenmeRioDataFormat, and answers queries over that table. ParseData and LoadCSVData read lines
 * one at a time, fill a row with TryParse or ParseCSVRow, and append only rows that parse fully.
 * The table is built once from the format on first access and is shared by every method under
 * _tableLock. Data returns a sorted copy of the table, while GetLastDataRow returns a row of the
 * live table. Reset clears the rows but keeps the columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Provides methods to examine and access 2B .dat file contents as
    /// DataTable/DataView.  Thread safe.
    /// </summary>
    public class RenmeRioParser : IRenmeRioParser
    {
        /// <summary>
        /// Methods that touch _table take this lock. C# locks are re-entrant, so code already
        /// holding it can still call InternalData, which takes it again.
        /// </summary>
        private readonly object _tableLock = new object();
        /// <summary>
        /// Created on first use by InternalData; its column i always matches Format.Items[i].
        /// </summary>
        private DataTable _table;

        public RenmeRioParser(IRenmeRioDataFormat format)
        {
            Format = format;
        }

        public string CurrentDateTimeField
        {
            get
            {
                // Picks the last date-time item in format order; for example, A (DateTime)
                // followed by B (InternalDateTime) gives B. If the format has no such item, Last
                // throws InvalidOperationException.
                return Format.Items.Last(field =>
                    field.Type == DataType.DateTime || field.Type == DataType.InternalDateTime || field.Type == DataType.InternalDateTimeReplace).Name;
            }
        }

        private DataView ParserDataView
        {
            get
            {
                if(InternalData == null)
                {
                    return null;
                }

                lock (_tableLock)
                {
                    // The copy is made under the lock, so later ParseData or Reset calls do not
                    // change what the caller sees. The view sorts the newest date-time first.
                    var newTable = InternalData.Copy();
                    return new DataView(newTable, string.Empty, CurrentDateTimeField + " Desc", DataViewRowState.CurrentRows);
                    
                }
            }
        }

        private DataTable InternalData
        {
            get
            {
                // Creating the table inside the lock means two threads arriving together still
                // build only one table.
                lock (_tableLock)
                {
                    if (_table == null)
                    {
                        _table = CreateTable();
                    }
                }

                return _table;
            }
        }

        public double GetMinValue(string field)
        {
            double result;
            lock (_tableLock)
            {
                result = Convert.ToDouble(InternalData.AsEnumerable().Min(x => x[field]));
            }

            return result;
        }

        public double GetMaxValue(string field)
        {
            double result;
            lock (_tableLock)
            {
                // Same as GetMinValue, but takes the maximum.
                result = Convert.ToDouble(InternalData.AsEnumerable().Max(x => x[field]));
            }

            return result;
        }

        public DataTable GetMostRecentData(string sortField , int dataPoints)
        {
            DataTable table;
            lock (_tableLock)
            {
                // CopyToDataTable throws on an empty sequence, so an empty table returns Clone,
                // which has the columns but no rows. Otherwise rows are sorted by sortField
                // descending and the first dataPoints are copied; for example, 10 rows with
                // dataPoints 3 give the three largest values in a new table.
                table = InternalData.Rows.Count == 0 ? InternalData.Clone() : InternalData.
                    AsEnumerable().OrderByDescending(x => x[sortField]).
                    Take(dataPoints).CopyToDataTable();
            }

            return table;
        }

        public DataRow GetLastDataRow()
        {
            DataRow result;
            lock (_tableLock)
            {
                // Returns the last row in insertion order, not by date, and it is the live row.
                // With no rows, index -1 throws IndexOutOfRangeException.
                result = InternalData.Rows[InternalData.Rows.Count - 1];
            }

            return result;
        }

        public DataView Data
        {
            get { return ParserDataView; }
        }

        public void Reset()
        {
            lock (_tableLock)
            {

                InternalData.Clear();
            }
        }

        public IRenmeRioDataFormat Format { get; private set; }
        public bool HasColumn(string name)
        {
            // Checks format item names, which are also the column names; the comparison is ordinal
            // and case-sensitive.
            foreach (DataItem item in Format.Items)
            {
                if (item.Name == name)
                    return true;
            }
            return false;
        }


        public Queue<DataRow> ParseData(Stream source, WeatherDataParms weatherDataParms)
        {
            // The reader is not disposed here, so closing the source stays with the caller.
            var sr = new StreamReader(source);
            return ParseData(sr, weatherDataParms);
        }

        public Queue<DataRow> ParseData(StreamReader sr, WeatherDataParms weatherDataParms)
        {
            var result = new Queue<DataRow>();
            // parse the stream.

            while (!sr.EndOfStream)
            {
                string data = sr.ReadLine();
                DataRow row;
                lock (_tableLock)
                {
                    // NewRow only builds a detached row with the table's schema. The row is filled
                    // outside the lock and added under it only when TryParse succeeds, so a
                    // rejected line leaves nothing in the table.
                    row = InternalData.NewRow();
                }
                
                if (TryParse(data, row, weatherDataParms))
                {
                    lock (_tableLock)
                    {
                        InternalData.Rows.Add(row);
                        
                        // assume that the oldest sample comes first.
                        // Maintain this order whenever we add to list.
                        
                        result.Enqueue(row);
                    }
                }
            }

            // The queue holds only the rows this call added, in file order. The table still keeps
            // rows from earlier calls until Reset.
            return result;
        }

        // CSV parser

        public void LoadCSVData(StreamReader sr)
        {
            // Same loop as ParseData, but rows go through ParseCSVRow, nothing is returned, and
            // rejected lines are skipped without notice.
            while (!sr.EndOfStream)
            {
                string data = sr.ReadLine();
                DataRow row;
                lock (_tableLock)
                {
                    row = InternalData.NewRow();
                }

                if (ParseCSVRow(data, row))
                {
                    lock (_tableLock)
                    {
                        InternalData.Rows.Add(row);
                    }
                }
            }
        }

        protected bool TryParse(string data , DataRow row, WeatherDataParms weatherDataParms)
        {
            if (row == null) { throw new ArgumentNullException("row"); }
            
            if(string.IsNullOrEmpty(data))
            {
               return false;
            }

            // The split has no quoting, so a field that contains a comma shifts every later field
            // and usually fails the count check.
            var components = data.Split(',');
            int count = components.Length;
            
            int fieldCount = 0;
            
            // Counts the expected text fields: one each for Integer, Decimal and String, and two
            // (date then time) for DateTime and InternalDateTimeReplace. InternalDateTime and the
            // Optional types take no field.
            for (var i = 0; i < Format.DataItemCount; i++)
            {
                DataType itemType = Format.Items[i].Type;
                switch (itemType)
                {
                    case DataType.Integer:
                        fieldCount++;
                        break;
                    case DataType.Decimal:
                        fieldCount++;
                        break;
                    case DataType.String:
                        fieldCount++;
                        break;
                    case DataType.DateTime:
                        fieldCount += 2;
                        break;
                    case DataType.InternalDateTimeReplace:
                        fieldCount += 2;
                        break;
                }
            }
            // Take a format of Log Number (Integer), Date/Time (DateTime) and Temp (Decimal):
            // fieldCount is 4. A four-field line has its log number parsed. A three-field line is
            // taken to have no log number, and that cell becomes -1. Any other field count rejects
            // the line.
            bool isStartLogSampleOne = false;
            // data starts with log entry number
            if (Format.Items[0].Name == "Log Number")
            {
                if (fieldCount == count) // case where first log sample is 0 (1 based index)
                    isStartLogSampleOne = true;
                else if (fieldCount - 1 == count)  // case where first log sample is 1 based index 
                    isStartLogSampleOne = false;
                else return false; // generic fail
            }
            else if (fieldCount != count)
            {
                    return false;
            }

            try
            {
                int componentIndex = 0;
                
                for (int i = 0; i < Format.DataItemCount; i++)
                {
                    // Only the first item can be the log number. When the line has none,
                    // componentIndex stays 0, so the next item reads the first field.
                    if(i==0 && Format.Items[i].Name == "Log Number")
                    {
                        if (isStartLogSampleOne)
                        {
                            row[i] = Convert.ChangeType(components[componentIndex], row.Table.Columns[i].DataType);
                            componentIndex++;
                        }
                        else
                        {
                            row[i] = -1;//ignore log sample value
                        }
                        continue;
                    }
                    switch (Format.Items[i].Type)
                    {
                        case DataType.Integer:
                        case DataType.Decimal:
                        case DataType.String:
                            if(components[componentIndex] == null)
                            {
                                row[i] = 0;
                            }
                            else
                            {
                                row[i] = Convert.ChangeType(components[componentIndex], row.Table.Columns[i].DataType);
                            }
                            
                            componentIndex++;
                            break;
                        case DataType.DateTime:
                            // Joins the date field and the time field with a space and parses them
                            // with Format.DateTimeFormat. A null provider means the current
                            // culture applies.
                            row[i] = DateTime.ParseExact(components[componentIndex] + " " + components[componentIndex + 1], Format.DateTimeFormat , null);
                            componentIndex += 2;
                            break;
                        case DataType.InternalDateTime:
                            row[i] = DateTime.Now;
                            break;
                        case DataType.InternalDateTimeReplace:
                            // Skips the two date and time fields in the line and stores the local
                            // time instead.
                            row[i] = DateTime.Now;
                            componentIndex += 2;
                            break;
                        case DataType.OptionalInteger:
                        case DataType.OptionalDecimal:
                        case DataType.OptionalString:
                            // Fills a value from weatherDataParms by item name. A name outside
                            // these six leaves the cell unset, and a null weatherDataParms stores
                            // 0.
                            if (weatherDataParms != null)
                            {
                                if (Format.Items[i].Name == "Temperature")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.OutsideTemperature, row.Table.Columns[i].DataType);
                                }
                                else if (Format.Items[i].Name == "Humidity")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.OutsideHumidity, row.Table.Columns[i].DataType);
                                }
                                else if (Format.Items[i].Name == "Pressure")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.Barometer, row.Table.Columns[i].DataType);
                                }
                                else if (Format.Items[i].Name == "Wind Direction")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.WindDirection, row.Table.Columns[i].DataType);
                                }
                                else if (Format.Items[i].Name == "Wind Speed")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.AvgWindSpeed, row.Table.Columns[i].DataType);
                                }
                                else if (Format.Items[i].Name == "Rainfall")
                                {
                                    row[i] = Convert.ChangeType(weatherDataParms.DailyRain, row.Table.Columns[i].DataType);
                                }
                            }
                            else
                            {
                                row[i] = 0;
                            }
                                
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return true;
            }
            catch(FormatException )
            {
                // A bad number, a date that does not match DateTimeFormat, or a value too large
                // for its column rejects the line. The partly filled row is never added.
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        public static Type GetDataItemType(DataItem item)
        {
            // The Optional types map to the same CLR types as their plain forms. Graph, Scatter,
            // HeatMap and Summary have no mapping and throw.
            switch (item.Type)
            {
                case DataType.Integer:
                    return typeof (int);
                case DataType.Decimal:
                    return typeof (decimal);
                case DataType.String:
                    return typeof (string);
                case DataType.DateTime:
                    return typeof (DateTime);
                case DataType.InternalDateTime:
                    return typeof(DateTime);
                case DataType.InternalDateTimeReplace:
                return typeof (DateTime);
                case DataType.OptionalInteger:
                    return typeof(int);
                case DataType.OptionalDecimal:
                    return typeof(decimal);
                case DataType.OptionalString:
                    return typeof(string);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private DataTable CreateTable()
        {
            // Adds one column per item in format order, named after the item. A duplicate name
            // makes Columns.Add throw DuplicateNameException.
            var table = new DataTable();
            foreach (DataItem item in Format.Items)
            {
                table.Columns.Add(item.Name, GetDataItemType(item));
            }

            return table;
        }

        /// <summary>
        /// CSV support method, seperate from 2B format.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected bool ParseCSVRow(string data, DataRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            if (string.IsNullOrEmpty(data))
            {
                return false;
            }

            var components = data.Split(',');
            int count = components.Length;

            int fieldCount = 0;

            // Unlike TryParse, here the Optional types take one field each and are parsed from the
            // text. InternalDateTime and InternalDateTimeReplace take no field.
            for (var i = 0; i < Format.DataItemCount; i++)
            {
                DataType itemType = Format.Items[i].Type;
                switch (itemType)
                {
                    case DataType.Integer:
                        fieldCount++;
                        break;
                    case DataType.Decimal:
                        fieldCount++;
                        break;
                    case DataType.String:
                    case DataType.OptionalInteger:
                    case DataType.OptionalDecimal:
                    case DataType.OptionalString:
                        fieldCount++;
                        break;
                    case DataType.DateTime:
                        fieldCount += 2;
                        break;
                }
            }

            if (fieldCount != count)
            {
                return false;
            }

            try
            {
                int componentIndex = 0;

                for (int i = 0; i < Format.DataItemCount; i++)
                {
                    switch (Format.Items[i].Type)
                    {
                        case DataType.Integer:
                        case DataType.Decimal:
                        case DataType.String:
                        case DataType.OptionalInteger:
                        case DataType.OptionalDecimal:
                        case DataType.OptionalString:
                            if (components[componentIndex] == null)
                            {
                                row[i] = 0;
                            }
                            else
                            {
                                row[i] = Convert.ChangeType(components[componentIndex], row.Table.Columns[i].DataType);
                            }

                            componentIndex++;
                            break;
                        case DataType.DateTime:
                            row[i] =
                                DateTime.ParseExact(components[componentIndex] + " " + components[componentIndex + 1], Format.DateTimeFormat,
                                                    null);
                            componentIndex += 2;
                            break;
                        default:
                            // Only Integer, Decimal, String, the three Optional types and DateTime
                            // are accepted. Any other item type throws
                            // ArgumentOutOfRangeException, which the catches below do not handle.
                            throw new ArgumentOutOfRangeException();
                    }
                }

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}
