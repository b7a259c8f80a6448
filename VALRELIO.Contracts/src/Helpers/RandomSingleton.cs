using System;
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// One shared Random, so values drawn in quick succession differ.
    /// </summary>
    public static class RandomSingleton
    {
        private static readonly Random _instance = new Random();

        public static Random Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// A random member of the enum; the first member (NoSelection) only if includeFirst.
        /// </summary>
        public static T GetRandomEnum<T>(bool includeFirst)
        {
            var values = (T[])Enum.GetValues(typeof(T));
            return values[Instance.Next(includeFirst ? 0 : 1, values.Length)];
        }

        /// <summary>
        /// A random item of the list; "please specify" items only if includeSpecify, or if the list
        /// has nothing else.
        /// </summary>
        public static T GetRandomDiagnosis<T>(IList<T> diagnoses, bool includeSpecify) where T : DiagnosisBase
        {
            var choices = includeSpecify ? diagnoses.ToList() : diagnoses.Where(d => !d.IsSpecify).ToList();
            if (choices.Count == 0)
                choices = diagnoses.ToList();
            return choices[Instance.Next(choices.Count)];
        }

        public static bool GetRandomBool()
        {
            return Instance.Next(2) == 1;
        }
    }
}
