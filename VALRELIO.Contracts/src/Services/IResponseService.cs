using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    public interface IResponseService<T> : IDataService<T> where T : Response
    {
    }
}
