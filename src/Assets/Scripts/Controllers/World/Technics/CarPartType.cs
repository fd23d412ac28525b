/*
 * Parts of a car, from the body and its fluids to the four wheels; Body is the zero value.
 */
namespace Assets.Scripts.Controllers.World.Technics
{
    public enum CarPartType
    {
        Body,
        Oil,
        Belts,
        SparkPlugs,
        Gasoline,
        FrontLeftWheel,
        FrontRightWheel,
        RearLeftWheel,
        RearRightWheel
    }
}
