/*
 * Shows the IR instructions image; plain concatenation works because the base path ends in a
 * backslash.
 */
namespace WMT.Design
{
    public class DesignIRInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignIRInstructionsViewModel()
        {
            ImageUriString = BaseInstructionsImagePath + "IRInstructions.png";
        }
    }
}
