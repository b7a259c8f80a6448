/*
 * Design-time instructions model that points the shared instructions image at the DR picture.
 */
using System.IO;
namespace WMT.Design
{
    public class DesignDRInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignDRInstructionsViewModel()
        {
            ImageUriString = Path.Combine(BaseInstructionsImagePath, "DRInstructions.png");
        }
    }
}
