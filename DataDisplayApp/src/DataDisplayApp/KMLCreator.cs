/*
 * Builds a KML map document in memory and writes it to disk. GenerateKml must run first on the
 * fresh XmlDocument: it adds the XML declaration, the kml root with its namespace attribute, and
 * the Document element that every later call appends to. AddStyle, the AddPoint overloads and
 * AddLineString then each add one Style or Placemark under Document, in call order, and SaveKml
 * writes the result. Coordinates are written longitude first, then latitude, as KML expects.
 */
using System;
using System.Linq;
using System.Xml;
using System.Globalization;

namespace DataDisplayApp
{
    class KMLCreator
    {
        /// <summary>
        /// Calling this a second time on the same doc throws, because an XmlDocument allows only
        /// one root element.
        /// </summary>
        public void GenerateKml()
        {
            // * Declare XML node
            XmlNode node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // * Apply to file
            doc.AppendChild(node);

            // * Create Root Node (Based on the application settings)
            kmlNode = doc.CreateElement("kml");
            // * Add the namespace
            XmlAttribute attrNamespace = doc.CreateAttribute("xmlns");
            attrNamespace.Value = "http://earth.google.com/kml/2.1";
            kmlNode.Attributes.Append(attrNamespace);
            // * Apply root node
            doc.AppendChild(kmlNode);

            //* Create Document node
            DocumentNode = doc.CreateElement("Document");

            //* Append  Document nodes to kml
            kmlNode.AppendChild(DocumentNode);            
        }
        //* Generate KML file        
        public XmlDocument doc = new XmlDocument();
        /// <summary>
        /// Null until GenerateKml runs, so every Add method throws a NullReferenceException if
        /// called before it.
        /// </summary>
        private XmlNode DocumentNode;
        private XmlNode kmlNode;

        public void SaveKml()
        {
            // Writes to a fixed file name in the application's base folder, replacing any earlier
            // file of that name.
            doc.Save(AppDomain.CurrentDomain.BaseDirectory + "name.kml");
        }

        /// <summary>
        /// Adds a named polygon style. A Placemark refers to it as "#" plus the name, as
        /// AddLineString does with its fixed style id.
        /// </summary>
        public void AddStyle(string name, string color)
        {
            //* Create style element
            XmlNode StyleNode = doc.CreateElement("Style");
            XmlAttribute attrStyleId = doc.CreateAttribute("id");
            attrStyleId.Value = name;
            StyleNode.Attributes.Append(attrStyleId);
            //* Append style to Document
            DocumentNode.AppendChild(StyleNode);

            //* Create Polystyle
            XmlNode PolystyleNode = doc.CreateElement("PolyStyle");
            //* Append Polystyle
            StyleNode.AppendChild(PolystyleNode);

            //* Create Color Element Node 
            XmlNode ColorNode = doc.CreateElement("color");
            //* Add Color value to color element
            ColorNode.AppendChild(doc.CreateTextNode(color));

            //* Create Outline Element Node 
            XmlNode OutlineNode = doc.CreateElement("outline");
            // An outline value of 0 draws the polygons without an outline. The color text above is
            // inserted exactly as given.
            OutlineNode.AppendChild(doc.CreateTextNode("0"));
            //* Append colorelement to Polystyle
            PolystyleNode.AppendChild(ColorNode);
            //* Append Outline to Polystyle
            PolystyleNode.AppendChild(OutlineNode);
        }


       //* Add Placemark
        public void AddPoint(float lat, float lon, string name)
        {
            // Appends a Placemark that has only a name and a point, with no style.
            XmlNode PlacemarkNode = doc.CreateElement("Placemark");
            DocumentNode.AppendChild(PlacemarkNode);

            XmlNode nameNode = doc.CreateElement("name");
            nameNode.AppendChild(doc.CreateTextNode(name));
            PlacemarkNode.AppendChild(nameNode);

            XmlNode PointNode = doc.CreateElement("Point");
            PlacemarkNode.AppendChild(PointNode);
            XmlNode CoordNode = doc.CreateElement("coordinates");
            PointNode.AppendChild(CoordNode);
            // The en-US culture forces a "." decimal separator whatever the machine's locale, and
            // the comma separates the two values: lat 40.5 and lon -105.25 give "-105.25,40.5".
            CoordNode.AppendChild(doc.CreateTextNode(lon.ToString(new CultureInfo("en-US")) + ","  + lat.ToString(new CultureInfo("en-US"))));
        }

        public void AddPoint(float lat, float lon, string name, float ozone, DateTime dt)
        {
            // Builds a point like the overload above, but with an inline icon style and a text
            // description of the reading.
            XmlNode PlacemarkNode = doc.CreateElement("Placemark");
            DocumentNode.AppendChild(PlacemarkNode);


            XmlNode StyleNode = doc.CreateElement("Style");
            PlacemarkNode.AppendChild(StyleNode);
            XmlNode IconStyleNode = doc.CreateElement("IconStyle");
            StyleNode.AppendChild(IconStyleNode);
            XmlNode IconNode = doc.CreateElement("Icon");
            IconStyleNode.AppendChild(IconNode);
            XmlNode hrefNode = doc.CreateElement("href");
            IconNode.AppendChild(hrefNode);
            hrefNode.AppendChild(doc.CreateTextNode("http://maps.google.com/mapfiles/kml/pal3/icon61.png"));

            XmlNode descriptionNode = doc.CreateElement("description");
            // Unlike the coordinates, the ozone value and time here are formatted with the current
            // culture.
            descriptionNode.AppendChild(doc.CreateTextNode("Ozone = " + ozone.ToString() + " ppb measured at " + dt.ToString()));
            PlacemarkNode.AppendChild(descriptionNode);


            XmlNode PointNode = doc.CreateElement("Point");
            PlacemarkNode.AppendChild(PointNode);
            XmlNode CoordNode = doc.CreateElement("coordinates");
            PointNode.AppendChild(CoordNode);
            CoordNode.AppendChild(doc.CreateTextNode(lon.ToString(new CultureInfo("en-US")) + "," + lat.ToString(new CultureInfo("en-US"))));
        }

        public void AddLineString(string coordinates)
        {
            // The coordinate string is inserted as given, so the caller must already have
            // formatted it as KML coordinate tuples. The line takes its look from a Style with the
            // referenced id, which AddStyle can add.
            XmlNode PlacemarkNode = doc.CreateElement("Placemark");
            DocumentNode.AppendChild(PlacemarkNode);

            XmlNode styleNode = doc.CreateElement("styleUrl");
            PlacemarkNode.AppendChild(styleNode);
            styleNode.AppendChild(doc.CreateTextNode("#yellowLineGreenPoly"));

            XmlNode LineNode = doc.CreateElement("LineString");
            PlacemarkNode.AppendChild(LineNode);
            XmlNode CoordNode = doc.CreateElement("coordinates");
            LineNode.AppendChild(CoordNode);
            CoordNode.AppendChild(doc.CreateTextNode(coordinates));
        }

    }



}
