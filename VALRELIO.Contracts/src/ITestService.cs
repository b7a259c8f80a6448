/*
 * Contract for a service that supplies a TestObject when asked.
 */
namespace VALRELIO.Contracts
{
    public interface ITestService
    {
        TestObject GetTestObject();
    }
}
