/*
 * Stores one applied version as four integer parts, with the time it was applied and a comment.
 * CompareTo checks it against a System.Version one part at a time and returns at the first part
 * that differs. ToString joins the parts with dots and leaves out trailing parts that are unset.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace VALRELIO.Contracts.Model
{
    [Serializable]
    [DebuggerDisplay("Major = {ValrelioMajor}, Minor = {ValrelioMinor}, Build = {ValrelioBuild}, Revision = {ValrelioRevision}")]
    public class DBVersion : BaseEntity, IComparable<Version>
    {
        public virtual int Id { get; set; }

        public virtual int ValrelioMajor { get; set; }
        public virtual int ValrelioMinor { get; set; }
        public virtual int ValrelioBuild { get; set; }
        public virtual int ValrelioRevision { get; set; }

        public virtual DateTime AppliedDate { get; set; }
        public virtual string Comment { get; set; }

        public virtual int CompareTo(System.Version other) //should not be null
        {
            int rslt = ValrelioMajor.CompareTo(other.Major);
            if(rslt != 0) return rslt;
            rslt = ValrelioMinor.CompareTo(other.Minor);
            if(rslt != 0) return rslt;
            if(other.Build == -1 || other.Revision == -1) return rslt;
            rslt = ValrelioBuild.CompareTo(other.Build);
            if(rslt != 0) return rslt;
            return ValrelioRevision.CompareTo(other.Revision);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ValrelioMajor);
            sb.Append(@".");
            sb.Append(ValrelioMinor);
            if(ValrelioBuild >= 0) {
                sb.Append(@".");
                sb.Append(ValrelioBuild);
                if(ValrelioRevision > 0) {
                    sb.Append(@".");
                    sb.Append(ValrelioRevision);
                }
            }
            return sb.ToString();
        }
    };
}
