/*
 * Serializes as a list of ObjectFilter entries under an ObjectsFilter root element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelsaRen.Decrypt.Helpers
{
    [XmlRoot("ObjectsFilter")]
    public class ObjectsFilter : List<ObjectFilter>
    {
    }
}
