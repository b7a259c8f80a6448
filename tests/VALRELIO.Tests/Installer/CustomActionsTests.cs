using System;
using System.Collections;
using System.Configuration;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using CustomActionDLL;
using Xunit;

namespace VALRELIO.Tests.Installer
{
    /// <summary>
    /// Skipped under Mono: its DpapiProtectedConfigurationProvider throws NotSupportedException.
    /// </summary>
    public sealed class DpapiFactAttribute : FactAttribute
    {
        public DpapiFactAttribute()
        {
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "DPAPI configuration protection is not implemented in Mono";
        }
    }

    public class CustomActionsTests
    {
        private class Host : CustomActions
        {
            public void BeforeUninstall(IDictionary savedState)
            {
                OnBeforeUninstall(savedState);
            }
        }

        [DpapiFact]
        public void InstallAndCommit_ProtectConnectionStrings_ThatStillReadBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var exe = Path.Combine(dir, "VALRELIO.exe");
            File.Copy(Assembly.GetExecutingAssembly().Location, exe);
            File.WriteAllText(exe + ".config", "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><connectionStrings>" +
                "<add name=\"SqlCEConnString\" connectionString=\"Data Source=x.sdf\" providerName=\"System.Data.SqlServerCe.4.0\" /></connectionStrings></configuration>");
            try
            {
                var actions = new CustomActions { Context = new InstallContext(null, new[] { "targetdir=" + dir }) };
                var state = new Hashtable();
                actions.Install(state);
                actions.Commit(state);

                var section = ConfigurationManager.OpenExeConfiguration(exe).ConnectionStrings;
                Assert.True(section.SectionInformation.IsProtected);
                Assert.Equal("Data Source=x.sdf", section.ConnectionStrings["SqlCEConnString"].ConnectionString);
                Assert.DoesNotContain("x.sdf", File.ReadAllText(exe + ".config"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void BeforeUninstall_WithUpgradeCode_AsksNothing()
        {
            var host = new Host { Context = new InstallContext(null, new[] { "UpgradeCode={1234}" }) };
            host.BeforeUninstall(new Hashtable());
        }
    }
}
