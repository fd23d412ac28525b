/*
 * Weather states Starting and Stopped, with None as the zero default.
 */
namespace Assets.Scripts.Controllers.World.Wheather
{
    public enum WeatherStatus
    {
        None,
        Starting,
        Stopped
    }
}
