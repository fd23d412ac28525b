/*
 * Objects that need the GameManager handed to them through Init.
 */
namespace Assets.Scripts.Controllers.World.Base
{
    public interface IInitializable
    {
        void Init(GameManager gameManager);
    }
}
