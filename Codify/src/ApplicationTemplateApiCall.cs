using System.Xml.Linq;
using AbApi;
using AbSettings;

namespace Codify
{
    //
    // ApplicationTemplate API Call, defining ApplicationTemplate-specific extensions of APICall.
    //

    class ApplicationTemplateApiCall: AbApiCall
    {
        /// <summary>
        /// Each ChangeApiKeyTo command is applied first, then every command, including those, is
        /// still passed to the default handling.
        /// </summary>
        protected override void HandleCommands()
        {
            foreach (var command in Commands)
                // React to <ChangeApiKeyTo> tag
                if (command.Name == "ChangeApiKeyTo")
                    HandleElementChangeApiKeyTo(command);

            // Default AbAPICall command handling
            base.HandleCommands();
        }

        // Stores the API key that a key change request carries, when it is not empty
        protected virtual void HandleElementChangeApiKeyTo(XElement xml)
        {
            if (xml == null) return;
            string newApiKey = xml.Value;
            // Missing, empty or whitespace-only values are ignored, so nothing is logged for them.
            if (string.IsNullOrWhiteSpace(newApiKey)) return;

            G.log("Replacing key ");
            G.S.ApiKey = newApiKey;
            G.log("Key replaced with ");
        }

        // You can add parameters exposed by your application to every API Call
        public override void AddDefaultCallParameters()
        {
            base.AddDefaultCallParameters();
            // Every call carries the application title under this parameter name, added after the
            // default parameters.
            data.Add("strangeKey", G.S.ApplicationTitle);
        }

        /// <summary>
        /// Left empty, so update-available notices from the back end produce no action here.
        /// </summary>
        protected override void HandleElementUpdateAvailableAt(XElement xml)
        {
        }
    }
}
