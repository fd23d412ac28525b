/*
 * Creates and initializes the shared Models.AnimalTemplatesPool on the first GetTemplate call and
 * reuses that one instance for every later call, so no setup step is needed.
 */
using Assets.Scripts.Controllers.World.Spawn;

namespace Assets.Scripts.Models.FactoryManager
{
    // FactoryManager.AnimalTemplatesPool.GetTemplate: hands on to the one Models.AnimalTemplatesPool, which does the look-up.
    public static class AnimalTemplatesPool
    {
        private static Models.AnimalTemplatesPool _pool;

        public static AnimalTemplate GetTemplate(AnimalType animalType)
        {
            if (_pool == null)
            {
                _pool = new Models.AnimalTemplatesPool();
                _pool.Init();
            }

            return _pool.GetTemplate(animalType);
        }
    }
}
