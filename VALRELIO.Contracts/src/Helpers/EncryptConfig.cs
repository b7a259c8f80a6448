/*
 * Provides one lazily created, lock-guarded instance whose method encrypts named sections of an
 * executable's configuration with the DataProtectionConfigurationProvider. For each section name
 * the configuration is opened afresh, the section is protected unless it already is, and the file
 * is saved. The first exception stops the loop and is logged as a warning instead of being thrown.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;

namespace VALRELIO.Contracts.Helpers
{
    public class EncryptConfig : Object
    {
        #region Fields

        private static EncryptConfig _encryptConfig;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static object _lock = new object();

        #endregion Fields

        #region Constructors

        private EncryptConfig()
        {
        }
        #endregion Constructors

        #region Properties

        public static EncryptConfig Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // calls all get the same instance.
                lock (_lock)
                {
                    if (_encryptConfig == null)
                    {
                        _encryptConfig = new EncryptConfig();
                    }
                }
                return _encryptConfig;
            }
        }

        #endregion Properties

        #region Methods

        public void EncryptConfigSections(string configFileName, List<string> configSectionsList)
        {
            try
            {
                foreach (string configSection in configSectionsList)
                {
                    // Reopening for each section means every save starts from the file as the
                    // previous pass left it.
                    var configuration = ConfigurationManager.OpenExeConfiguration(configFileName);
                    ConfigurationSection section = configuration.GetSection(configSection);
                    // A section that is already protected is skipped, but the file is still saved.
                    if (!section.SectionInformation.IsProtected)
                    {
                        section.SectionInformation.ProtectSection(
                            "DataProtectionConfigurationProvider");
                    }
                    configuration.Save();
                }
            }
            catch (Exception exMessage)
            {
                // Sections handled before the failure stay protected and saved; the remaining
                // names are not attempted.
                Log.Warn("Error encrypting config sections", exMessage);
            }
        }

        #endregion Methods
    }
}
