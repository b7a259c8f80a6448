/*
 * Internal contract with a write-only base folder and a read-only image path.
 */
namespace VALRELIO.Contracts.Interfaces
{
    interface ILanguageImage
    {
        string BaseFolder { set; }
        string ImagePath { get; }
    }
}
