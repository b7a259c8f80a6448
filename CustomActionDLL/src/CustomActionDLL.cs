/*
 * Runs as an installer class during setup and removal. Install applies permissions through
 * XPPermissions, and Commit encrypts the connectionStrings section of the installed executable's
 * configuration. Before uninstall, unless an UpgradeCode parameter is supplied, the user can
 * choose to transfer the license. Choosing to transfer shows an uninstall code read from a text
 * file and then deletes three configuration files under the roaming application data folder.
 * Errors are reported through ErrorMsg, while prompts go through TopMostMessageBox so they appear
 * above the installer's own windows.
 */
namespace CustomActionDLL
{
    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using VALRELIO.Contracts.Helpers;
    using System.IO;
    using Microsoft.Win32;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Setting RunInstaller to true makes this class discoverable by the installer tooling, which
    /// calls Install, Commit and the uninstall hooks on it.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    public class CustomActions :
    Installer
    {
        /// <summary>
        /// Gets an installation property from an install session
        /// </summary>
        /// <param name="hInstall">The installation handle passed to the custom action</param>
        /// <param name="szName">The property name</param>
        /// <param name="szValueBuf">The buffer to save the property value to</param>
        /// <param name="pchValueBuf">The size of the property value</param>
        /// <returns>The MSI error code</returns>
        [System.Runtime.InteropServices.DllImport("msi.dll", EntryPoint = "MsiGetProperty", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int MsiGetProperty(int hInstall, string szName, [System.Runtime.InteropServices.Out] System.Text.StringBuilder szValueBuf, ref int pchValueBuf);

        public CustomActions()
        {
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand)]
        public override void Install(System.Collections.IDictionary savedState)
        {
            base.Install(savedState);

            // Permissions are set only after the base installation has completed.
            XPPermissions.SetPermissionsIfXP();
        }

        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand)]
        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);

            // Only the connectionStrings section of VALRELIO.exe's configuration is encrypted. It needs
            // the "targetdir" parameter passed to the custom action; if that is missing,
            // Path.Combine throws.
            EncryptConfig.Instance.EncryptConfigSections(
                Path.Combine(Context.Parameters["targetdir"], "VALRELIO.exe"),
                new List<String> { "connectionStrings" }
            );
        }

        protected override void OnBeforeUninstall(System.Collections.IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);

            try
            {
                // A non-empty UpgradeCode parameter skips the whole transfer prompt, including
                // showing the code and deleting the files.
                if (String.IsNullOrEmpty(Context.Parameters["UpgradeCode"]))
                {
                    DialogResult dr = TopMostMessageBox.Show(
                        "Would you like to transfer your WMT License to a different computer?\n\nAn uninstall code will be shown.",
                        "IMPORTANT - Ridgeway's Test Platform",
                        MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        var valrelioAPPDATA = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VALRELIO");
                        var filesToDelete = new List<string>
                        {
                            Path.Combine(valrelioAPPDATA, "VALRELIO_Config.txt"),
                            Path.Combine(valrelioAPPDATA, "VALRELIO_Config2.txt"),
                            Path.Combine(valrelioAPPDATA, "VALRELIO_Config_Temp.txt")
                        };

                        // The code is shown before the files are deleted. ShowUninstallCode
                        // handles its own read errors and returns normally, so the deletion below
                        // still runs even when no code could be displayed.
                        ShowUninstallCode();

                        DeleteFiles(filesToDelete);
                    }
                }
            }
            catch (Exception ex)
            {
                // The text is the exception message, optionally followed by the inner message and
                // the stack trace. ShowError then prepends ex.Message again above this text.
                var sb = new StringBuilder(ex.Message);
                if(ex.InnerException != null && !String.IsNullOrEmpty(ex.InnerException.Message))
                {
                    sb.AppendLine(ex.InnerException.Message);
                }
                if(!String.IsNullOrEmpty(ex.StackTrace))
                {
                    sb.AppendLine(ex.StackTrace);
                }
                ErrorMsg.ShowError(ex, sb.ToString(), "Error in OnBeforeUninstall");
            }
        }

        /// <summary>
        /// Reads only the first line of the code file in the user's Personal (Documents) folder. An
        /// empty file makes ReadLine return null, which is shown as "0". A missing or unreadable
        /// file shows an error box and returns without showing any code.
        /// </summary>
        public void ShowUninstallCode()
        {
            var uninstallTxtPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
                "VALRELIO_UninstallCode.txt");
            StreamReader sr;
            string uninstallCode = "";

            try
            {
                using (sr = File.OpenText(uninstallTxtPath))
                {
                    uninstallCode = sr.ReadLine();
                    sr.Close();
                }

                if (uninstallCode == null)
                {
                    uninstallCode = "0";
                }
            }
            catch(Exception ex)
            {
                ErrorMsg.ShowError(ex, "Error reading from Uninstall Code File", "Error reading file");
                return;
            }

            TopMostMessageBox.Show(
                ("Uninstall Code: " + uninstallCode + "\n\nThis code has also been written to: " + uninstallTxtPath),
                "Uninstall Code",
                MessageBoxButtons.OK);
        }

        /// <summary>
        /// Each path is handled on its own. Missing files are skipped, and any failure is swallowed
        /// so that one bad file does not stop the rest from being deleted.
        /// </summary>
        private void DeleteFiles(List<string> filePaths)
        {
            foreach (var path in filePaths)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        // The read-only attribute is cleared first because File.Delete refuses to
                        // delete read-only files.
                        FileOperations.RemoveReadOnly(path);
                        File.Delete(path);
                    }
                }
                catch { /* Ignore. Cannot log in custom action. */ }
            }
        }

    }

    /// <summary>
    /// Uses a plain MessageBox, so unlike TopMostMessageBox these error dialogs have no topmost
    /// owner and can open behind the installer window.
    /// </summary>
    class ErrorMsg
    {
        public static void ShowError(String msg, String title)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowError(Exception ex, String msg, String title)
        {
            // The exception message comes first, then a blank line, then the caller's text.
            MessageBox.Show(ex.Message + "\n\n" + msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public static class TopMostMessageBox
    {
        /// <summary>
        /// Uses an empty title and only an OK button.
        /// </summary>
        public static DialogResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Uses the given title with only an OK button.
        /// </summary>
        public static DialogResult Show(string message, string title)
        {
            return Show(message, title, MessageBoxButtons.OK);
        }

        //create a hidden form and force it to the top, then pass it as the first arg to show() the msg box
        public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {

            Form topmostForm = new Form();
            topmostForm.Size = new Size(1, 1);
            topmostForm.StartPosition = FormStartPosition.Manual;
            Rectangle rect = SystemInformation.VirtualScreen;
            topmostForm.Location = new Point(rect.Bottom + 10, rect.Right + 10);
            topmostForm.Show();
            topmostForm.Focus();
            topmostForm.BringToFront();
            topmostForm.TopMost = true;
            // Passing the topmost form as the owner keeps the dialog above other windows. The call
            // blocks until the user answers.
            DialogResult result = System.Windows.Forms.MessageBox.Show(topmostForm, message, title, buttons);
            // The helper form is disposed only after the dialog closes, and the user's choice is
            // then returned.
            topmostForm.Dispose();
            return result;

        }
    }   
}
