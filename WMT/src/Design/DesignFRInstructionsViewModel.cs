/*
 * Design-time instructions model that shows the FR instructions image.
 */
using System.IO;
namespace WMT.Design
{
    public class DesignFRInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignFRInstructionsViewModel()
        {
            ImageUriString = Path.Combine(BaseInstructionsImagePath, "FRInstructions.png");
        }
    }
}
