/*
 * Builds one guard from Scenes.Guard with its Patrol turned off, places sphere bodies around it on
 * chosen layers, tags and trigger settings, and checks the guard's light and sound suspicion, the
 * cone's scale, the Animator floats and the EMP reaction. Each body carries both a Rigidbody and a
 * SphereCollider, because the physics stub reports a trigger pair only when one side has a body
 * and one side is a sphere.
 */
using HighlightingSystem;
using UnityEngine;
using Xunit;

public class DetectionTests : GameTest
{
    /// <summary>A standing guard at the origin facing +x, from the example's Level1.</summary>
    static RobotEnemy Guard()
    {
        GameObject guard = Scenes.Guard(Vector3.zero);
        guard.GetComponent<Patrol>().enabled = false;
        guard.SetActive(true);
        return guard.GetComponent<RobotEnemy>();
    }

    static GameObject Body(Vector3 position, int layer, string tag = "Untagged", bool isTrigger = false)
    {
        GameObject body = Make("Body", null, typeof(Rigidbody), typeof(SphereCollider));
        body.layer = layer;
        body.tag = tag;
        body.GetComponent<SphereCollider>().isTrigger = isTrigger;
        body.transform.position = position;
        body.SetActive(true);
        return body;
    }

    [Theory]
    [InlineData(0f, false, 1f)]
    [InlineData(10f, false, 0.5f)]
    [InlineData(0f, true, 0f)]
    public void LightSuspicionFallsOffWithTheAngleFromTheGuardsForwardAndWallsHideThePlayer(float degrees, bool behindWall, float expected)
    {
        RobotEnemy guard = Guard();
        if (behindWall)
        {
            GameObject wall = Make("Wall", null, typeof(BoxCollider));
            wall.transform.position = new Vector3(2.5f, 0, 0);
            wall.SetActive(true);
        }
        // Turning (5,0,0) about the vertical axis keeps every player 5 units from the guard, so
        // only the angle from +x changes: 0 degrees gives 1, 10 degrees gives 0.5. The wall at x
        // 2.5 lies on the straight line to the player at 0 degrees, which brings the level to 0.
        Body(Quaternion.Euler(0, -degrees, 0) * new Vector3(5, 0, 0), Scenes.PlayerLayer);
        EngineHost.Step();
        EngineHost.Step();
        Assert.Equal(expected, guard.lightSuspicionLevel, 3);
    }

    [Fact]
    public void ConeIsSizedFromItsLightAndBothSuspicionsReachTheAnimator()
    {
        RobotEnemy guard = Guard();
        Assert.Equal(1000f, Find<LightConeDetector>().transform.localScale.z, 2);
        Assert.Equal(30 * 700 * 10 / 357f, Find<LightConeDetector>().transform.localScale.x, 2);
        Body(new Vector3(4.5f, 0, 0), Scenes.PlayerSoundLayer);
        EngineHost.Step();
        EngineHost.Step();
        Animator animator = guard.GetComponent<Animator>();
        Assert.Equal(1f, animator.GetFloat("SuspicionLevelLight"), 3);
        // The sound value is expected to be 3 divided by the 4.5-unit distance, about 0.667. A
        // body at distance 2 in the next test would give 1.5, and that test expects it capped at
        // 1.
        Assert.Equal(3 / 4.5f, animator.GetFloat("SuspicionLevelSound"), 3);
    }

    [Fact]
    public void SoundSuspicionIsCappedAtOneAndOnlyHearsThePlayerSoundLayer()
    {
        RobotEnemy guard = Guard();
        // This body is on PlayerLayer rather than PlayerSoundLayer, so the guard must not hear it
        // even though it is only 4 units behind.
        Body(new Vector3(0, 0, -4), Scenes.PlayerLayer);
        EngineHost.Step();
        Assert.Equal(0f, guard.soundSuspicionLevel);
        Body(new Vector3(0, 0, -2), Scenes.PlayerSoundLayer);
        EngineHost.Step();
        Assert.Equal(1f, guard.soundSuspicionLevel);
    }

    [Fact]
    public void OnlyATriggerTaggedEmpDisablesTheGuard()
    {
        RobotEnemy guard = Guard();
        // Both bodies are triggers at the same point on layer 2, the "Ignore Raycast" entry in the
        // stub's layer table. They differ only in their tag, so the highlight and the Disabled
        // state can come only from the EMP tag.
        Body(new Vector3(0, 0, -3), 2, "Untagged", true);
        EngineHost.Step();
        Assert.False(guard.GetComponent<Highlighter>().isConstantOn);
        Body(new Vector3(0, 0, -3), 2, "EMP", true);
        EngineHost.Step();
        EngineHost.Step();
        Assert.True(guard.GetComponent<Highlighter>().isConstantOn);
        Assert.Equal("Disabled", guard.GetComponent<Animator>().currentState);
    }
}
