/*
 * Entity with no members of its own beyond BaseEntity.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public class Score : BaseEntity
    {


    }
}
