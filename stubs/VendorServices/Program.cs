// Stand-in for the vendor's services, which are outside this product: on 127.0.0.1 it answers
// IErrorReporterService.ReportError over basic HTTP SOAP, as the contract in
// ZENLELIX.Product.ErrorReporter.Contracts defines it, writing each ProductError it receives to a
// file; and it refuses every request to the licence server. Usage: VendorServices PORT FILE; it
// prints "listening on 127.0.0.1:PORT" once it answers.
using System.Net;
using System.Text;
using System.Xml.Linq;

var port = int.Parse(args[0]);
var reports = args[1];
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");

XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace service = "http://tempuri.org/";
while (true)
{
    var context = listener.GetContext();
    var request = context.Request;
    var response = context.Response;
    var action = request.Headers["SOAPAction"]?.Trim('"') ?? "";
    if (request.HttpMethod == "POST" && action.EndsWith("/IErrorReporterService/ReportError"))
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var envelope = XDocument.Parse(reader.ReadToEnd());
        var error = envelope.Descendants(service + "error").Single();
        var fields = error.Elements().Select(e => $"{e.Name.LocalName}: {e.Value}");
        File.AppendAllText(reports, string.Join("\n", fields) + "\n\n");
        var answer = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", soap),
            new XElement(soap + "Body",
                new XElement(service + "ReportErrorResponse",
                    new XElement(service + "ReportErrorResult", 1),
                    new XElement(service + "strDebugMsg", "received")))));
        var bytes = Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting));
        response.ContentType = "text/xml; charset=utf-8";
        response.OutputStream.Write(bytes);
    }
    else
    {
        // The licence server refuses everything; nothing else is served.
        response.StatusCode = request.Url.AbsolutePath.StartsWith("/license") ? 403 : 404;
    }
    response.Close();
}
