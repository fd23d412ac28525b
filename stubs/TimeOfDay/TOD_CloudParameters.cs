// Stand-in for Time of Day's TOD_CloudParameters (written from the game's calls, not the product's code).
[System.Serializable]
public class TOD_CloudParameters
{
    public float Brightness = 1f;
    public float Coverage;
    public float Opacity = 1f;
    public float Size = 1f;
}
