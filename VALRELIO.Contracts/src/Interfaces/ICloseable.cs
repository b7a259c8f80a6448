/*
 * Contract for any object that can be closed through one Close call.
 */
namespace VALRELIO.Contracts.Interfaces
{
    public interface ICloseable
    {
        void Close();
    }
}
