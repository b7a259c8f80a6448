/*
 * Abstract entity that pairs a Word with a Count. Both properties are assigned through Set, and
 * the PropertyName constants hold the property names as strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts.Model
{
    public abstract class Intrusion : BaseEntity
    {
        public int Id { get; set; }

        public const string WordPropertyName = "Word";
        private string _word;
        public string Word
        {
            get { return _word; }
            set { Set(() => Word, ref _word, value); }
        }

        public const string CountPropertyName = "Count";
        private int _count;
        public int Count
        {
            get { return _count; }
            set { Set(() => Count, ref _count, value); }
        }
    }
}
