// Stand-in for Time of Day's TOD_Sky (written from the game's calls, not the product's code).
// Holds the sky settings the game sets; the sun is up from 6 to 18 o'clock.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_DayParameters Day = new TOD_DayParameters();
    public TOD_NightParameters Night = new TOD_NightParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public Color FogColor = Color.gray;

    public bool IsDay => Cycle.Hour >= 6f && Cycle.Hour < 18f;

    public bool IsNight => !IsDay;
}
