// Stand-in of the partner's two SOAP services (stubs/NorverexServices): the rpc/encoded wire format.
// A call's body is read into Nodes (one per complex value, href/id references resolved, arrays as
// NodeLists) and an answer is written back the way the generated proxies read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace NorverexServices
{
    /// <summary>A complex SOAP value: its type name and its fields (string, Node or NodeList).</summary>
    public class Node : Dictionary<string, object>
    {
        public string Type;

        public Node(string type) { Type = type; }

        public string S(string k) { object v; return TryGetValue(k, out v) ? v as string : null; }
        public int I(string k) { int i; return int.TryParse(S(k), out i) ? i : 0; }
        public bool B(string k) { return S(k) == "true" || S(k) == "1"; }
        public Node N(string k) { object v; return TryGetValue(k, out v) ? v as Node : null; }
        public List<Node> Nodes(string k) { object v; return TryGetValue(k, out v) && v is NodeList ? ((NodeList)v).OfType<Node>().ToList() : new List<Node>(); }
        public List<string> Strings(string k) { object v; return TryGetValue(k, out v) && v is NodeList ? ((NodeList)v).OfType<string>().ToList() : new List<string>(); }

        /// <summary>Sets a field (ints and bools written as SOAP text); null removes it.</summary>
        public Node Set(string k, object v)
        {
            if (v == null) Remove(k);
            else if (v is bool) this[k] = (bool)v ? "true" : "false";
            else if (v is int) this[k] = ((int)v).ToString(CultureInfo.InvariantCulture);
            else this[k] = v;
            return this;
        }

        public Node Copy()
        {
            Node c = new Node(Type);
            foreach (KeyValuePair<string, object> kv in this) c[kv.Key] = Clone(kv.Value);
            return c;
        }

        internal static object Clone(object v)
        {
            if (v is Node) return ((Node)v).Copy();
            if (v is NodeList) { NodeList l = new NodeList(((NodeList)v).ItemType); foreach (object o in (NodeList)v) l.Add(Clone(o)); return l; }
            return v;
        }
    }

    /// <summary>A SOAP array; ItemType is its qualified item type, e.g. "tns:SOAPDESeat" or "xsd:int".</summary>
    public class NodeList : List<object>
    {
        public string ItemType;
        public NodeList(string itemType) { ItemType = itemType; }
        public NodeList(string itemType, IEnumerable<object> items) : base(items) { ItemType = itemType; }
    }

    /// <summary>A call refused: answered as a SOAP fault.</summary>
    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message) { }
    }

    public static class Soap
    {
        public const string Ns = "https://ssl.norverex.com/wssoap/";
        const string Env = "http://schemas.xmlsoap.org/soap/envelope/";
        const string Enc = "http://schemas.xmlsoap.org/soap/encoding/";
        const string Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        const string Xsd = "http://www.w3.org/2001/XMLSchema";

        /// <summary>Reads the call in a request body: its method name and its arguments by name.</summary>
        public static Node ReadCall(string xml, out string method)
        {
            XElement body = XDocument.Parse(xml).Root.Element(XName.Get("Body", Env));
            Dictionary<string, XElement> ids = new Dictionary<string, XElement>();
            foreach (XElement e in body.Descendants())
                if (e.Attribute("id") != null) ids[e.Attribute("id").Value] = e;
            XElement call = body.Elements().First();
            method = call.Name.LocalName;
            Node args = new Node(method);
            foreach (XElement a in call.Elements()) args[a.Name.LocalName] = Read(a, ids);
            return args;
        }

        static object Read(XElement e, Dictionary<string, XElement> ids)
        {
            XAttribute href = e.Attribute("href");
            if (href != null) e = ids[href.Value.TrimStart('#')];
            if ((string)e.Attribute(XName.Get("nil", Xsi)) == "true") return null;
            XAttribute arrayType = e.Attribute(XName.Get("arrayType", Enc));
            if (arrayType != null)
            {
                string t = arrayType.Value.Substring(0, arrayType.Value.IndexOf('['));
                return new NodeList(QName(e, t), e.Elements().Select(i => Read(i, ids)));
            }
            string type = (string)e.Attribute(XName.Get("type", Xsi));
            if (!e.HasElements && (type == null || QName(e, type).StartsWith("xsd:"))) return e.Value;
            Node n = new Node(type == null ? e.Name.LocalName : QName(e, type).Substring(4));
            foreach (XElement f in e.Elements()) n[f.Name.LocalName] = Read(f, ids);
            return n;
        }

        static string QName(XElement e, string prefixed)
        {
            int c = prefixed.IndexOf(':');
            string ns = c < 0 ? Ns : e.GetNamespaceOfPrefix(prefixed.Substring(0, c)).NamespaceName;
            return (ns == Xsd ? "xsd:" : "tns:") + prefixed.Substring(c + 1);
        }

        /// <summary>The answer to a method: its result as the element "return" (none when null).</summary>
        public static string Response(string method, object result)
        {
            return Envelope(w =>
            {
                w.WriteStartElement("tns", method + "Response", Ns);
                Write(w, "return", result);
                w.WriteEndElement();
            });
        }

        public static string Fault(string message)
        {
            return Envelope(w =>
            {
                w.WriteStartElement("soap", "Fault", Env);
                w.WriteElementString("faultcode", "soap:Server");
                w.WriteElementString("faultstring", message);
                w.WriteElementString("detail", string.Empty);
                w.WriteEndElement();
            });
        }

        static string Envelope(Action<XmlWriter> body)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("soap", "Envelope", Env);
                w.WriteAttributeString("xmlns", "soapenc", null, Enc);
                w.WriteAttributeString("xmlns", "tns", null, Ns);
                w.WriteAttributeString("xmlns", "xsd", null, Xsd);
                w.WriteStartElement("soap", "Body", Env);
                w.WriteAttributeString("soap", "encodingStyle", Env, Enc);
                body(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
        }

        static void Write(XmlWriter w, string name, object v)
        {
            if (v == null) return;
            w.WriteStartElement(name);
            if (v is Node)
                foreach (KeyValuePair<string, object> f in (Node)v) Write(w, f.Key, f.Value);
            else if (v is NodeList)
            {
                NodeList l = (NodeList)v;
                w.WriteAttributeString("arrayType", Enc, l.ItemType + "[" + l.Count + "]");
                foreach (object i in l) Write(w, "item", i);
            }
            else if (v is bool) w.WriteString((bool)v ? "true" : "false");
            else w.WriteString(Convert.ToString(v, CultureInfo.InvariantCulture));
            w.WriteEndElement();
        }
    }
}
