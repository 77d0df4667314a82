// Stand-in for the CSharpAnalytics library (usage tracking), which no registry here serves and
// which this project does not rebuild: it keeps what it is given and sends nothing.
using System;

namespace CSharpAnalytics
{
    public class MeasurementConfiguration
    {
        public string AccountId { get; }
        public string ApplicationName { get; }
        public string ApplicationVersion { get; }
        public bool AnonymizeIp { get; set; }

        public MeasurementConfiguration(string accountId, string applicationName, string applicationVersion)
        {
            AccountId = accountId;
            ApplicationName = applicationName;
            ApplicationVersion = applicationVersion;
        }
    }

    public class WinFormAutoMeasurement
    {
        public MeasurementConfiguration Configuration { get; private set; }
        public string ClientId { get; private set; }
        public TimeSpan UploadInterval { get; private set; }

        public void Start(MeasurementConfiguration configuration, string clientId, TimeSpan uploadInterval)
        {
            Configuration = configuration;
            ClientId = clientId;
            UploadInterval = uploadInterval;
        }
    }
}
