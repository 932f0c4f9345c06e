/*
 * Empty internal entity type with only the int-keyed domain object base.
 */
namespace Torvavel.Solar.DatCom.Database.Domain
{
    class DBProfileSettings : DomainObject<int>
    {

    }
}
