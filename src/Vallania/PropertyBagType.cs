/*
 * Names the three property bags: driver, queue and user.
 */
namespace Vallania
{
    public enum PropertyBagType
    {
        Driver,
        Queue,
        User,
    }
}
