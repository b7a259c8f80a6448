/*
 * Entity holding only an Id and no other data.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public class Response : BaseEntity
    {
        public int Id { get; set; }
    }
}
