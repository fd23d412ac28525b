/*
 * Resource producer types; Tree is first, so it is the zero value.
 */
namespace Assets.Scripts.Models
{
    public enum ResourceProducerType
    {
        Tree,
        WoodLogs
    }
}
