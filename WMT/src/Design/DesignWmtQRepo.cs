/*
 * Internal design-time IWmtQRepo. FindAll returns a new empty list on each call, and the save and
 * reset methods throw NotSupportedException, so it supplies no questions and accepts no writes.
 */
using System.Collections.Generic;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using WMT.Business;
using WMT.IBusiness;

using WMT.Properties;

namespace WMT.Design
{
    internal class DesignWmtQRepo : IWmtQRepo
    {
        #region IWmtQRepo Members

        public IList<WmtQ> FindAll()
        {
            return new List<WmtQ>();
        }

        public void RepositoryReset()
        {
            throw new System.NotSupportedException();
        }

        public void Save(WmtQ WmtQ)
        {
            throw new System.NotSupportedException();
        }

        public void SaveAll(IList<WmtQ> WmtQs)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
