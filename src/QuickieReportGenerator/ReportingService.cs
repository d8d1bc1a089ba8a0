/*
 * A hand-written SOAP client for the Report Server web service, offering CreateReport and Render,
 * followed by the serializable types those calls send and receive. Each method passes its
 * arguments to SoapHttpClientProtocol.Invoke in the order its attributes declare, then casts the
 * returned object array back to typed values. SessionHeaderValue is sent and received with both
 * calls, so a session id set by one response is sent again with the next call made through the
 * same instance.
 */
namespace ReportGenerator.SQLRS
{
    using System;
    using System.Configuration;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Client of the Report Server web service: the two calls the RDL generator makes. Its address
    /// is the appSettings value ReportingServiceUrl of the program's own config file.
    /// </summary>
    [WebServiceBinding(Name = "ReportingServiceSoap", Namespace = ReportingService.Namespace)]
    public class ReportingService : SoapHttpClientProtocol
    {
        public const string Namespace = "http://schemas.microsoft.com/sqlserver/2003/12/reporting/reportingservices";

        public SessionHeader SessionHeaderValue;

        public ReportingService()
        {
            // The address is read once, on construction, from the appSettings of the config file
            // beside this assembly; if the ReportingServiceUrl key is absent, the indexer gives
            // null and reading Value throws NullReferenceException.
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(ReportingService).Assembly.Location);
            this.Url = config.AppSettings.Settings["ReportingServiceUrl"].Value;
        }

        [SoapHeader("SessionHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod(Namespace + "/CreateReport", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Warnings")]
        public Warning[] CreateReport(string Report, string Parent, bool Overwrite, [XmlElement(DataType = "base64Binary")] byte[] Definition, Property[] Properties)
        {
            // The response has one part, the Warnings array; a response with no Warnings element
            // deserializes to null, not to an empty array, so callers must test for null before
            // looping.
            object[] results = this.Invoke("CreateReport", new object[] { Report, Parent, Overwrite, Definition, Properties });
            return (Warning[])results[0];
        }

        [SoapHeader("SessionHeaderValue", Direction = SoapHeaderDirection.InOut)]
        [SoapDocumentMethod(Namespace + "/Render", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("Result", DataType = "base64Binary")]
        public byte[] Render(string Report, string Format, string HistoryID, string DeviceInfo, ParameterValue[] Parameters, DataSourceCredentials[] Credentials, string ShowHideToggle, out string Encoding, out string MimeType, out ParameterValue[] ParametersUsed, out Warning[] Warnings, out string[] StreamIds)
        {
            // Only the seven input values are sent; Invoke returns the rendered bytes at index 0
            // and the out values at 1 to 5, in the same order as Render's out parameters.
            object[] results = this.Invoke("Render", new object[] { Report, Format, HistoryID, DeviceInfo, Parameters, Credentials, ShowHideToggle });
            Encoding = (string)results[1];
            MimeType = (string)results[2];
            ParametersUsed = (ParameterValue[])results[3];
            Warnings = (Warning[])results[4];
            StreamIds = (string[])results[5];
            return (byte[])results[0];
        }
    }

    /// <summary>
    /// Goes out and comes back as a SOAP header on both calls, through the InOut SoapHeader
    /// attributes on CreateReport and Render.
    /// </summary>
    [XmlType(Namespace = ReportingService.Namespace)]
    [XmlRoot(Namespace = ReportingService.Namespace, IsNullable = false)]
    public class SessionHeader : SoapHeader
    {
        public string SessionId;
        public bool IsNewExecution;
    }

    [XmlType(Namespace = ReportingService.Namespace)]
    public class Warning
    {
        public string Code;
        public string Severity;
        public string ObjectName;
        public string ObjectType;
        public string Message;
    }

    [XmlType(Namespace = ReportingService.Namespace)]
    public class Property
    {
        public string Name;
        public string Value;
    }

    [XmlType(Namespace = ReportingService.Namespace)]
    public class ParameterValue
    {
        public string Name;
        public string Value;
        public string Label;
    }

    [XmlType(Namespace = ReportingService.Namespace)]
    public class DataSourceCredentials
    {
        public string DataSourceName;
        public string UserName;
        public string Password;
    }
}
