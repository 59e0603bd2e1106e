/*
 * Checks how a guard follows its patrol curve: either the default square from Scenes.Guard or
 * points given by the test, open or closed, forward or counterClockwise, at a chosen patrolSpeed.
 * The Guard helper sets all of these before activating the object, so the guard starts its first
 * frame with them. Frames are then stepped, and the distance along the curve, the position, the
 * facing and the Animator's state and flags are compared with expected values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PatrolTests : GameTest
{
    /// <summary>The example's guard on its square of side 8 from the origin, stepping 0.2 along it each frame.</summary>
    static RobotEnemy Guard(bool closed, bool counterClockwise = false, float patrolSpeed = 50, params Vector3[] points)
    {
        GameObject guard = Scenes.Guard(Vector3.zero);
        RobotEnemy robot = guard.GetComponent<RobotEnemy>();
        if (points.Length > 0)
            robot.curve.Points = points;
        robot.curve.Closed = closed;
        robot.counterClockwise = counterClockwise;
        robot.patrolSpeed = patrolSpeed;
        guard.SetActive(true);
        return robot;
    }

    [Fact]
    public void TheGuardPatrolsItsCurveAndLooksAroundAtAVertex()
    {
        RobotEnemy guard = Guard(true, false, 5);
        Animator animator = guard.GetComponent<Animator>();
        // Steps until the Animator enters LookAround, for at most 500 frames. The guard must then
        // stand at the square's next vertex, (8,0,0). After 2.1 more seconds it is back in Patrol
        // and has moved up the next side to a z between 1.5 and 2.5.
        for (int frame = 0; frame < 500 && animator.currentState != "LookAround"; frame++)
            EngineHost.Step();
        Assert.True(Vector3.Distance(new Vector3(8, 0, 0), guard.transform.position) < 0.05f);
        Assert.True(guard.GetComponent<LookAround>().enabled);
        EngineHost.Run(2.1f);
        Assert.Equal("Patrol", animator.currentState);
        Assert.False(guard.GetComponent<LookAround>().enabled);
        Assert.Equal(8f, guard.transform.position.x, 3);
        Assert.InRange(guard.transform.position.z, 1.5f, 2.5f);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnOpenCurveTurnsBackAtItsEndAndAgainAtItsStart(bool counterClockwise)
    {
        RobotEnemy guard = Guard(false, counterClockwise, 5, Vector3.zero, new Vector3(2, 0, 0));
        List<float> distances = new List<float>();
        for (int frame = 0; frame < 400; frame++)
        {
            EngineHost.Step();
            distances.Add(guard.currentDistanceAlongCurve);
        }
        // Finds the first frame near the far end, at a distance above 1.98, then the first later
        // frame near the start, below 0.02. It then checks that the distance rises past 1 again,
        // which shows the guard turned at both ends.
        int end = distances.FindIndex(d => d > 1.98f);
        int start = distances.FindIndex(end, d => d < 0.02f);
        Assert.True(end > 0 && start > end && distances.FindIndex(start, d => d > 1) > start);
    }

    [Theory]
    [InlineData(false, 170, 2f, 2f, 0f)]
    [InlineData(true, 10, 30f, 0f, 2f)]
    public void AClosedCurveWrapsPastItsEndEitherWay(bool counterClockwise, int frames, float distance, float x, float z)
    {
        // On the closed square of perimeter 32 at 0.2 per frame, 170 frames cover 34, which wraps
        // to a distance of 2 at (2,0,0). Ten frames backward cover 2 in the other direction, which
        // gives a distance of 30 and the point (0,0,2).
        RobotEnemy guard = Guard(true, counterClockwise);
        for (int frame = 0; frame < frames; frame++)
            EngineHost.Step();
        Assert.Equal(distance, guard.currentDistanceAlongCurve, 2);
        Assert.True(Vector3.Distance(new Vector3(x, 0, z), guard.transform.position) < 0.01f);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACounterClockwiseGuardWalksAndFacesBackward(bool closed)
    {
        // Whether the curve is open or closed, after 0.6 s the guard must be at x -0.6 and face
        // nearly along -x, with forward.x below -0.9.
        RobotEnemy guard = Guard(closed, true, 5, new Vector3(-4, 0, 0), new Vector3(4, 0, 0), new Vector3(4, 0, 8), new Vector3(-4, 0, 8));
        EngineHost.Run(0.6f);
        Assert.Equal(-0.6f, guard.transform.position.x, 2);
        Assert.True(guard.transform.forward.x < -0.9f);
    }

    [Fact]
    public void ReachedCurveVertexIsSetForOneFrameNotWhileTheGuardLingers()
    {
        // At speed 0 the guard stays on its vertex, yet the flag is true only after the first
        // frame and false after the second.
        RobotEnemy guard = Guard(true, false, 0);
        EngineHost.Step();
        Assert.True(guard.GetComponent<Animator>().GetBool("ReachedCurveVertex"));
        EngineHost.Step();
        Assert.False(guard.GetComponent<Animator>().GetBool("ReachedCurveVertex"));
    }
}
