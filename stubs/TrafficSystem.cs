// Stand-ins for the traffic system package (TSTrafficAI, TSSimpleCar_Wheel), written from the game's
// callers. The AI driver follows no lane or route: it drives at full throttle below its top speed
// and brakes fully above it. The wheel physics that would set and use the wheel's values is the
// engine's and is not rebuilt.
using System;
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public delegate void GetCarSpeedDelegate(out float speed);

    /// <summary>Reads the current speed from whatever the AI drives.</summary>
    public GetCarSpeedDelegate UpdateCarSpeed;
    /// <summary>Receives steering, brake, throttle and whether the car is upside down.</summary>
    public Action<float, float, float, bool> OnUpdateAI;
    public float topSpeed = 1.5f;

    void Update()
    {
        float speed = 0;
        UpdateCarSpeed?.Invoke(out speed);
        OnUpdateAI?.Invoke(0, speed > topSpeed ? 1 : 0, speed < topSpeed ? 1 : 0, false);
    }
}

public class TSSimpleCar_Wheel : MonoBehaviour
{
    public float compression;
    public float AntiRollBarForce;
}
