// Replacement of the maker's service contract (not obtainable): the wire format of the packets, shared by the
// HTTP callers and the ERP stand-in (stubs/ErpServer).
//   <RequestPacket Action="…" Version="3" ShardId="1"><Pager PageIndex="1" PageSize="20"/>
//     <Parameter Name="rentid" Type="Int32">5022</Parameter>…</RequestPacket>
//   <ResponsePacket State="1" Message="…"><Item Name="dt" Type="DataTable">…</Item>…</ResponsePacket>
// Type is Null, String, Bytes (base64), DateTime (round-trip), DataTable / DataSet (their WriteXml with schema,
// as text) or the TypeCode name of a primitive (Int32, Int64, Boolean, Decimal, Double …); anything else travels
// as String.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;

namespace Zenberex.BelreMex.Contract.Data
{
    internal static class PacketXml
    {
        public static byte[] Write(RequestPacket packet)
        {
            return Write(w =>
            {
                w.WriteStartElement("RequestPacket");
                w.WriteAttributeString("Action", packet.Action ?? "");
                w.WriteAttributeString("Version", packet.Version.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("ShardId", packet.ShardId.ToString(CultureInfo.InvariantCulture));
                if (packet.Pager != null)
                {
                    w.WriteStartElement("Pager");
                    w.WriteAttributeString("PageIndex", packet.Pager.PageIndex.ToString(CultureInfo.InvariantCulture));
                    w.WriteAttributeString("PageSize", packet.Pager.PageSize.ToString(CultureInfo.InvariantCulture));
                    w.WriteEndElement();
                }
                foreach (RequestParameter p in packet.Parameters)
                {
                    WriteValue(w, "Parameter", p.Name, p.Value);
                }
                w.WriteEndElement();
            });
        }

        public static byte[] Write(ResponsePacket packet)
        {
            return Write(w =>
            {
                w.WriteStartElement("ResponsePacket");
                w.WriteAttributeString("State", packet.State.ToString(CultureInfo.InvariantCulture));
                w.WriteAttributeString("Message", packet.Message ?? "");
                if (packet.Items != null)
                {
                    foreach (ResultItem item in packet.Items)
                    {
                        WriteValue(w, "Item", item.Name, item.Value);
                    }
                }
                w.WriteEndElement();
            });
        }

        public static RequestPacket ReadRequest(Stream stream)
        {
            XmlElement root = Load(stream, "RequestPacket");
            RequestPacket packet = new RequestPacket(root.GetAttribute("Action"));
            packet.Version = ToInt(root.GetAttribute("Version"));
            packet.ShardId = ToInt(root.GetAttribute("ShardId"));
            foreach (XmlElement e in root.ChildNodes.OfType<XmlElement>())
            {
                if (e.Name == "Pager")
                {
                    packet.Pager = new Pager { PageIndex = ToInt(e.GetAttribute("PageIndex")), PageSize = ToInt(e.GetAttribute("PageSize")) };
                }
                else if (e.Name == "Parameter")
                {
                    packet.SetParameter(e.GetAttribute("Name"), ReadValue(e));
                }
            }
            return packet;
        }

        public static ResponsePacket ReadResponse(Stream stream)
        {
            XmlElement root = Load(stream, "ResponsePacket");
            ResponsePacket packet = new ResponsePacket(ToInt(root.GetAttribute("State")), root.GetAttribute("Message"));
            foreach (XmlElement e in root.ChildNodes.OfType<XmlElement>())
            {
                packet.Items.Add(new ResultItem { Name = e.GetAttribute("Name"), Value = ReadValue(e) });
            }
            return packet;
        }

        #region 值的读写

        private static void WriteValue(XmlWriter w, string element, string name, object value)
        {
            w.WriteStartElement(element);
            w.WriteAttributeString("Name", name ?? "");
            string type;
            string text;
            if (value == null || value is DBNull)
            {
                type = "Null";
                text = null;
            }
            else if (value is byte[])
            {
                type = "Bytes";
                text = Convert.ToBase64String((byte[])value);
            }
            else if (value is DateTime)
            {
                type = "DateTime";
                text = XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            else if (value is DataSet)
            {
                type = "DataSet";
                StringWriter sw = new StringWriter();
                ((DataSet)value).WriteXml(sw, XmlWriteMode.WriteSchema);
                text = sw.ToString();
            }
            else if (value is DataTable)
            {
                DataTable table = (DataTable)value;
                if (string.IsNullOrEmpty(table.TableName))
                {
                    table.TableName = "Table";
                }
                type = "DataTable";
                StringWriter sw = new StringWriter();
                table.WriteXml(sw, XmlWriteMode.WriteSchema);
                text = sw.ToString();
            }
            else
            {
                TypeCode code = Type.GetTypeCode(value.GetType());
                type = code == TypeCode.Object || code == TypeCode.Char ? "String" : code.ToString();
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            w.WriteAttributeString("Type", type);
            if (text != null)
            {
                w.WriteString(text);
            }
            w.WriteEndElement();
        }

        private static object ReadValue(XmlElement e)
        {
            string type = e.GetAttribute("Type");
            string text = e.InnerText;
            switch (type)
            {
                case "Null":
                    return null;
                case "String":
                    return text;
                case "Bytes":
                    return Convert.FromBase64String(text);
                case "DateTime":
                    return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
                case "DataSet":
                    DataSet ds = new DataSet();
                    ds.ReadXml(new StringReader(text), XmlReadMode.ReadSchema);
                    return ds;
                case "DataTable":
                    DataTable table = new DataTable();
                    table.ReadXml(new StringReader(text));
                    return table;
                default:
                    TypeCode code = (TypeCode)Enum.Parse(typeof(TypeCode), type);
                    return Convert.ChangeType(text, code, CultureInfo.InvariantCulture);
            }
        }

        #endregion

        private static byte[] Write(Action<XmlWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                NewLineHandling = NewLineHandling.Entitize
            };
            using (XmlWriter w = XmlWriter.Create(ms, settings))
            {
                w.WriteStartDocument();
                body(w);
                w.WriteEndDocument();
            }
            return ms.ToArray();
        }

        private static XmlElement Load(Stream stream, string rootName)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(stream);
            if (doc.DocumentElement == null || doc.DocumentElement.Name != rootName)
            {
                throw new InvalidDataException("不是" + rootName);
            }
            return doc.DocumentElement;
        }

        private static int ToInt(string s)
        {
            int v;
            int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
            return v;
        }
    }
}
