/*
 * Entity holding a number, QNum, and ordered by it. Against null or a non-Q argument, CompareTo
 * returns 1, so this one sorts after.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts.Model
{
    public class Q : BaseEntity, IComparable<Q>, IComparable
    {
        public int Id { get; set; }

        public const string QNumPropertyName = "QNum";
        private int _qNum;
        public int QNum
        {
            get { return _qNum; }
            set { Set(() => QNum, ref _qNum, value); }
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            return CompareTo(obj as Q);
        }

        public int CompareTo(Q other)
        {
            if (other == null) return 1;
            return _qNum.CompareTo(other._qNum);
        }

    }

}
