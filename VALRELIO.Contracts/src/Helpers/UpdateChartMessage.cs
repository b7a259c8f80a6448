/*
 * Empty message type; an instance carries no data beyond its type.
 */
namespace VALRELIO.Contracts.Helpers
{
    public class UpdateChartMessage
    {
        public UpdateChartMessage()
        {
        }
    }
}
