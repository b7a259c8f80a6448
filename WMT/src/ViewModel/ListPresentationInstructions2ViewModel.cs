/*
 * An instructions screen that adds nothing to its base view model.
 */
namespace WMT.ViewModel
{
    public class ListPresentationInstructions2ViewModel : InstructionsViewModel
    {
        public ListPresentationInstructions2ViewModel()
        {
        }
    }
}
