/*
 * Tests the static helpers of VELTEREL_Utilities, which are imported with using static and so
 * called unqualified. The tests cover random list picks, 2D look-at rotation, interpolation,
 * quadratic output, canvas and screen lookups, and texture, encoding, colour, time and
 * serializable conversions. Screen size is set by assigning Screen.width and Screen.height
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static VELTEREL_Utilities;

public class UtilitiesTests : GameTest
{
    /// <summary>
    /// Pairs Make with SetActive(true), so each object is active as soon as it is returned.
    /// </summary>
    static GameObject Active(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = Make(name, parent, components);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void ShuffleKeepsTheItemsUniqueValuesAreDistinctAndChanceHoldsAtItsBounds()
    {
        List<int> list = Enumerable.Range(0, 10).ToList();
        // The list must be shuffled in place, returning the same instance, and sorting it back
        // must give 0..9, so no item is lost or duplicated.
        Assert.Same(list, ShuffleList(list));
        Assert.Equal(Enumerable.Range(0, 10), list.OrderBy(i => i));
        Assert.Equal(5, GetRandomUniqueValues(0, 5, list).Distinct().Count());
        // Asking for 11 values from 10 items returns null, as does asking for 6 when only 5
        // indices can be picked.
        Assert.Null(GetRandomUniqueValues(0, 11, list));
        Assert.Null(GetRandomUniqueValues(5, 6, list)); // only indices 5-9 may be picked
        Assert.False(GetChance(0));
        Assert.True(GetChance(100));
    }

    [Fact]
    public void LookAt2DTurnsLocalUpTowardTheTarget()
    {
        GameObject obj = Active("Obj");
        GameObject target = Active("Target");
        target.transform.position = new Vector3(1, 0, 0);
        bool done = false;
        // The target lies along +x, so turning local up toward it needs z 270. The 0.6 second run
        // outlasts the 0.5 second turn, so the callback has run by then.
        LookAt2D(obj, target, 0.5f, () => done = true);
        EngineHost.Run(0.6f);
        Assert.True(done);
        Assert.Equal(270f, obj.transform.eulerAngles.z, 2);
        GameObject parent = Active("Parent");
        parent.transform.eulerAngles = new Vector3(0, 0, 90);
        GameObject child = Active("Child", parent);
        // The parent is rotated 90 on z, yet pointing the child's up at (-1,0,0) must give world z
        // 180, so the result does not depend on the parent's rotation.
        LookAt2DImmediate(child, new Vector3(-1, 0, 0));
        Assert.Equal(180f, child.transform.eulerAngles.z, 2);
        LookAt2DImmediate(child, target);
        Assert.Equal(270f, child.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void CirclePointsLerpEaseLineAndQuadraticRoots()
    {
        List<VELTEREL_Point> points = GetPointsOnACircle(4, 2);
        // Four points at radius 2 step 90 degrees counter-clockwise, so index 1 has y 2 and index
        // 2 has x -2.
        Assert.Equal(2f, points[1].y, 4);
        Assert.Equal(-2f, points[2].x, 4);
        // A t of 2 goes past the end point, so (2,0,-1) doubles to (4,0,-2).
        Assert.Equal(new Vector3(4, 0, -2), LerpWithoutClamp(Vector3.zero, new Vector3(2, 0, -1), 2));
        Assert.Equal(15f, GetEaseInOutQuad(1, 10, 10, 2));
        // x 2.5 lies halfway between (0, 0.3) and (5, 0.4), which gives 0.35.
        Assert.Equal(0.35f, GetLinearlyInterpolatedYForX(2.5f, 0, 0.3f, 5, 0.4f), 4);
        StringWriter log = new StringWriter();
        TextWriter output = Console.Out;
        // SolveQuadratic writes its result to Console, so its output is captured in a StringWriter
        // and the original writer is restored before asserting.
        Console.SetOut(log);
        // The three equations x²-3x+2, x²+2x+1 and x²+1 have two real roots, one repeated root and
        // a negative discriminant respectively.
        SolveQuadratic(1, -3, 2);
        SolveQuadratic(1, 2, 1);
        SolveQuadratic(1, 0, 1);
        Console.SetOut(output);
        Assert.Equal(new[] { "Two Real Solutions: 2,1", "One Real Solution: -1", "Two Imaginary Solutions1" }, log.ToString().Split(Environment.NewLine).Take(3));
    }

    [Fact]
    public void CanvasLookupScreenScalingScreenPositionsAndParenting()
    {
        GameObject canvas = Active("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
        GameObject button = Active("Button", Active("Panel", canvas));
        Assert.Same(canvas.GetComponent<Canvas>(), GetParentCanvas(button));
        // The lookup starts above the object, so the canvas finds neither its own Canvas nor,
        // below, its own CanvasScaler.
        Assert.Null(GetParentCanvas(canvas));
        Assert.Same(canvas.GetComponent<CanvasScaler>(), GetComponentForTypeInParent<CanvasScaler>(button));
        Assert.Null(GetComponentForTypeInParent<CanvasScaler>(canvas));
        canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        Screen.width = 540;
        Screen.height = 960;
        // Reference width 1080 on a 540 wide screen scales by 2, so (10,10) becomes (20,20). At a
        // width of 1080 the factor is 1.
        Assert.Equal(new Vector2(20, 20), GetScaledScreenPos(new Vector2(10, 10), canvas.GetComponent<CanvasScaler>()));
        Screen.width = 1080;
        Assert.Equal(new Vector2(10, 10), GetScaledScreenPos(new Vector2(10, 10), canvas.GetComponent<CanvasScaler>()));
        Screen.width = 1920;
        Screen.height = 1080;
        button.transform.position = new Vector3(3, 4, 0);
        // With no main camera, the screen position is expected to be the object's x and y.
        Assert.Equal(new Vector2(3, 4), GetScreenPosForObject(button));
        GameObject camera = Active("Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // Once a camera tagged MainCamera sits 10 back, a cube at the origin maps to the centre of
        // the 1920x1080 screen.
        Assert.Equal(new Vector2(960, 540), GetScreenPosForObject(Active("Cube")));
        SetParentForUIElement(canvas, button);
        Assert.Same(canvas.transform, button.transform.parent);
        // The button must end up under the canvas with a local position of zero.
        Assert.Equal(Vector3.zero, button.transform.localPosition);
    }

    [Fact]
    public void SpriteTextureTextColourTimeAndSerializableConversions()
    {
        Texture2D texture = new Texture2D(4, 2);
        texture.SetPixels(Enumerable.Range(0, 8).Select(i => new Color(i / 8f, 0, 0)).ToArray());
        // A sprite made from a whole texture converts back to the very same instance. A sprite cut
        // from columns 2-3 yields a texture holding just those pixels.
        Assert.Same(texture, GetTexture2DFromSprite(GetSpriteFromTexutre2D(texture)));
        Texture2D cut = GetTexture2DFromSprite(Sprite.Create(texture, new Rect(2, 0, 2, 2), new Vector2(0.5f, 0.5f)));
        Assert.Equal(texture.GetPixels(2, 0, 2, 2), cut.GetPixels(0, 0, 2, 2));
        Assert.Null(GetSpriteFromTexutre2D(null));
        Assert.Equal("héllo", ConvertToStringUTF8(ConvertToBytesUTF8("héllo")));
        Assert.Equal("AQID", ConvertToStringBase64(new byte[] { 1, 2, 3 }));
        Assert.Equal(new byte[] { 1, 2, 3 }, ConvertToBytesBase64("AQID"));
        // The hex string is uppercase RRGGBB with no alpha.
        Assert.Equal("FF8000", colorToHex(new Color32(255, 128, 0, 255)));
        // 3725.5 seconds is 1 h 2 min 5.5 s, and the format shows only minutes, seconds and
        // milliseconds.
        Assert.Equal("02:05:500", GetSecondsInTimeFormat(3725.5));
        Assert.Equal(new Vector3(1, 2, 3), (Vector3)(Vector3Serializable)new Vector3(1, 2, 3));
        Quaternion rotation = (QuaternionSerializable)new Quaternion(0, 0.6f, 0, 0.8f);
        Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), rotation);
        // The tag string is expected to equal the enum member's name.
        Assert.Equal("PersistentObject", Tags.GetTagFor(Tags.GameTags.PersistentObject));
    }

    [Theory]
    [InlineData("#FF8000", 255)]
    [InlineData("0xFF800080", 128)]
    public void HexToColorReadsRrggbbWithAnOptionalPrefixAndAlpha(string hex, byte alpha)
    {
        // Both # and 0x prefixes are accepted. A fourth byte sets alpha (0x80 is 128) and without
        // one alpha is 255, while a three-digit string throws.
        Assert.Equal(new Color32(255, 128, 0, alpha), (Color)hexToColor(hex));
        Assert.ThrowsAny<ArgumentOutOfRangeException>(() => hexToColor("#FFF"));
    }
}
