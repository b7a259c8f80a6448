/*
 * Design-time model for the list presentation instructions screen, pointing ImageUriString at its
 * image in the base instructions folder.
 */
using System.IO;
namespace WMT.Design
{
    public class DesignListPresentationInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignListPresentationInstructionsViewModel()
        {
            ImageUriString = 
                Path.Combine(
                    BaseInstructionsImagePath, "ListPresentationInstructions.png");
        }
    }
}
