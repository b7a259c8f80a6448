/*
 * Design-time model for the second list presentation instructions screen, joining the base
 * instructions folder with its image file.
 */
using System.IO;

namespace WMT.Design
{
    public class DesignListPresentationInstructions2ViewModel : DesignInstructionsViewModel
    {
        public DesignListPresentationInstructions2ViewModel()
        {
            ImageUriString =
                Path.Combine(
                    BaseInstructionsImagePath, "ListPresentationInstructions2.png");
        }
    }
}
