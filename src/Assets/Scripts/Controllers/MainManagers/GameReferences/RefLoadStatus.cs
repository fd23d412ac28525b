/*
 * Stages and outcomes of loading the reference data, ending in written files, failure or abort.
 */
namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public enum RefLoadStatus
    {
        None,
        LoadingRefsInfo,
        RefsFileLoaded,
        RefsFileWritten,
        RefsLoadFailed,
        Abort
    }
}
