/*
 * Abstract entity whose only data is the Language it belongs to.
 */
namespace VALRELIO.Contracts.Model
{
    public abstract class LanguageImages : BaseEntity
    {
        public Language Language { get; set; }
    }
}
