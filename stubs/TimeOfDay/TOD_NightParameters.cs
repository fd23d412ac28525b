// Stand-in for Time of Day's TOD_NightParameters (written from the game's calls, not the product's code).
[System.Serializable]
public class TOD_NightParameters
{
    public float LightIntensity = 0.1f;
}
