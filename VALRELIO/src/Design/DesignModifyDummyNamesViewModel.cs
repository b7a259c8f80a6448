/*
 * Fills a plain List<string> of dummy names in the constructor with repeated copies of one
 * identical string, so every entry is a duplicate.
 */
using System.Collections.Generic;

namespace VALRELIO.Design
{
    public class DesignModifyDummyNamesViewModel
    {
        public List<string> DummyNames { get; set; }
        public DesignModifyDummyNamesViewModel()
        {
            DummyNames = new List<string>{"awef", "awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef","awef"};
        }
    }
}
