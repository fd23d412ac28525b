/*
 * Objects that have a separate action for a long tap.
 */
namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface ILongTapInteractive
    {
        void ByLongTapUse();
    }
}
