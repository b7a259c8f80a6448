/*
 * Role names, with Admin as the only member.
 */
namespace VALRELIO.Contracts.Model
{
    public enum RoleName
    {
        Admin
    }
}
