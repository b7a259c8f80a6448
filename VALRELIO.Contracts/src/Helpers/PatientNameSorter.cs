/*
 * Orders Patient objects by last name, then first name, using string.Compare, after the shared
 * check has ordered any pair that involves a non-Patient.
 */
using VALRELIO.Contracts.Model;
using System.Collections;

namespace VALRELIO.Contracts.Helpers
{
    public class PatientNameSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            int? nonPatientObjectComp = PatientCustomSorter.CheckForNonPatientObjects(x, y);
            if (nonPatientObjectComp != null)
            {
                return (int)nonPatientObjectComp;
            }

            Patient patX = x as Patient;
            Patient patY = y as Patient;

            // string.Compare ranks null before any string, so a Patient with a null last name
            // sorts ahead of named ones.
            int compareLastNames = string.Compare(patX.LastName, patY.LastName);
            if (compareLastNames != 0)
            {
                return compareLastNames;
            }
            else
            {
                return string.Compare(patX.FirstName, patY.FirstName);
            }
        }
    }
}
