/*
 * Implements the question repository contract with no backing store: reads yield nothing, and
 * every write or reset throws NotSupportedException.
 */
using System.Collections.Generic;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using WMT.IBusiness;

using WMT.Properties;

namespace WMT.Business
{
    /// <summary>
    /// WMT specific repo for the questions used in the test
    /// </summary>
    public class WmtQRepo : IWmtQRepo
    {
        private IList<WmtQ> _wmtQStore;
        private readonly string _dataFile;

        #region Implementation of IWmtQRepo

        public WmtQRepo()
        {
        }

        public void SaveAll(IList<WmtQ> WmtQs)
        {
            throw new System.NotSupportedException();
        }

        public void Save(WmtQ WmtQ)
        {
            throw new System.NotSupportedException();
        }

        public IList<WmtQ> FindAll()
        {
            // A new empty list on each call, so callers that add to it do not affect later calls.
            return new List<WmtQ>();
        }

        public void RepositoryReset()
        {
            throw new System.NotSupportedException();
        }

        #endregion



    }
}
