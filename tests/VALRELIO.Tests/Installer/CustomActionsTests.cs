/*
 * Runs the installer's custom actions against real files in temporary folders. The Install and
 * Commit test copies the built program and its config into its own folder, so protecting the
 * connection strings never touches the build output; DpapiFact keeps it to runtimes that can
 * protect a section. The uninstall side is split in two: with an UpgradeCode in the install
 * context, OnBeforeUninstall must leave the licence files alone, and the private deletion step is
 * called through NonPublic to check that it clears read-only and missing files alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using CustomActionDLL;
using Xunit;

namespace VALRELIO.Tests.Installer
{
    /// <summary>
    /// Skipped under Mono, which can't protect a configuration section (README, installer section).
    /// </summary>
    public sealed class DpapiFactAttribute : FactAttribute
    {
        public DpapiFactAttribute()
        {
            // Mono.Runtime is a type that exists only under Mono, so a non-null lookup identifies
            // that runtime and sets Skip before xunit runs the test.
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "Mono can't protect config sections: Configuration.Save() throws XmlException (Root element is missing) " +
                    "and its DataProtectionConfigurationProvider throws NotSupportedException (DPAPI unimplemented)";
        }
    }

    public class CustomActionsTests
    {
        /// <summary>
        /// This subclass exists only to reach the protected OnBeforeUninstall from the test.
        /// </summary>
        private class Host : CustomActions
        {
            public void RunBeforeUninstall(IDictionary savedState)
            {
                OnBeforeUninstall(savedState);
            }
        }

        private static string NewDir()
        {
            // A random name under the temp path gives each caller its own folder, which the caller
            // deletes recursively.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [DpapiFact]
        public void InstallAndCommit_ProtectConnectionStrings_OfTheBuiltConfig_ThatStillReadBack()
        {
            var dir = NewDir();
            var exe = Path.Combine(dir, "VALRELIO.exe");
            var built = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VALRELIO.exe");
            File.Copy(built, exe);
            File.Copy(built + ".config", exe + ".config");
            try
            {
                // The value is read before Install, so the comparison after Commit shows that
                // protection changed how it is stored but not what it reads back as.
                var expected = ConfigurationManager.OpenExeConfiguration(exe).ConnectionStrings.ConnectionStrings["SqlCEConnString"].ConnectionString;
                // The targetdir argument tells the actions which folder holds VALRELIO.exe;
                // Install and Commit share one state dictionary, as an installer would pass it.
                var actions = new CustomActions { Context = new InstallContext(null, new[] { "/targetdir=" + dir }) };
                var state = new Hashtable();
                actions.Install(state);
                actions.Commit(state);

                var section = ConfigurationManager.OpenExeConfiguration(exe).ConnectionStrings;
                Assert.True(section.SectionInformation.IsProtected);
                Assert.Equal(expected, section.ConnectionStrings["SqlCEConnString"].ConnectionString);
                // Reading the raw file shows that the section is stored encrypted: the database
                // file name from the plain connection string must no longer appear.
                Assert.DoesNotContain("Valrelio.sdf", File.ReadAllText(exe + ".config"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Only the licence files that the test makes are removed afterwards.
        /// </summary>
        [Fact]
        public void BeforeUninstall_WithUpgradeCode_KeepsTheLicenceFiles()
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALRELIO");
            Directory.CreateDirectory(dir);
            var files = new List<string> { Path.Combine(dir, "VALRELIO_Config.txt"), Path.Combine(dir, "VALRELIO_Config2.txt"), Path.Combine(dir, "VALRELIO_Config_Temp.txt") };
            // Only files missing beforehand are created and later deleted, so licence files
            // already on the machine survive the test.
            var made = files.FindAll(f => !File.Exists(f));
            made.ForEach(f => File.WriteAllText(f, "a"));
            try
            {
                var host = new Host { Context = new InstallContext(null, new[] { "UpgradeCode={1234}" }) };
                host.RunBeforeUninstall(new Hashtable());
                Assert.All(files, f => Assert.True(File.Exists(f)));
            }
            finally
            {
                made.ForEach(File.Delete);
            }
        }

        /// <summary>
        /// OnBeforeUninstall deletes only after the Yes of its question and the uninstall-code box,
        /// so its deletion step is called directly: read-only and missing files included.
        /// </summary>
        [Fact]
        public void UninstallDeletion_RemovesTheNamedFiles_ReadOnlyIncluded()
        {
            var dir = NewDir();
            // The third file is never written, so the deletion must also cope with a path that
            // does not exist.
            var files = new List<string> { Path.Combine(dir, "VALRELIO_Config.txt"), Path.Combine(dir, "VALRELIO_Config2.txt"), Path.Combine(dir, "VALRELIO_Config_Temp.txt") };
            File.WriteAllText(files[0], "a");
            File.WriteAllText(files[1], "b");
            File.SetAttributes(files[1], FileAttributes.ReadOnly);
            try
            {
                NonPublic.Call(new CustomActions(), "DeleteFiles", files);
                Assert.Empty(Directory.GetFiles(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
