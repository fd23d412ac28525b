/*
 * Names of the reference data sets. SaveLoadManager reads SaveGameTest as the save when
 * HaveSavedGameForDebug is set.
 */
namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public enum ReferencesNames
    {
        Paths,
        MoneyShop,
        Items,
        PlayerInitialData,
        TestConfiguration,
        ProducerTemplates,
        PlantsData,
        GameSettingsPresets,
        GameWorldTimeData,
        DailyBonus,
        Animals,
        BaseBuildings,
        PlayerStats,
        SaveGameTest
    }
}
