/*
 * LINQ helpers for random selection, conversion to ObservableCollection, cloned copies and
 * ordering whose direction is set by a flag. Randomness comes from ordering by keys drawn from
 * RandomSingleton, and every random picker goes through the private Shuffle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;

namespace VALRELIO.Contracts.Helpers
{
    public static class EnumerableExtension
    {
        public static T PickRandom<T>(this IEnumerable<T> source)
        {
            // Single throws on an empty source, because Take(1) then yields nothing.
            return source.PickRandom<T>(1).Single();
        }
        public static IEnumerable<T> PickRandom<T>(this IEnumerable<T> source, int count)
        {
            // A count larger than the source yields every element, shuffled; zero or less yields
            // none.
            return source.Shuffle().Take<T>(count);
        }

        private static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
        {
            // OrderBy is deferred, so the keys are drawn again each time the result is enumerated,
            // giving a new order every time.
            return source.OrderBy<T, int>((x) => RandomSingleton.Instance.Next());
        }

        public static List<T> ShuffleToList<T>(this IEnumerable<T> source)
        {
            return source.Shuffle().ToList();
        }

        /// <summary>
        /// This turns any IEnumerable<T> into an ObservableCollection<T>
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumeration)
        {
            return new ObservableCollection<T>(enumeration);
        }

        /// <summary>
        /// this copies an IEnumerable<T> into a new ObservableCollection<T>
        /// </summary>
        public static ObservableCollection<T> DeepCopy<T>(this IEnumerable<T> list) where T : System.ICloneable
        {
            return new ObservableCollection<T>(list.Select(x => x.Clone()).Cast<T>());
        }

        public static System.Linq.IOrderedEnumerable<TSource> OrderByDirection<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, bool descending)
        {
            return descending ? source.OrderByDescending(keySelector) : source.OrderBy(keySelector);
        }
    }
}
