/*
 * Fetch, add and update WmtResult records. No delete is declared.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    public interface ITestAdminService
    {
        WmtResult GetById(int id);
        void Add(WmtResult obj);
        void Update(WmtResult obj);
    }
}
