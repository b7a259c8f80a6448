/*
 * Marks an intrusion of the LDFR kind, adding nothing to WmtIntrusion.
 */
namespace VALRELIO.Contracts.Model
{
    public class WmtLDFRIntrusion : WmtIntrusion
    {
    }
}
