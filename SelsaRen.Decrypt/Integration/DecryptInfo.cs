using System;
using SelsaRen.Common.Extensibility;

namespace SelsaRen.Decrypt.Integration
{
    /// <summary>
    /// The decrypt product's name, version, company and pages.
    /// </summary>
    public class DecryptInfo : IProductInfo
    {
        public static DecryptInfo Instance { get; } = new DecryptInfo();

        public string ProductName => "SelsaRen Decrypt";
        public Version ProductVersion => typeof(DecryptInfo).Assembly.GetName().Version;
        public string CompanyName => "SelsaRen";

        public string HelpUrl => "https://www.selsaren.com/decrypt/help";
        public string ProductPageUrl => "https://www.selsaren.com/decrypt";
        public string SupportCenterUrl => "https://www.selsaren.com/support";
        public string UpdatesUrl => "https://www.selsaren.com/decrypt/updates";
        public string SupportEmail => "support@selsaren.com";
    }
}
