/*
 * Copies a file to the first free name made by inserting -(n) before its extension.
 */
using System;
using System.IO;
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public class Utilities
    {
        public static void RenameFileToAppended(string existingBackup)
        {
            if (File.Exists(existingBackup))
            {
                var dstNext = existingBackup;
                int count = 0;
                while (File.Exists(dstNext))
                {
                    count++;
                    // Always built from the original name: "backup.sdf" tries "backup-(1).sdf",
                    // then "backup-(2).sdf".
                    dstNext = existingBackup.Insert(existingBackup.Length - Path.GetExtension(existingBackup).Length, "-(" + count + ")");
                }
                File.Copy(existingBackup, dstNext);
            }
        }
    }
}
