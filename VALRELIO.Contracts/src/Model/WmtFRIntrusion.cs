/*
 * Marks an intrusion of the FR kind, adding nothing to WmtIntrusion.
 */
namespace VALRELIO.Contracts.Model
{
    public class WmtFRIntrusion : WmtIntrusion
    {
    }
}
