/*
 * Checks ApplicationTemplateApiCall against a one-shot HTTP back end on a free local port. The
 * back end captures each posted form and answers with a chosen XML reply, so the test can follow
 * the API key over three calls. Deriving from IsolatedFolders keeps the ApiUrl, ApiKey and log
 * written here out of the user's own files.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using AbSettings;
using Xunit;

namespace Codify.Tests
{
    public class ApiCallTests : IsolatedFolders
    {
        // Runs one ApplicationTemplateApiCall against a back end on localhost that answers with reply.
        private static NameValueCollection Call(string reply)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(G.Sk.GetValue("ApiUrl", ""));
            listener.Start();
            // Serves exactly one request on a pool thread while Execute below posts from this
            // thread, then hands back the parsed form.
            var served = Task.Run(() =>
            {
                var context = listener.GetContext();
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return form;
            });
            new ApplicationTemplateApiCall().Execute();
            listener.Stop();
            return served.Result;
        }

        [Fact]
        public void ChangeApiKeyToReplacesTheKeyOfLaterCalls()
        {
            // Port 0 lets the system pick a free port, which is released at once so HttpListener
            // can take it for the back-end URL.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            G.Sk.SetEntry("ApiUrl", "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/api/");
            port.Stop();
            G.S.ApiKey = "k1";

            var first = Call("<commands><ChangeApiKeyTo>k2</ChangeApiKeyTo></commands>");
            // The empty key in this reply is expected to leave k2 in place, as the third call's
            // apiKey shows.
            var second = Call("<commands><ChangeApiKeyTo></ChangeApiKeyTo></commands>");
            var third = Call("<commands />");

            Assert.Equal(G.S.ApplicationTitle, first["strangeKey"]);
            Assert.Equal(G.S.AppName, first["appName"]);
            Assert.Equal(G.S.AppVersion, first["appVersion"]);
            Assert.Equal("k1", first["apiKey"]);
            Assert.Equal("k2", second["apiKey"]);
            Assert.Equal("k2", third["apiKey"]);
            Assert.Contains("Replacing key", File.ReadAllText(G.GetLogFilePath()));
        }
    }
}
