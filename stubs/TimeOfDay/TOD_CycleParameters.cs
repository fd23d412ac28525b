// Stand-in for Time of Day's TOD_CycleParameters (written from the game's calls, not the product's code).
[System.Serializable]
public class TOD_CycleParameters
{
    public float Hour = 12f;
}
