/*
 * An Intrusion linked to the WmtResult it belongs to.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace VALRELIO.Contracts.Model
{
    public abstract class WmtIntrusion : Intrusion
    {
        public virtual WmtResult WmtResult {get; set;}
    }
}
