using Assets.Scripts.Controllers.MainManagers.ModelsManager;

namespace Assets.Scripts.Models.FactoryManager
{
    // The producer templates of ModelsData are named as the ResourceProducerType members ("Tree", "WoodLogs").
    public static class ResourceProducerTemplatesPool
    {
        public static ProducerTemplate GetTemplate(ResourceProducerType producerType)
        {
            return ModelsData.ProducerTemplates[producerType.ToString()];
        }
    }
}
