/*
 * Full subtest name enum, with ImmediateRecognition as its only member.
 */
namespace VALRELIO.Contracts.Model
{
    public enum WmtFullSubtestNames
    {
        ImmediateRecognition
    }
}
