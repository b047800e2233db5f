/*
 * One filter entry, stored as XML attributes: a Type name and its Checked value.
 */
using System.Xml.Serialization;

namespace SelsaRen.Decrypt.Helpers
{
    public class ObjectFilter
    {
        [XmlAttribute]
        public int Checked { get; set; }
        [XmlAttribute]
        public string Type { get; set; }
    }
}
