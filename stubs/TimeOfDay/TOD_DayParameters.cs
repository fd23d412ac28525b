// Stand-in for Time of Day's TOD_DayParameters (written from the game's calls, not the product's code).
[System.Serializable]
public class TOD_DayParameters
{
    public float LightIntensity = 1f;
}
