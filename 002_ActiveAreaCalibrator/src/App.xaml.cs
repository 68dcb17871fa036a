namespace ActiveAreaCalibrator
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using global::ActiveAreaCalibrator.Model;
    using global::Ini.IO;

    /// <summary>
    /// Main application. Controls different culture and provides read/write ini file methods.
    /// </summary>
    public partial class App
    {
        #region Public fields

        /// <summary>
        /// Contains values in settings. To ini file helper.
        /// </summary>
        public static IniFile Ini = new IniFile(@"App.ini");

        /// <summary>
        /// Application-specified language section in ini file.
        /// </summary>
        public static string LanguageSection = "Language";

        /// <summary>
        /// Whether application specifies its own language or not.
        /// </summary>
        public static string SpecifyLanguageKey = "ForceLanguage";

        /// <summary>
        /// What language was specified.
        /// </summary>
        public static string CultureKey = "Culture";

        #endregion
        #region Private fields

        #region Handler instance
        /// <summary>
        /// Handles all unhandled exceptions from whole app.
        /// </summary>
        private static readonly ExceptionHandler ExceptionHandler = new ExceptionHandler();
        #endregion

        #region Default param.
        /// <summary>
        /// The default culture name.
        /// Used when the requested culture can't be found.
        /// </summary>
        private const string defaultCulture = "en-US";

        /// <summary>
        /// To ini file name.
        /// </summary>
        public const string IniFileName = "App.ini";
        #endregion

        /// <summary>
        /// Whether the application specifies its own language or not.
        /// </summary>
        private bool isLanguageSpecified = false;

        /// <summary>
        /// The current culture name.
        /// </summary>
        private string cultureName;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="App"/> class.
        /// </summary>
        public App()
        {
            this.InitializeComponent();
        }

        #region Event handlers

        /// <summary>
        /// Startup event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnStartup(object sender, StartupEventArgs e)
        {
            // Hooks are attached before the ini file and culture file are read, so a failure while
            // loading the language still reaches the exception handler.
            Application.Current.DispatcherUnhandledException += ExceptionHandler.AppDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler.AppDomainUnhandledException;

            // Load bool value to specify culture or not.
            this.isLanguageSpecified = Ini.GetValue<bool>(LanguageSection, SpecifyLanguageKey, false);

            // Only a CultureNotFoundException is caught here; any other error while reading the
            // setting propagates to the dispatcher handler.
            try
            {
                // Get saved culture. If there are no setting recorded, it will be set to defaultCulture.
                this.cultureName = this.isLanguageSpecified ? Ini.GetValue<string>(LanguageSection,
                                                                                    CultureKey,
                                                                                    defaultCulture)
                                                            : CultureInfo.CurrentCulture.Name;
            }
            catch (CultureNotFoundException)
            {
                // Falls back to the default culture so that startup can continue.
                this.cultureName = defaultCulture;
            }

            // Runs after the culture name is settled, because it builds the language file path
            // from that name.
            CultureAction(this.cultureName);
        }

        /// <summary>
        /// Exit event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnExit(object sender, ExitEventArgs e)
        {
            // Save the culture in ini info.
            Ini.SetValue(LanguageSection, SpecifyLanguageKey, this.isLanguageSpecified);
            // The culture written back is the name after any fallback in CultureAction, so a
            // missing language file makes the default culture the one saved.
            Ini.SetValue(LanguageSection, CultureKey, this.cultureName);
            // Without the flush, the values set above may never reach the ini file.
            Ini.Flush();
        }

        /// <summary>
        /// To change the language of whole app.
        /// </summary>
        /// <param name="cultureName">Culture to change.</param>
        private void CultureAction(string cultureName)
        {
            // if the language resource file doesn't exist.
            if (!File.Exists(@"Cultures\Language_" + cultureName + ".xml"))
            {
                // Overwrites the stored name, not only the local parameter, so the fallback
                // culture is also the one saved on exit. The default culture's file itself is not
                // checked, so if it is missing the load below throws.
                this.cultureName = defaultCulture;
            }

            string filePath = @"Cultures\Language_" + this.cultureName + ".xml";

            // The key matches the XmlDataProvider declared in App.xaml; if the key is renamed in
            // only one place, the cast gives null and the assignment below throws.
            System.Windows.Data.XmlDataProvider lang = FindResource("Language") as System.Windows.Data.XmlDataProvider;
            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            xd.Load(filePath);
            lang.Document = xd;
        }
        #endregion
    }
}
