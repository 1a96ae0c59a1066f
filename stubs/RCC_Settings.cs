// Stand-in for the car controller package's settings (RCC_Settings): the two steering switches the
// game sets. The car controller that would read them is not rebuilt.
public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public bool useSteeringWheelForSteering, useAccelerometerForSteering;
}
