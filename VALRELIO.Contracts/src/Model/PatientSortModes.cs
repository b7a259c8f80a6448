/*
 * Orders for sorting patients: latest test date, first test date, or last name.
 */
namespace VALRELIO.Contracts.Model
{
    public enum PatientSortModes
    {
        LatestTestDate,
        FirstTestDate,
        LastName
    }
}
