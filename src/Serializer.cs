/*
 * Wraps XmlSerializer for one type parameter: the Deserialize overloads hide the base ones and
 * cast the result to that type, and Serialize(object) returns the XML as a string. The namespaces
 * field maps the empty prefix to the empty namespace, so the string form carries no xmlns:xsi or
 * xmlns:xsd declarations. The other Serialize overloads pass straight to the base class without
 * it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CYBEREL.Common.Lib.Helpers
{
    public class Serializer<type> : XmlSerializer
    {
        private XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();

        public Serializer() : base(typeof(type))
        {
            namespaces.Add("", "");
        }
        public Serializer(Type[] extraTypes) : base(typeof(type), extraTypes)
        {
            namespaces.Add("", "");
        }



        public void Serialize(object o, XmlSerializationWriter writer)
        {
            base.Serialize(o, writer);
        }


        public void Serialize(Stream stream, object o)
        {
            base.Serialize(stream, o);
        }

        public void Serialize(TextWriter textWriter, object o)
        {
            base.Serialize(textWriter, o);
        }

        public void Serialize(XmlWriter xmlWriter, object o)
        {
            base.Serialize(xmlWriter, o);
        }

        /// <summary>
        /// The writer is flushed before the stream is rewound, or buffered output would be missing
        /// from the result; the StreamReader skips any UTF-8 byte order mark at the start.
        /// </summary>
        public string Serialize(object o)
        {
            Stream s = new MemoryStream();             
            // Create an XmlTextWriter using a stream and the encoding
            XmlWriter w = new XmlTextWriter(s, Encoding.UTF8);             
            // Call Serialize, with whatever - object, Xml stream, namespace
            base.Serialize(w, o, namespaces);
            w.Flush();
            s.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(s, System.Text.Encoding.UTF8);
            string result = sr.ReadToEnd();
            w.Close();
            return result;
        }

        /// <summary>
        /// Each overload casts the base result to type; the base serializer was built for
        /// typeof(type), so the cast matches what it reads.
        /// </summary>
        public new type Deserialize(Stream stream)
        {
            return (type)base.Deserialize(stream);
        }
        public new type Deserialize(TextReader textReader)
        {
            return (type)base.Deserialize(textReader);
        }
        public new type Deserialize(XmlReader xmlReader)
        {
            return (type)base.Deserialize(xmlReader);
        }
        public new type Deserialize(XmlSerializationReader reader)
        {
            return (type)base.Deserialize(reader);
        }
        public new type Deserialize(XmlReader xmlReader, string encodingStyle)
        {
            return (type)base.Deserialize(xmlReader, encodingStyle);
        }
        public new type Deserialize(XmlReader xmlReader, XmlDeserializationEvents events)
        {
            return (type)base.Deserialize(xmlReader, events);
        }
        public new type Deserialize(XmlReader xmlReader, string encodingStyle, XmlDeserializationEvents events)
        {
            return (type)base.Deserialize(xmlReader, encodingStyle, events);
        }
    }
}
