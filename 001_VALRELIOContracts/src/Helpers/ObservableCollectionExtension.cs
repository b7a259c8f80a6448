using System.Collections.ObjectModel;
using System.Linq;

namespace VALRELIO.Contracts.Helpers
{
    public static class ObservableCollectionExtension
    {
        public static void Sort<T>(this ObservableCollection<T> collection) where T : System.IComparable
        {
            // snippet less efficient for collections < 500 items due to small size of collections
            //http://stackoverflow.com/questions/3678937/observablecollection-sorting

            var temp = collection.OrderBy(x => x).ToList();
            for (int i = 0; i < temp.Count(); i++)
            {
                collection.Move(collection.IndexOf(temp[i]), i);
            }

        }
    }
}
