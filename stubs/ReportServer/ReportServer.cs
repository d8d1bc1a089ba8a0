// Stand-in for the Report Server web service (not rebuilt: a renderer). An HTTP listener on this
// machine answering the two SOAP 1.1 calls of the RDL generator:
//   CreateReport stores a definition under parent + name (overwriting only when asked) and returns a
//   warning for each detail textbox whose value names a field the definition does not declare;
//   a definition that is not XML with a Report element gets a SOAP fault.
//   Render returns a JPEG image of a stored report: its name and its table's header cells, plainly
//   drawn; a path it does not hold gets a SOAP fault.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace ReportServerStandIn
{
    public class ReportServer
    {
        private const string Ns = "http://schemas.microsoft.com/sqlserver/2003/12/reporting/reportingservices";
        private static readonly XNamespace Rs = Ns;
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Definitions exist only in this dictionary, keyed by path without regard to case, and are
        /// lost when the process ends, unlike Report Server, which keeps them in its catalog
        /// database.
        /// </summary>
        private readonly Dictionary<string, XDocument> reports = new Dictionary<string, XDocument>(StringComparer.OrdinalIgnoreCase);
        private readonly HttpListener listener = new HttpListener();

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:8088/ReportServer/";
            new ReportServer().Start(prefix);
            Console.WriteLine("Report Server stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread serve = new Thread(Serve);
            serve.IsBackground = true;
            serve.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    Answer(context);
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement response;
            int status = 200;
            try
            {
                // Every request is answered without checking who sent it, unlike Report Server,
                // which authenticates its callers.
                XElement call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                lock (reports)
                {
                    if (call.Name == Rs + "CreateReport") response = CreateReport(call);
                    else if (call.Name == Rs + "Render") response = Render(call);
                    else throw new Fault("rsOperationNotSupported", "The operation " + call.Name.LocalName + " is not supported.");
                }
            }
            catch (Fault fault)
            {
                status = 500;
                response = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", fault.Message),
                    new XElement("detail", new XElement(Rs + "ErrorCode", fault.Code), new XElement(Rs + "Message", fault.Message)));
            }
            XDocument envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", response)));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Path(string parent, string name)
        {
            return (parent ?? "").TrimEnd('/') + "/" + name;
        }

        private XElement CreateReport(XElement call)
        {
            string path = Path((string)call.Element(Rs + "Parent"), (string)call.Element(Rs + "Report"));
            bool overwrite = (bool?)call.Element(Rs + "Overwrite") ?? false;
            XDocument definition;
            try
            {
                byte[] bytes = Convert.FromBase64String((string)call.Element(Rs + "Definition") ?? "");
                definition = XDocument.Parse(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'));
            }
            catch (Exception e)
            {
                throw new Fault("rsInvalidReportDefinition", "The report definition is not valid XML: " + e.Message);
            }
            // Only the root element's name is checked, unlike Report Server, which validates a
            // definition against the RDL schema and rejects one that does not conform.
            if (definition.Root.Name.LocalName != "Report")
                throw new Fault("rsInvalidReportDefinition", "The report definition has no Report element.");
            if (reports.ContainsKey(path) && !overwrite)
                throw new Fault("rsItemAlreadyExists", "The item '" + path + "' already exists.");
            reports[path] = definition;

            XNamespace rdl = definition.Root.Name.Namespace;
            HashSet<string> fields = new HashSet<string>(definition.Descendants(rdl + "Field").Select(f => (string)f.Attribute("Name")));
            List<XElement> warnings = new List<XElement>();
            foreach (XElement textbox in definition.Descendants(rdl + "Textbox"))
            {
                Match field = Regex.Match((string)textbox.Element(rdl + "Value") ?? "", @"Fields!(\w+)\.Value");
                if (field.Success && !fields.Contains(field.Groups[1].Value))
                {
                    warnings.Add(new XElement(Rs + "Warning",
                        new XElement(Rs + "Code", "rsFieldReference"),
                        new XElement(Rs + "Severity", "Warning"),
                        new XElement(Rs + "ObjectName", (string)textbox.Attribute("Name")),
                        new XElement(Rs + "ObjectType", "Textbox"),
                        new XElement(Rs + "Message", "The value of the textbox '" + (string)textbox.Attribute("Name") + "' refers to the field '" + field.Groups[1].Value + "', which the report does not declare.")));
                }
            }
            return new XElement(Rs + "CreateReportResponse", warnings.Count > 0 ? new XElement(Rs + "Warnings", warnings) : null);
        }

        private XElement Render(XElement call)
        {
            string path = (string)call.Element(Rs + "Report");
            XDocument definition;
            if (path == null || !reports.TryGetValue(path, out definition))
                throw new Fault("rsItemNotFound", "The item '" + path + "' cannot be found.");
            string format = ((string)call.Element(Rs + "Format") ?? "").ToUpper();
            string deviceInfo = (string)call.Element(Rs + "DeviceInfo") ?? "";
            if (format != "IMAGE" || (deviceInfo.Contains("<OutputFormat>") && !deviceInfo.Contains("<OutputFormat>JPEG</OutputFormat>")))
                throw new Fault("rsRenderingExtensionNotFound", "The stand-in renders IMAGE in JPEG only.");
            // Only Result and MimeType are returned, so the client's Encoding, ParametersUsed,
            // Warnings and StreamIds come back null, whereas Report Server fills them; it also
            // renders only IMAGE as JPEG, where Report Server offers further formats such as PDF
            // and HTML.
            return new XElement(Rs + "RenderResponse",
                new XElement(Rs + "Result", Convert.ToBase64String(Draw(path, definition))),
                new XElement(Rs + "MimeType", "image/jpeg"));
        }

        // The report's name above a row of its table's header cells.
        private static byte[] Draw(string path, XDocument definition)
        {
            XNamespace rdl = definition.Root.Name.Namespace;
            string[] headers = definition.Descendants(rdl + "Header").Descendants(rdl + "Textbox")
                .Select(t => (string)t.Element(rdl + "Value") ?? "").ToArray();
            const int cellWidth = 144, cellHeight = 28, margin = 20;
            using (Bitmap page = new Bitmap(Math.Max(1, headers.Length) * cellWidth + 2 * margin, 3 * cellHeight + 2 * margin))
            using (Graphics g = Graphics.FromImage(page))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Underline))
            using (Font title = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold))
            {
                g.Clear(Color.White);
                g.DrawString(path, title, Brushes.Black, margin, margin);
                for (int i = 0; i < headers.Length; i++)
                {
                    Rectangle cell = new Rectangle(margin + i * cellWidth, margin + cellHeight, cellWidth, cellHeight);
                    g.DrawRectangle(Pens.Black, cell);
                    g.DrawString(headers[i], font, Brushes.Black, cell.X + 4, cell.Y + 6);
                    g.DrawRectangle(Pens.Gray, cell.X, cell.Bottom, cellWidth, cellHeight);
                }
                using (MemoryStream jpeg = new MemoryStream())
                {
                    page.Save(jpeg, ImageFormat.Jpeg);
                    return jpeg.ToArray();
                }
            }
        }

        private class Fault : Exception
        {
            public readonly string Code;

            public Fault(string code, string message) : base(message)
            {
                Code = code;
            }
        }
    }
}
