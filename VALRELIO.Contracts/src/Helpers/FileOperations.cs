using System;
using System.IO;
using System.Reflection;
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public class FileOperations
    {
        /// <summary>
        /// Check for the file and if present, remove the readonly attribute
        /// </summary>
        /// <param name="filepath"></param>
        public static void RemoveReadOnly(string filepath)
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");

            try
            {
                if (File.Exists(filepath))
                {
                    // Clears only the ReadOnly bit and keeps the other attributes. A missing file
                    // is skipped silently. Errors are logged, not thrown, and the DONE line is
                    // logged either way.
                    File.SetAttributes(filepath, File.GetAttributes(filepath) & ~FileAttributes.ReadOnly);
                }
            }
            catch (Exception exMessage)
            {
                Log.Error(string.Format("\n\nError removing read-only attribute of file: {0}", filepath), exMessage);
            }
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " DONE - ");
        }

        public static void DeleteConfigFiles()
        {
        }

        #region FileDirectory related methods

        /// <summary>
        /// method to check whether the given folder exists or not
        /// </summary>
        /// <param name="sDirName">folder to be checked</param>
        /// <returns>true /false true-if folder exists, false-if not exists or nay other error is there</returns>
        public static bool DirExists(string sDirName)
        {
            try
            {
                // Any exception yields false, so false means either absent or not checkable.
                return Directory.Exists(sDirName);
            }
            catch (Exception)
            {
                return false;
            }
        }


        #endregion

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
