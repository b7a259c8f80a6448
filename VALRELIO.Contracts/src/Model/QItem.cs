/*
 * Abstract entity with one string, Item, which ImageUri uses as the image file name.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model

{
    public abstract class QItem : BaseEntity
    {
        public int Id { get; set; }

        public string Item { get; set; }
    }
}
