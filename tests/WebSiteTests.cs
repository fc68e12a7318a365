/*
 * Integration tests that start the web site through site.sh, drive it over real HTTP, and stop it
 * again. Each test passes a lambda to WithSite, which runs the script with "start" and reads the
 * two server process ids from its output. WithSite then calls the lambda with the base URL and
 * always runs "stop" in a finally block. Page titles are scraped from raw HTML. Service calls are
 * hand-built SOAP 1.1 envelopes whose response elements are found by local name through Element
 * and Value. Each test uses its own port so the two sites can run without clashing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace LANVITOR.Tests
{
    /// <summary>
    /// The site served as the README starts it (WebDashboardUI.Web/site.sh: nginx and
    /// fastcgi-mono-server4), used over HTTP, and stopped by the process ids the start printed.
    /// </summary>
    public class WebSiteTests
    {
        /// <summary>
        /// Used both to build the request Envelope and Body and to find the response Body, so the
        /// service must answer in this same namespace or the Body lookup yields null.
        /// </summary>
        static readonly XNamespace SoapEnv = "http://schemas.xmlsoap.org/soap/envelope/";

        [Fact]
        public void Site_DefaultPageTakesTheProductTitleFromThePath()
        {
            // Port 8462 gives nginx on 8462 and the FastCGI server on 9462.
            WithSite(8462, baseUrl =>
            {
                Assert.Equal("Dashboard", Title(baseUrl));
                Assert.Equal("Advanced Warehouse Replenishment - Dashboard", Title(baseUrl + "AWR/"));
                Assert.Equal("Advanced Store Replenishment - Dashboard", Title(baseUrl + "ASR/Default.aspx"));
                Assert.Equal("Vendor Managed Replenishment - Dashboard", Title(baseUrl + "VMR/"));
                // Only the path counts, not the query string.
                Assert.Equal("Dashboard", Title(baseUrl + "Default.aspx?product=AWR"));
            });
        }

        [Fact]
        public void Site_ServiceLogsInInitsAndReadsGraphsOverSoap()
        {
            WithSite(8461, baseUrl =>
            {
                string service = baseUrl + "DataAccess/DashboardDataService.svc";

                // A wrong password must give a nil LoginUserResult together with an InvalidLogin
                // error code rather than a SOAP fault.
                XElement refused = Soap(service, "LoginUser", "userId", "demo", "password", "wrong");
                Assert.True(IsNil(Element(refused, "LoginUserResult")));
                Assert.Equal("InvalidLogin", Value(refused, "ErrorCode"));

                XElement login = Soap(service, "LoginUser", "userId", "demo", "password", "demo123");
                Assert.True(IsNil(Element(login, "errorInfo")));
                // The token feeds every later call; Guid.Parse throws if it is not a GUID, which
                // also fails the test.
                string token = Value(login, "AuthenticationToken");
                Assert.NotEqual(Guid.Empty, Guid.Parse(token));

                XElement dashboard = Soap(service, "InitDashboard", "authenticationToken", token, "companyId", "E3T");
                Assert.True(IsNil(Element(dashboard, "errorInfo")));
                Assert.Equal("E3T", Value(dashboard, "CompanyID"));

                // From offset 0 with a page size of 2, only definitions 1 and 2 come back and
                // MoreDataAvailable is true, so the service must hold at least three definitions.
                XElement page = Soap(service, "GetMyGraphDefinitions", "authenticationToken", token, "strFilterCriteria", "",
                    "currentVirtualOffset", "0", "bMoveForward", "true", "lPageSize", "2");
                Assert.Equal(new[] { "1", "2" }, Element(page, "GraphDefinitions").Elements().Select(g => Value(g, "GraphDefinitionID")));
                Assert.Equal("true", Value(page, "MoreDataAvailable"));

                // Graph 1 at the top level of its hierarchy, first page of three components.
                XElement data = Soap(service, "GetGraphData", "authenticationToken", token, "graphId", "1", "companyId", "E3T",
                    "drilldownLevel", "1", "bGetHistoryData", "false", "strPreviousComponentValues", "", "strCurrentComponentValue", "",
                    "currentDataVirtualOffset", "0", "bMoveForwardData", "true", "dataPageSize", "3", "nHistoryYear", "0", "nHistoryPeriod", "0");
                Assert.True(IsNil(Element(data, "errorInfo")));
                Assert.Equal("Sales by region", Value(data, "GraphName"));
                // Only the first series is checked, and it must be UNITS; its values are compared
                // in order as ComponentValue=DataValue pairs.
                XElement units = Element(data, "SeriesDefinitions").Elements().First();
                Assert.Equal("UNITS", Value(units, "MetricCode"));
                Assert.Equal(new[] { "EAST=420", "WEST=305", "NORTH=180" }, Element(units, "SeriesDataValues").Elements().Select(v => Value(v, "ComponentValue") + "=" + Value(v, "DataValue")));
            });
        }

        /// <summary>Starts the site on the port pair (port, port + 1000), runs the calls, and stops it.</summary>
        static void WithSite(int port, Action<string> calls)
        {
            // Starts empty so that, if the start fails or prints no ids, the finally block still
            // runs stop, just with no ids.
            string[] pids = new string[0];
            try
            {
                string output = RunSite(port, "start");
                // Multiline lets ^ and $ match each line, so only lines that are exactly a server
                // name, a space and digits count.
                pids = Regex.Matches(output, @"^(?:nginx|fastcgi-mono-server4) (\d+)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                // If this fails, the exception still reaches the finally block, and stop is given
                // whatever ids were found.
                Assert.Equal(2, pids.Length);
                calls("http://127.0.0.1:" + port + "/");
            }
            finally
            {
                // Without ids from the start, stop what the start recorded.
                RunSite(port, "stop " + string.Join(" ", pids));
            }
        }

        static string RunSite(int port, string arguments)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent directories from the test binaries until one holds the solution file;
            // the script path is relative to that root.
            while (!File.Exists(Path.Combine(root, "LANVITOR.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            ProcessStartInfo start = new ProcessStartInfo("bash", "WebDashboardUI.Web/site.sh " + arguments)
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The script reads the ports from these variables, and the FastCGI port is always the
            // HTTP port plus 1000.
            start.EnvironmentVariables["SITE_PORT"] = port.ToString();
            start.EnvironmentVariables["SITE_FCGI_PORT"] = (port + 1000).ToString();
            using (Process process = Process.Start(start))
            {
                // Stderr is drained asynchronously while stdout is read, so a full stderr pipe
                // cannot block the script while this thread waits on stdout.
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // On a non-zero exit, both streams go into the failure message.
                Assert.True(process.ExitCode == 0, "site.sh " + arguments + ": " + output + error.Result);
                return output;
            }
        }

        static string Title(string url)
        {
            string page = Send(WebRequest.CreateHttp(url), null);
            // Singleline lets the lazy group span newlines, and the first title wins with its
            // surrounding whitespace trimmed. A page with no title gives an empty string.
            return Regex.Match(page, @"<title>\s*(.*?)\s*</title>", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>Posts one SOAP 1.1 call (parameter name/value pairs) and returns the operation's response element.</summary>
        static XElement Soap(string url, string operation, params string[] parameters)
        {
            XElement call = new XElement(operation);
            // Parameters alternate name then value; an odd count makes parameters[i + 1] throw.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                // The operation and its parameters carry no namespace, and values are sent as
                // plain text.
                call.Add(new XElement(parameters[i], parameters[i + 1]));
            }
            HttpWebRequest request = WebRequest.CreateHttp(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // SOAP 1.1 expects the action header value inside double quotes.
            request.Headers["SOAPAction"] = "\"urn:DashboardDataService/" + operation + "\"";
            string response = Send(request, new XElement(SoapEnv + "Envelope", new XElement(SoapEnv + "Body", call)).ToString());
            // Returns the element named after the operation plus "Response", or null if the Body
            // holds none.
            return XDocument.Parse(response).Root.Element(SoapEnv + "Body").Element(operation + "Response");
        }

        static string Send(HttpWebRequest request, string body)
        {
            // The first request waits for the application to start and the page to compile.
            request.Timeout = 120000;
            try
            {
                // A null body leaves the request as a GET with no content, as Title uses it.
                if (body != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException e) when (e.Response != null)
            {
                // For HTTP error statuses, the server's body, such as a fault, is folded into the
                // exception with the URL. Errors with no response, such as a timeout or a refused
                // connection, propagate unchanged.
                using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                {
                    throw new Exception(request.RequestUri + ": " + e.Message + "\n" + reader.ReadToEnd(), e);
                }
            }
        }

        static XElement Element(XElement parent, string name)
        {
            // Searches all depths by local name and ignores namespaces. First throws when the
            // element is absent, which turns a missing field into a test failure.
            return parent.Descendants().First(e => e.Name.LocalName == name);
        }

        static bool IsNil(XElement element)
        {
            // Checks xsi:nil; a missing attribute casts to null, which gives false.
            return (string)element.Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")) == "true";
        }

        static string Value(XElement parent, string name)
        {
            // Value joins all descendant text, so it is meant for leaf elements.
            return Element(parent, name).Value;
        }
    }
}
