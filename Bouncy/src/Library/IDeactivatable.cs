/*
 * Lets an object be switched off through one call, as Shuriken is.
 */
namespace Bouncy.Library
{
    public interface IDeactivatable
    {
        void Deactivate();
    }
}
