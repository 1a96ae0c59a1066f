using UnityEngine;

/// <summary>
/// Simple AntiRollBar example script. It counter acts the rolling force when going
/// sidewards, based on the suspension compression of the linked wheels.
/// </summary>
public class TSAntiRollBar : MonoBehaviour
{
    /// <summary>
    /// The wheels on which the anti roll should be applied.
    /// </summary>
    public TSSimpleCar_Wheel wheel1, wheel2;

    /// <summary>
    /// Koefficient of how strong the counter force should be.
    /// </summary>
    public float coefficient = 6000;


    private void FixedUpdate()
    {

        // Compressions of 0.6 and 0.2 at 6000 give 2400. Equal compression gives no force.
        float antiRollForce = (wheel1.compression - wheel2.compression) * coefficient;

        wheel1.AntiRollBarForce = antiRollForce;
        // Equal and opposite forces push the more compressed wheel's side up and pull the other
        // down.
        wheel2.AntiRollBarForce = -antiRollForce; 
    }
}
