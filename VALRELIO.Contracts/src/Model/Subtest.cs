/*
 * Abstract subtest entity with an optional IsTwoPerItem flag, which may be null.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public abstract class Subtest : BaseEntity
    {
        public int Id { get; set; }
        public bool? IsTwoPerItem { get; set; }

    }
}
