/*
 * Holds the ordered list of data items that defines one data format, plus fixed date and time
 * patterns. It serializes that list as a dataItems element of DataItem children. The list is
 * created lazily, so Items never returns null, even after being set to null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORMEREX.DataFormat
{
    [Serializable]
    public class RenmeRioDataFormat : IRenmeRioDataFormat
    {
        private List<DataItem> _dataItems;

        /// <summary>
        /// Appends without checking for duplicate names; DataFormatFactory and ReadXml both add
        /// items through this method.
        /// </summary>
        protected internal void AddDataItem(DataItem item)
        {
            EnsureDataItems();
            _dataItems.Add(item);
        }

        private void EnsureDataItems()
        {
            if (_dataItems == null)
            {
                _dataItems = new List<DataItem>();
            }
        }

        public int DataItemCount
        {
            get
            {
                return Items.Count;
            }
        }

        public void Clear()
        {
            EnsureDataItems();
            _dataItems.Clear();
        }

        public List<DataItem> Items
        {
            get
            {
                EnsureDataItems();
                return _dataItems;
            }
            set
            {
                _dataItems = value;
            }
        }

        public string DateFormat
        {
            get
            {
                return "dd/MM/yy";
            }
        }

        public string TimeFormat
        {
            get
            {
                return "HH:mm:ss";
            }
        }

        public string DateTimeFormat
        {
            get
            {
                // Must equal DateFormat, a space and TimeFormat. TryParse and ParseCSVRow join a
                // date field and a time field with a space and parse the result with this pattern.
                return "dd/MM/yy HH:mm:ss";
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var serializer = new XmlSerializer(typeof(DataItem));

            // Steps onto the content before reading the dataItems start tag. Items read here are
            // appended to any items already in the list rather than replacing them.
            reader.Read();
            reader.ReadStartElement("dataItems");
            
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                var item = serializer.Deserialize(reader) as DataItem;
                if (item != null)
                {
                    AddDataItem(item);
                }

                reader.Read();
            }
            
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var serializer = new XmlSerializer(typeof(DataItem));

            writer.WriteStartElement("dataItems");

            foreach (var item in Items)
            {
                serializer.Serialize(writer, item);
            }

            writer.WriteEndElement();
        }
    }
}
