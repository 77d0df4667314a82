using System;

namespace evleVex.analytics
{
    public static class EvolveAnalyticsEvent<T> where T : EvolveExternalApplication
    {
        /// <summary>
        /// The user name of the person running Revit.
        /// </summary>
        public static string getAnalyticsUser(T app)
        {
            return Environment.UserName;
        }

        /// <summary>
        /// The domain of the current Windows user account.
        /// </summary>
        public static string getDomainName()
        {
            return Environment.UserDomainName;
        }
    }
}
