/*
 * An instructions screen that adds nothing to its base view model.
 */
namespace WMT.ViewModel
{
    public class ListPresentationInstructionsViewModel : InstructionsViewModel
    {
        public ListPresentationInstructionsViewModel()
        {
        }
    }
}
