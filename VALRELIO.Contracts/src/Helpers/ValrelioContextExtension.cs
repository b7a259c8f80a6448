/*
 * Reloads a WmtResult by Id from the context and eagerly loads its responses, its oral subtest
 * scores with each score's subtest, both intrusion lists and its subtests.
 */
using System.Linq;
using VALRELIO.Contracts.Model;
using System.Data.Entity;

namespace VALRELIO.Contracts.Helpers
{
    public static class ValrelioContextExtension
    {
        public static WmtResult CompleteWmtResult(this ValrelioContext context, WmtResult result)
        {
            // Single throws unless exactly one stored row has the given Id, so the result passed
            // in must already exist in the database.
            return context.WmtResults.Where(wr => wr.Id == result.Id)
                            .Include(wr => wr.Responses)
                            .Include(wr => wr.OralSubtestScores)
                            .Include(wr => wr.FRIntrusions)
                            .Include(wr => wr.LDFRIntrusions)
                            .Include(wr => wr.Subtests)
                            .Include("OralSubtestScores.Subtest")
                            .Single();
        }
    }
}
