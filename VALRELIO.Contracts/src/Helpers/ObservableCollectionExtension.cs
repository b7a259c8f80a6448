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
                // Searched from i, so a copy of a repeated item already placed before i is left there
                collection.Move(collection.ToList().IndexOf(temp[i], i), i);
            }

        }
    }
}
