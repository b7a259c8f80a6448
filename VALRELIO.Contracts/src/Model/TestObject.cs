/*
 * A plain class that holds one string property and one integer property, with no change
 * notification.
 */
using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts
{
    public class TestObject
    {
        public string Property1 { get; set; }
        public int Property2 { get; set; }
    }
}
