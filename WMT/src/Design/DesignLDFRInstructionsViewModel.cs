/*
 * Shows the LDFR instructions image by appending its file name to the base path.
 */
namespace WMT.Design
{
    public class DesignLDFRInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignLDFRInstructionsViewModel()
        {
            ImageUriString = BaseInstructionsImagePath + "LDFRInstructions.png";
        }
    }
}
