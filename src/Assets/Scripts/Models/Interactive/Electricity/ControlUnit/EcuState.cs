/*
 * Control unit states: None, short of fuel, short of power, or working.
 */
namespace Assets.Scripts.Models.Interactive.Electricity.ControlUnit
{
    public enum EcuState
    {
        None,
        NotEnoughFuel,
        NotEnoughPower,
        Working
    }
}
