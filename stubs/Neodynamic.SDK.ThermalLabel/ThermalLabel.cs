// Stand-in for Neodynamic's ThermalLabel SDK: the label, its XML template and the licence fields.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Neodynamic.SDK.Printing
{
    public class ThermalLabel
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ThermalLabel));

        public ThermalLabel()
        {
        }

        public ThermalLabel(UnitType unitType, double width, double height)
        {
            UnitType = unitType;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The stand-in cannot check a Neodynamic key: whatever is set here, every key counts as not valid.
        /// </summary>
        public static string LicenseOwner { get; set; }
        public static string LicenseKey { get; set; }

        public UnitType UnitType { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double GapLength { get; set; }
        public double MarkLength { get; set; }
        public bool IsContinuous { get; set; }
        public bool PrintMirror { get; set; }
        public string PrintSpeed { get; set; }
        public bool CutAfterPrinting { get; set; }
        public List<Item> Items { get; set; } = new List<Item>();

        /// <summary>
        /// A DataTable gives one label for each row; it is not part of the template.
        /// </summary>
        [XmlIgnore]
        public object DataSource { get; set; }

        public string GetXmlTemplate()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static ThermalLabel CreateFromXmlTemplate(string xmlTemplate)
        {
            return (ThermalLabel)Serializer.Deserialize(new StringReader(xmlTemplate));
        }
    }
}
