/*
 * Orders patients by test date in a direction set by IsLatestLast. The shared checks first order
 * non-Patient pairs and patients without results. Each remaining patient is represented by the
 * first result after OrderByDirection sorts its results on TestDate, and those dates are then
 * compared ascending or descending.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Contracts.Model;
using System.Collections;

namespace VALRELIO.Contracts.Helpers
{
    public class PatientTestDateSorter : IComparer
    {
        public bool IsLatestLast { get; set; }

        public PatientTestDateSorter(bool isLatestLast)
        {
            IsLatestLast = isLatestLast;
        }

        public int Compare(object x, object y)
        {
            int? nonPatientObjectComp = PatientCustomSorter.CheckForNonPatientObjects(x, y);
            if (nonPatientObjectComp != null)
            {
                return (int)nonPatientObjectComp;
            }

            Patient patX = x as Patient;
            Patient patY = y as Patient;

            int? noTestResultsComp = PatientCustomSorter.CheckForNoTestResults(patX, patY);
            if (noTestResultsComp != null)
            {
                return (int)noTestResultsComp;
            }
                
            // CheckForNoTestResults has already ruled out empty lists, so FirstOrDefault finds an
            // element here.
            var latestTestX = EnumerableExtension.OrderByDirection(patX.WmtResults, wr => wr.TestDate,
                            IsLatestLast).FirstOrDefault();

            var latestTestY = EnumerableExtension.OrderByDirection(patY.WmtResults, wr => wr.TestDate,
                            IsLatestLast).FirstOrDefault();

            // With IsLatestLast true, the earlier date sorts first; with false, the later one
            // does, and equal dates tie. For example, day 1 against day 10 gives -1 when true and
            // 1 when false.
            if (IsLatestLast)
            {
                if (latestTestX.TestDate < latestTestY.TestDate) { return -1; }
                if (latestTestX.TestDate > latestTestY.TestDate) { return 1; }
            }
            else
            {
                if (latestTestX.TestDate > latestTestY.TestDate) { return -1; }
                if (latestTestX.TestDate < latestTestY.TestDate) { return 1; }
            }
            
            return 0;
        }
    }
}
