/*
 * Tests the player's light and sound modes, abilities, movement and camera. Most tests boot a
 * level and drive it with Press, Hold and the engine host's clock and mouse, then assert on
 * component state. ModeSwitch.currMode and ModeSwitch.onAbilityUse are static, so any handler a
 * test adds to onAbilityUse is removed before that test asserts. A few tests skip booting and
 * build bare objects with Make, wiring only the components they exercise.
 */
using System.Collections.Generic;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Checks every mode-dependent piece in one place: which movement component is enabled, the
    /// layer, the light intensity, the sphere scale, the sound wave, both particle systems and the
    /// switch button's sprite name. Sound mode expects intensity 1 and sphere x scale 0, while
    /// light mode expects 1.8 and 1.
    /// </summary>
    static void AssertMode(GameObject player, bool sound)
    {
        PlayerAbilityListener listener = player.GetComponent<PlayerAbilityListener>();
        PlayerVFX vfx = player.GetComponent<PlayerVFX>();
        Assert.Equal(sound, player.GetComponent<SoundMovement>().enabled);
        Assert.Equal(!sound, player.GetComponent<LightMovement>().enabled);
        Assert.Equal(sound ? Scenes.PlayerSoundLayer : Scenes.PlayerLayer, player.layer);
        Assert.Equal(sound ? 1f : 1.8f, listener.playerLight.intensity);
        Assert.Equal(sound ? 0f : 1f, listener.SphereObj.transform.localScale.x);
        Assert.Equal(sound, listener.SoundWaveObj.activeSelf);
        Assert.Equal(sound, vfx.soundPS.isPlaying);
        Assert.Equal(!sound, vfx.lightPS.isPlaying);
        Assert.Equal(sound ? "SoundIcon" : "LightIcon", Find<ModeSwitch>().SwitchButtonImg.sprite.name);
    }

    [Fact]
    public void SpaceSwitchesToSoundModeAndSwitchModesBackToLight()
    {
        Boot(GameLevels.Level1);
        GameObject player = Find<PlayerAbilityListener>().gameObject;
        // Right after booting, the player must already be in light mode. Space then flips it to
        // sound, and a direct SwitchModes call flips it back, so both the key route and the method
        // route are covered.
        AssertMode(player, false);
        Press(KeyCode.Space);
        Assert.Equal(WavyModeType.Sound, ModeSwitch.currMode);
        AssertMode(player, true);
        Find<ModeSwitch>().SwitchModes();
        Assert.Equal(WavyModeType.Light, ModeSwitch.currMode);
        AssertMode(player, false);
    }

    [Fact]
    public void XrayHighlightsTheGuardCyanForTwoSeconds()
    {
        Boot(GameLevels.Level1);
        Highlighter highlighter = Find<Highlighter>();
        Press(KeyCode.E);
        // E is expected to turn on a constant, see-through cyan highlight on the Highlighter found
        // here.
        Assert.True(highlighter.isConstantOn && highlighter.seeThrough);
        Assert.Equal(Color.cyan, highlighter.constantColor);
        Assert.True(Find<PlayerVFX>().xrayPS.isPlaying);
        // Running 2.1 seconds, just past the two seconds in the test name, must turn the constant
        // highlight off again.
        EngineHost.Run(2.1f);
        Assert.False(highlighter.isConstantOn);
    }

    [Fact]
    public void EmpBlastDisablesTheGuardItReachesThenTheGuardRecovers()
    {
        Boot(GameLevels.Level1);
        RobotEnemy guard = Find<RobotEnemy>();
        Animator animator = guard.GetComponent<Animator>();
        Image fill = Find<UICoolDownMeter>().FillImg;
        Assert.False(fill.enabled);
        Press(KeyCode.R);
        // The blast sphere is looked up only after R, since the press is what brings it into the
        // scene.
        EmpBlastSphere sphere = Find<EmpBlastSphere>();
        Assert.True(Find<PlayerVFX>().empPS.isPlaying);
        EngineHost.Run(1);
        // One second in, the animator must be in the Disabled state while its Disabled bool
        // already reads false.
        Assert.Equal("Disabled", animator.currentState);
        Assert.False(animator.GetBool("Disabled"));
        Assert.Equal(Color.red, guard.GetComponent<Highlighter>().constantColor);
        Assert.True(fill.enabled);
        // The cooldown meter appears with the blast, and one second in its fill must sit between
        // 0.75 and 0.85.
        Assert.InRange(fill.fillAmount, 0.75f, 0.85f);
        // At 2.1 seconds in total, the guard's spotlight is at 0, its eye emission is
        // disabledColor and the sphere is inactive.
        EngineHost.Run(1.1f);
        Assert.Equal(0f, guard.spotLight.intensity);
        Assert.Equal(guard.disabledColor, guard.eyeRenderer.material.GetColor("_EmissionColor"));
        Assert.False(sphere.gameObject.activeSelf);
        // At 7.1 seconds the guard is back in Patrol with spotlight 2 and enabledColor, its
        // highlight is off and the meter is hidden.
        EngineHost.Run(5);
        Assert.Equal("Patrol", animator.currentState);
        Assert.Equal(2f, guard.spotLight.intensity);
        Assert.Equal(guard.enabledColor, guard.eyeRenderer.material.GetColor("_EmissionColor"));
        Assert.False(guard.GetComponent<Highlighter>().isConstantOn);
        Assert.False(fill.enabled);
    }

    [Fact]
    public void AnAbilityIsIgnoredDuringItsOwnCooldownAndOnlyItsOwnMeterShows()
    {
        Boot(GameLevels.Level1);
        List<WavyAbilityType> used = new List<WavyAbilityType>();
        // Records every ability use in order. The handler is taken off the static event again
        // before the assertion.
        ModeSwitch.onAbilityUse += used.Add;
        ModeSwitch modeSwitch = Find<ModeSwitch>();
        modeSwitch.UseXray();
        // Xray leaves the cooldown meter hidden, unlike the EMP blast.
        Assert.False(Find<UICoolDownMeter>().FillImg.enabled);
        // This second Xray falls inside Xray's own cooldown and is not recorded. EMP at the same
        // moment is recorded, which shows that cooldowns are kept per ability.
        modeSwitch.UseXray();
        modeSwitch.UseEMP();
        EngineHost.Run(5.1f);
        // After 5.1 seconds Xray fires again, so the expected order is Xray, EMP, Xray.
        modeSwitch.UseXray();
        ModeSwitch.onAbilityUse -= used.Add;
        Assert.Equal(new[] { WavyAbilityType.Xray, WavyAbilityType.EMP, WavyAbilityType.Xray }, used);
    }

    [Fact]
    public void WPushesThePlayerWhichBouncesOffTheWallAndTheMouseTurnsIt()
    {
        Boot(GameLevels.Level1);
        Rigidbody body = Find<PlayerAbilityListener>().rb;
        Hold(KeyCode.W, 1);
        // After one second of W the body moves forward in z and is past z 2.
        Assert.True(body.velocity.z > 1 && body.transform.position.z > 2);
        Hold(KeyCode.W, 1);
        // A second second of W ends with negative z velocity below z 7.5, which is the bounce
        // named by the test.
        Assert.True(body.velocity.z < 0 && body.transform.position.z < 7.5f);
        EngineHost.Run(2);
        float yaw = body.transform.eulerAngles.y;
        EngineHost.SetMouseX(1);
        EngineHost.Run(0.5f);
        // Mathf.Repeat maps the yaw change into 0..360, so a turn that wraps still lands between
        // 10 and 90. For example, going from 350 to 20 gives -330, which becomes 30.
        Assert.InRange(Mathf.Repeat(body.transform.eulerAngles.y - yaw, 360), 10, 90);
    }

    [Fact]
    public void PlayerControlPushesForwardWhileWIsHeld()
    {
        Boot(GameLevels.TestEffects);
        Hold(KeyCode.W, 1);
        // TestEffects is booted so that PlayerControl's forward push can be checked on its own.
        Assert.True(Find<PlayerControl>().transform.position.z > 1);
    }

    [Theory]
    [InlineData(3f, -3f)]
    [InlineData(0.4f, 0f)]
    public void AWallAheadReflectsAFastBodyAtTheSameSpeedAndStopsASlowOne(float speed, float expected)
    {
        // The wall sits at z 0.9, just ahead of the player at the origin. At speed 3 one step is
        // expected to reflect the z velocity to -3, and at 0.4 it is expected to stop it at 0.
        GameObject wall = Make("Wall", null, typeof(BoxCollider));
        wall.transform.position = new Vector3(0, 0, 0.9f);
        wall.SetActive(true);
        GameObject player = Make("Player", null, typeof(Rigidbody), typeof(LightMovement));
        // The wall is detected through this mask, which is set to WallMask.
        player.GetComponent<LightMovement>().layerMask = Scenes.WallMask;
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        player.SetActive(true);
        EngineHost.Step();
        Assert.Equal(expected, player.GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void SoundModeMovesWithWAndDAndTheSoundWaveGrowsWithSpeed()
    {
        Boot(GameLevels.Level1);
        Press(KeyCode.Space);
        Rigidbody body = Find<PlayerAbilityListener>().rb;
        Transform wave = Find<PlayerAbilityListener>().SoundWaveObj.transform;
        // The wave starts at scale 0.3 and grows by the velocity magnitude divided by 50. For
        // example, speed 5 gives 0.3 + 0.1 = 0.4.
        Assert.Equal(0.3f, wave.localScale.x, 3);
        Hold(KeyCode.D, 1);
        Assert.True(body.transform.position.x > 1);
        Assert.Equal(0.3f + body.velocity.magnitude / 50, wave.localScale.x, 3);
        // Two seconds of A must undo the rightward movement and carry the body past x 0.
        Hold(KeyCode.A, 2);
        Assert.True(body.transform.position.x < 0);
        Hold(KeyCode.W, 1);
        Assert.True(body.transform.position.z > 1);
    }

    [Fact]
    public void TheCameraFollowsThePlayersOffsetAndYaw()
    {
        Boot(GameLevels.Level1);
        Transform player = Find<PlayerAbilityListener>().transform;
        Transform camera = Camera.main.transform;
        // The mouse turns the player for 0.3 seconds, then three seconds without mouse input let
        // the camera catch up before the check.
        EngineHost.SetMouseX(1);
        EngineHost.Run(0.3f);
        EngineHost.SetMouseX(0);
        EngineHost.Run(3);
        Assert.Equal(player.eulerAngles.y, camera.eulerAngles.y, 2);
        // The expected camera position is (0, 3, -6) rotated into the player's frame. At yaw 90
        // that offset becomes (-6, 3, 0).
        Vector3 expected = player.position + player.rotation * new Vector3(0, 3, -6);
        Assert.True(Vector3.Distance(expected, camera.position) < 0.01f);
    }

    [Fact]
    public void RotationRestricterUndoesATurnPastItsLimitsAndKeepsOneInside()
    {
        GameObject player = Make("Player", null);
        player.SetActive(true);
        GameObject camera = Make("Camera", null, typeof(RotationRestricter));
        RotationRestricter restricter = camera.GetComponent<RotationRestricter>();
        restricter.playerTransform = player.transform;
        restricter.lowerRotationLimit = -30;
        restricter.upperRotationLimit = 30;
        camera.SetActive(true);
        camera.transform.eulerAngles = new Vector3(0, 20, 0);
        EngineHost.Step();
        // A yaw of 20 lies inside -30..30 and survives a step.
        Assert.Equal(20f, camera.transform.eulerAngles.y, 2);
        camera.transform.eulerAngles = new Vector3(0, 50, 0);
        EngineHost.Step();
        // A yaw of 50 is outside the limits, and the step is expected to restore 20, the last yaw
        // inside the limits, rather than clamp to 30.
        Assert.Equal(20f, camera.transform.eulerAngles.y, 2);
    }
}
