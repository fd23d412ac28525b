namespace Assets.Scripts.Controllers.Aanlytics
{
    /// <summary>
    /// Adapter of an analytics system
    /// </summary>
    public interface IAnalyticsAdapter
    {
        bool PrepareAnalyticsSystem();

        void StartSession();

        void LogEvent(string category, string action, string label, long value);

        void LogScreen(string screenName);
    }
}
