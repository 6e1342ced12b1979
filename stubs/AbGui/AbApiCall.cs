// Stand-in for the maker's back-end client: posts the call's parameters to the URL in the
// settings entry ApiUrl and hands the reply's command elements to HandleCommands.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Xml.Linq;
using AbSettings;

namespace AbApi
{
    public class AbApiCall
    {
        protected readonly List<XElement> Commands = new List<XElement>();

        protected readonly NameValueCollection data = new NameValueCollection();

        public virtual void AddDefaultCallParameters()
        {
            data.Add("appName", G.S.AppName);
            data.Add("appVersion", G.S.AppVersion);
            data.Add("apiKey", G.S.ApiKey);
        }

        protected virtual void HandleCommands()
        {
            foreach (var command in Commands)
                if (command.Name == "UpdateAvailableAt")
                    HandleElementUpdateAvailableAt(command);
        }

        protected virtual void HandleElementUpdateAvailableAt(XElement xml)
        {
            G.log("Update available at " + xml.Value);
        }

        public void Execute()
        {
            AddDefaultCallParameters();
            string url = G.Sk.GetValue("ApiUrl", "http://localhost:5080/api/");
            try
            {
                using (var client = new WebClient())
                    Commands.AddRange(XElement.Load(new MemoryStream(client.UploadValues(url, data))).Elements());
            }
            catch (WebException e)
            {
                G.log("Back end at " + url + " not reached: " + e.Message);
                return;
            }
            HandleCommands();
        }
    }
}
