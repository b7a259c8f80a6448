/*
 * Joins its arguments into one string for log messages. The result starts with ": ", each item is
 * followed by ", ", and null shows as "null". For example, (1, null) gives ": 1, null, ".
 */
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public static class LogHelper
    {
        /// <summary>
        /// A null array throws inside the loop and is caught, so the method returns only ": ".
        /// </summary>
        public static string GetStringFromList(params object[] list)
        {
            var termsList = ": "; //start with a colon to separate from message
            Log.Debug("START");

            try
            {
                foreach (var t in list)
                {
                    if (t != null)
                    {
                        termsList += t.ToString();
                    }
                    else
                    {
                        termsList += "null";
                    }

                    termsList += ", ";
                }
            }
            catch (System.Exception exMessage)
            {
                Log.Error("Error in GetStringFromList", exMessage);
            }
            Log.Debug("END");
            return termsList;
        }
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
