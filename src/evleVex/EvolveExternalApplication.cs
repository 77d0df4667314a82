using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using CSharpAnalytics;
using evleVex.analytics;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Policy;

namespace evleVex
{
    public abstract class EvolveExternalApplication : NorteNix, IExternalApplication
    {
        public virtual string BugSubmittalFormLink
        {
            get
            {
                return "https://bugs.example";
            }
        }

        /// <remarks>
        /// <para><see href="https://support.google.com/analytics/answer/1008080"/></para>
        /// <para><see href="https://developers.google.com/analytics/devguides/collection/protocol/v1"/></para>
        /// </remarks>
        /// <value>
        /// Leave empty to turn off analytics.
        /// </value>
        protected abstract string gaAppId { get; }

        /// <summary>
        /// Resolved once per process under the local application data folder.
        /// </summary>
        private static string configDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "app");

        public UIControlledApplication uiControlledApplication { get; internal set; }

        /// <summary>
        /// Set this value to true to disable Revit access. No UIApplication and Document instances exist in context of Rhino.Inside.Revit.
        /// </summary>
        protected virtual bool usingRhinoInside { get { return false; } }

        /// <summary>
        /// The namespace of the dll. Used when loading embedded resources
        /// </summary>
        public string nameSpace
        {
            get; protected set;
        }

        /// <summary>
        /// The executing assembly
        /// </summary>
        public Assembly thisAssembly
        {
            get; protected set;
        }

        /// <summary>
        /// The directory of the executing assembly
        /// </summary>
        public string assemblyPath
        {
            get; protected set;
        }

        /// <summary>
        /// Indicates if application properties should be updated in the View Activated event
        /// </summary>
        /// <remarks>
        /// <para>The effected properties include <see cref="currentActiveView"/>, <see cref="currentDocument"/>, <see cref="currentUIDocument"/></para>
        /// </remarks>
        protected bool updateAppPropsOnViewActivated { get; set; } = true;

        #region public properties
        /// <summary>
        /// The name of this application
        /// </summary>
        public string AppName
        {
            get
            {
                return evolve.getAssemblyName();
            }
        }

        /// <summary>
        /// The current version of this application
        /// </summary>
        public string AppVersion
        {
            get
            {
                return evolve.getAssemblyVersionStr();
            }
        }

        internal WinFormAutoMeasurement wfAutoMeasure { get; set; }

        /// <summary>
        /// The user name of the person running Revit
        /// </summary>
        public string currentUser { get; internal set; }

        /// <summary>
        /// The domain of the current Windows user account
        /// </summary>
        public string domain { get; internal set; }

        /// <summary>
        /// Name and build version number of currently running Revit
        /// </summary>
        public string revitVersion { get; internal set; }

        public string revitVersionYear { get; internal set; }

        /// <summary>
        /// Returns the currently active UIDocument.
        /// </summary>
        public UIDocument currentUIDocument { get; internal set; }

        /// <summary>
        /// Returns the currently active Document.
        /// </summary>
        public Autodesk.Revit.DB.Document currentDocument { get; internal set; }

        /// <summary>
        /// Returns the currently active View.
        /// </summary>
        public Autodesk.Revit.DB.View currentActiveView { get; internal set; }


        /// <summary>
        /// Holds the most recently started instance; every derived add-in in the process shares
        /// this one field.
        /// </summary>
        [Obsolete("DO NOT USE unless you are within the evleVex. Use the Instance property from the class that inherits this class.")]
        protected internal static EvolveExternalApplication app;

        /// <summary>
        /// Static, so every instance reports the handle captured at the latest startup.
        /// </summary>
        private static IntPtr revitHandle;

        /// <summary>
        /// The Windows handle of the currently running Revit instance.
        /// </summary>
        public IntPtr revitWindowHandle
        {
            get
            {
                return revitHandle;
            }
        }

        #endregion

        public const string appGuid = "INVALID-APP-GUID";

        /// <summary>
        /// Called when the addin is starting up
        /// </summary>
        /// <param name="uiControlApp"><see cref="UIControlledApplication"/>, which represents the Revit user interface</param>
        /// <returns>The result of <see cref="Startup"/>, or Result.Failed if an error occurred</returns>
        public Result OnStartup(UIControlledApplication uiControlApp)
        {
            Result ret;
            try
            {
                this.uiControlledApplication = uiControlApp;
                // The static instance is set before Startup runs, so code called from Startup can
                // already reach it through app.
                app = this;
                evleVex.EvolveExternalApplication.revitHandle = this.uiControlledApplication.MainWindowHandle;

                this.thisAssembly = Assembly.GetExecutingAssembly();
                this.assemblyPath = evolve.getAssemblyDirectory();
                // The smallest namespace name by ordinal order is taken as the assembly's root,
                // since prefixes sort before their sub-namespaces. Skipped under Rhino.Inside,
                // leaving nameSpace null.
                if(!usingRhinoInside) this.nameSpace = thisAssembly.ManifestModule.GetTypes().Min(t => t.Namespace);
                ret = this.Startup();
                // The handler is attached only after Startup returns, so a throwing Startup leaves
                // no subscription behind.
                this.uiControlledApplication.ViewActivated += OnViewActivated;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error in Startup method", ex.ToString());
                return Result.Failed;
            }

            // Runs only when Startup did not throw, and after it, so a failed startup never starts
            // usage tracking.
            loadAnalyticProperties();
            loadAnalytics();

            return ret;
        }

        /// <summary>
        /// Called when the addin is shutting down
        /// </summary>
        /// <param name="application"><see cref="UIControlledApplication"/>, which represents the Revit user interface</param>
        /// <returns>The result of <see cref="Shutdown"/>, or Result.Failed if an error occurred</returns>
        public Result OnShutdown(UIControlledApplication application)
        {
  
            Result ret;
            try
            {
                ret = this.Shutdown();
                // Detached after Shutdown; if Shutdown throws, the handler stays attached and
                // Failed is returned.
                this.uiControlledApplication.ViewActivated -= OnViewActivated;
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Error in Shutdown method", ex.ToString());
                return Result.Failed;
            }
            return ret;
        }

        /// <summary>
        /// Its result is what OnStartup returns to Revit unless an exception is thrown.
        /// </summary>
        protected abstract Result Startup();
        protected abstract Result Shutdown();

        protected void OnViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            UIApplication uiApp = sender as UIApplication;
            // When false, the current document and view properties keep their last values and only
            // the derived handler runs.
            if (updateAppPropsOnViewActivated)
            {
                // The document references are refreshed only when the document changes, so
                // switching views within one document keeps them. With no previous view the
                // comparison is against null and always refreshes.
                if (!e.CurrentActiveView.Document.Equals(e.PreviousActiveView?.Document))
                {
                    // Relies on the sender being a UIApplication; any other sender makes uiApp
                    // null and this line throws.
                    currentUIDocument = uiApp.ActiveUIDocument;
                    currentDocument = currentUIDocument.Document;
                }
                currentActiveView = e.CurrentActiveView;
            }
            // Calls the abstract overload after the built-in properties are updated, so derived
            // handlers see the new view and document.
            OnViewActivated(uiApp, e);
        }
        protected abstract void OnViewActivated(UIApplication uiapp, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e);

        /// <summary>
        /// Load analytics properties
        /// </summary>
        private void loadAnalyticProperties()
        {
            // Joined as "name | build", which is also part of the name sent with tracking data.
            revitVersion = uiControlledApplication.ControlledApplication.VersionName + " | " + uiControlledApplication.ControlledApplication.VersionBuild;
            revitVersionYear = uiControlledApplication.ControlledApplication.VersionNumber;
            // Called after app was assigned in OnStartup, since it receives that static instance.
            currentUser = EvolveAnalyticsEvent<evleVex.EvolveExternalApplication>.getAnalyticsUser(app);
            domain = EvolveAnalyticsEvent<evleVex.EvolveExternalApplication>.getDomainName();
        }

        /// <summary>
        /// Setup the timer to track application usage
        /// </summary>
        private void loadAnalytics()
        {
            try
            {
                this.wfAutoMeasure = new WinFormAutoMeasurement();
                // The application name combines add-in and host details, for example "MyAddin |
                // Revit 2022 | 22.1.0".
                var mConfig = new MeasurementConfiguration(gaAppId, AppName + " | " + revitVersion, AppVersion);
                // Usage is sampled every five seconds.
                var trackingInterval = new TimeSpan(0, 0, 5);
                mConfig.AnonymizeIp = false;
                // A failure here is swallowed so tracking can never stop the add-in from loading.
                this.wfAutoMeasure.Start(mConfig, currentUser, trackingInterval);
            }
            catch (Exception dontCare)
            {
                var msg = dontCare.Message;
            }
        }
    }
}
