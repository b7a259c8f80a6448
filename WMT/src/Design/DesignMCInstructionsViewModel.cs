/*
 * Design-time instructions model whose image is MCInstructions.png under the base instructions
 * image path.
 */
using VALRELIO.Contracts.Resources;

namespace WMT.Design
{
    public class DesignMCInstructionsViewModel : DesignInstructionsViewModel
    {
        public DesignMCInstructionsViewModel()
        {
            ImageUriString = BaseInstructionsImagePath + @"MCInstructions.png";
        }
    }
}
