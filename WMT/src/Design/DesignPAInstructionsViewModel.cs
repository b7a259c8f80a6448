/*
 * Design-time instructions model whose image is PAInstructions.png under the base instructions
 * image path.
 */
using VALRELIO.Contracts.Resources;

namespace WMT.Design
{
    public class DesignPAInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignPAInstructionsViewModel()
        {
            ImageUriString = BaseInstructionsImagePath + @"PAInstructions.png";
        }
    }
}
