/*
 * Holds pre-checks shared by the patient comparers. Each check returns a result when the pair can
 * be ordered without comparing names or dates, or null to tell the caller to go on comparing.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class PatientCustomSorter
    {
        /// <summary>
        /// A Patient with both names set sorts after a non-Patient. A Patient missing either name
        /// ties with it, and two non-Patients tie. For example, (Patient with both names, string)
        /// gives 1.
        /// </summary>
        public static int? CheckForNonPatientObjects(object x, object y)
        {
            Patient patX = x as Patient;
            Patient patY = y as Patient;

            if (patX == null && patY == null)
            {
                return 0;
            }

            if (patX != null && patY == null)
            {
                if (patX.LastName != null && patX.FirstName != null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            if (patX == null && patY != null)
            {
                if (patY.LastName != null && patY.FirstName != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            return null;
        }
        /// <summary>
        /// A patient whose result list is null or empty sorts after one with results, and two such
        /// patients tie. Null means both have results. Both arguments must be non-null, since
        /// WmtResults is read from each.
        /// </summary>
        public static int? CheckForNoTestResults(Patient x, Patient y)
        {
            var xWmtResultListIsNullOrEmpty = (x.WmtResults == null || x.WmtResults.Count == 0);
            var yWmtResultListIsNullOrEmpty = (y.WmtResults == null || y.WmtResults.Count == 0);

            if(xWmtResultListIsNullOrEmpty && yWmtResultListIsNullOrEmpty)
            {
                return 0;
            }
            if(xWmtResultListIsNullOrEmpty && !yWmtResultListIsNullOrEmpty)
            {
                return 1;
            }
            if(!xWmtResultListIsNullOrEmpty && yWmtResultListIsNullOrEmpty)
            {
                return -1;
            }

            return null;
        }
    }
}
