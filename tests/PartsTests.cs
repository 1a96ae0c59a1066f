/*
 * Builds each scene component on bare game objects and drives it with the engine loop for some
 * seconds or one frame. It then checks the numbers left on transforms, materials, animators,
 * bodies and wheels. Each test starts from the base class's fresh engine and cleared PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Water;
using Xunit;

/// <summary>The scene parts, each on just the objects its component needs, run through the player loop.</summary>
public class PartsTests : Fresh
{
    [Fact]
    public void CheckpointSpinsTwentyDegreesASecondAboutZ()
    {
        GameObject point = new GameObject("P1");
        point.AddComponent<checkpoint_rotation>();
        EngineLoop.Run(1.5f);
        // At 20 degrees a second, 1.5 s gives 30 degrees, checked to two decimal places.
        Assert.Equal(30, point.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void WaterWaveOffsetWrapsEachPartIntoUnitRange()
    {
        GameObject water = new GameObject("Water");
        Material material = new Material();
        material.SetVector("WaveSpeed", new Vector4(3, 5, -1, 0.5f));
        material.SetFloat("_WaveScale", 1);
        water.AddComponent<Renderer>().sharedMaterial = material;
        water.AddComponent<WaterBasic>();
        EngineLoop.Run(10);
        Vector4 offset = material.GetVector("_WaveOffset");
        // Each expected part is its speed times 0.5, wrapped into [0, 1): 3→1.5→0.5, 5→2.5→0.5,
        // -1→-0.5→0.5 and 0.5→0.25. Rounding to two places keeps float drift from breaking the
        // match.
        Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.25f }, new[] { offset.x, offset.y, offset.z, offset.w }.Select(v => (float)System.Math.Round(v, 2)));
    }

    [Fact]
    public void PedestrianAnimatesTheTrafficAIAndStaysUpright()
    {
        GameObject walker = new GameObject("Pedestrian");
        walker.AddComponent<PedestrianController>();
        TSTrafficAI ai = walker.AddComponent<TSTrafficAI>();
        Rigidbody body = walker.AddComponent<Rigidbody>();
        Animator animator = walker.AddComponent<Animator>();
        EngineLoop.Run(0.1f);
        // Below top speed, the animator gets Speed 1 and Direction 0, and the body's rotation is
        // locked on all three axes.
        Assert.Equal(1, animator.GetFloat("Speed"));
        Assert.Equal(0, animator.GetFloat("Direction"));
        Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, body.constraints);

        body.velocity = new Vector3(0, 0, ai.topSpeed + 1);
        // Going faster than topSpeed with the constraints cleared shows that Speed drops to 0 and
        // that the lock is put back during the next run.
        body.constraints = RigidbodyConstraints.None;
        EngineLoop.Run(0.1f);
        Assert.Equal(0, animator.GetFloat("Speed"));
        Assert.NotEqual(RigidbodyConstraints.None, body.constraints);
    }

    [Fact]
    public void AntiRollBarPushesTheWheelsOppositeByTheirCompressionDifference()
    {
        TSAntiRollBar bar = new GameObject("TrafficCar").AddComponent<TSAntiRollBar>();
        bar.wheel1 = new GameObject("Wheel1").AddComponent<TSSimpleCar_Wheel>();
        bar.wheel2 = new GameObject("Wheel2").AddComponent<TSSimpleCar_Wheel>();
        bar.wheel1.compression = 0.6f;
        bar.wheel2.compression = 0.2f;
        EngineLoop.Frame();
        // A compression difference of 0.6 − 0.2 = 0.4 gives 2400, which is 6000 per unit here,
        // with equal and opposite signs on the two wheels.
        Assert.Equal(2400, bar.wheel1.AntiRollBarForce, 1);
        Assert.Equal(-2400, bar.wheel2.AntiRollBarForce, 1);
    }

    [Fact]
    public void PathShowsLinesBetweenConsecutiveChildrenOnly()
    {
        GameObject path = new GameObject("Path");
        path.AddComponent<PathShow>();
        for (int k = 1; k <= 3; k++)
        {
            GameObject node = new GameObject("Node" + k);
            node.transform.SetParent(path.transform);
            node.transform.position = new Vector3(k, 0, 0);
        }
        EngineLoop.DrawGizmos();
        // Only the captured Gizmos log lines count. Nodes at x = 1, 2, 3 give two segments and no
        // line from 3 back to 1.
        Assert.Equal(new[] { "Gizmos.DrawLine (1, 0, 0) (2, 0, 0)", "Gizmos.DrawLine (2, 0, 0) (3, 0, 0)" }, Log.Split('\n').Where(l => l.StartsWith("Gizmos")).Select(l => l.Trim()));
    }

    [Fact]
    public void PassengerWaitsThenWalksItsWaypointsAndCanReplay()
    {
        GameObject child = new GameObject("Child0");
        PassengerMoveAndSit walk = child.AddComponent<PassengerMoveAndSit>();
        walk.Waypoints = new[] { new Vector3(3, 0, 0), new Vector3(3, 0, 4) }.Select(p => new GameObject("Waypoint") { transform = { position = p } }.transform).ToArray();
        EngineLoop.Run(2);
        Assert.Equal(0, walk.CurWaypoint);
        Assert.Equal(0, child.transform.position.magnitude);

        walk.Speed = 1.5f;
        // At 1.5 a second, 2.2 s covers 3.3, which passes the first waypoint 3 away. The next 4
        // units take about 2.7 s, and the index then moves past the last waypoint to 2.
        EngineLoop.Run(2.2f);
        Assert.Equal(1, walk.CurWaypoint);
        EngineLoop.Run(3);
        Assert.Equal(2, walk.CurWaypoint);
        Assert.Equal(0, Vector3.Distance(child.transform.position, walk.Waypoints[1].position), 2);

        // Resetting the index replays the route: 0.5 s at 1.5 moves 0.75 back along z, away from
        // the second waypoint.
        walk.CurWaypoint = 0;
        EngineLoop.Run(0.5f);
        Assert.Equal(0, walk.CurWaypoint);
        Assert.True(Vector3.Distance(child.transform.position, walk.Waypoints[1].position) > 0.5f);
    }
}
