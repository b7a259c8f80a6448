/*
 * Contract for saving, listing and resetting the question store of the test.
 */
using System.Collections.Generic;
using VALRELIO.Contracts.Model;

namespace WMT.IBusiness
{
    public interface IWmtQRepo
    {
        void SaveAll(IList<WmtQ> WmtQs);
        void Save(WmtQ WmtQ);
        IList<WmtQ> FindAll();
        void RepositoryReset();
    }
}
