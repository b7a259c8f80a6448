/*
 * On Windows XP, grants Read access on the machine key store folder under the common application
 * data folder to authenticated users, built-in users, the current user and everyone.
 * SetPermissionsIfXP checks the OS name and calls the private worker. The worker picks the folder
 * and adds the rules one identity at a time, logging any error rather than passing it on.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace VALRELIO.Contracts.Helpers
{
    public static class XPPermissions
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool SetPermissionsIfXP()
        {
            // The result tells whether the OS matched, not whether the permissions were applied.
            if (OSVersionInfo.GetOSVersionInfo().Name == "Windows XP")
            {
                SetXPCryptoFolderPermissions();
                return true;
            }

            return false;
        }

        private static void SetXPCryptoFolderPermissions()
        {
            var originalPublicKeyName = "RSA";
            var copyPublicKeyName = "Copy of RSA";
            var microsoftFolder = "Microsoft";
            var cryptoFolder = "Crypto";
            var machineKeysFolder = "MachineKeys";

            try
            {
                // Relative path Microsoft\Crypto\RSA\MachineKeys, and its "Copy of RSA" sibling
                // below, each joined to CommonApplicationData next.
                var pathToMachineKeysOriginal = Path.Combine(microsoftFolder, cryptoFolder, originalPublicKeyName, machineKeysFolder);
                var pathToMachineKeysCopy = Path.Combine(microsoftFolder, cryptoFolder, copyPublicKeyName, machineKeysFolder);

                var pathToMachineKeysOriginalFull =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), pathToMachineKeysOriginal);
                var pathToMachineKeysCopyFull = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), pathToMachineKeysCopy);

                // Prefers the RSA folder; if it is missing the copy's folder is used, and if that
                // is missing too the check below does nothing.
                var pathToMachineKeys = Directory.Exists(pathToMachineKeysOriginalFull) ? pathToMachineKeysOriginalFull : pathToMachineKeysCopyFull;

                if ((!string.IsNullOrEmpty(pathToMachineKeys)) && Directory.Exists(pathToMachineKeys))
                {
                    var ids = new List<SecurityIdentifier>();

                    ids.Add(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null));
                    ids.Add(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null));
                    ids.Add(WindowsIdentity.GetCurrent().User); //current user
                    ids.Add(new SecurityIdentifier(WellKnownSidType.WorldSid, null));

                    foreach (var id in ids)
                    {
                        try
                        {
                            // Two Read rules per identity: one inherited by subfolders and one by
                            // files, each also applying to the folder itself since
                            // PropagationFlags is None.
                            var directoryAccessRule = new FileSystemAccessRule(id, FileSystemRights.Read, InheritanceFlags.ContainerInherit, PropagationFlags.None,
                                AccessControlType.Allow);
                            var fileAccessRule = new FileSystemAccessRule(id, FileSystemRights.Read, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow);
                            
                            // The ACL is read fresh for each identity, so each pass adds to what
                            // the previous pass wrote; a failure for one identity is logged and
                            // the rest still run.
                            var directorySecurity = Directory.GetAccessControl(pathToMachineKeys);

                            directorySecurity.AddAccessRule(directoryAccessRule);
                            directorySecurity.AddAccessRule(fileAccessRule);

                            Directory.SetAccessControl(pathToMachineKeys, directorySecurity);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error setting access control", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error in SetXP Crypto Folder Permissions", ex);
            }
        }
    }
}
