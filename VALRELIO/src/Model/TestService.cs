using VALRELIO.Contracts;

namespace VALRELIO.Model
{
    public class TestService : ITestService
    {
        public TestObject GetTestObject()
        {
            // Every call returns a new object holding the same fixed values.
            return new TestObject{Property1 = "Prop1", Property2 = 2};
        }
    }
}
