/*
 * Exposes analytics event data read-only (app, Revit version, user, domain, time and project
 * file), plus one settable WinForm auto measurement object.
 */
using CSharpAnalytics;
using System;

namespace evleVex.analytics
{
    public interface IAnalyticsEvent
    {
        WinFormAutoMeasurement wfAutoMeasure { get; set; }
        string appName { get; }
        string appVersion { get; }
        string revitVersion { get; }
        string revitVersionYear { get; }
        string user { get; }
        string domain { get; }
        DateTime dateTime { get; }
        string projectFileName { get; }
    }
}
