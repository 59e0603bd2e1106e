/*
 * Static helpers for a Unity game: list shuffling and unique random picks, 2D facing rotations,
 * canvas and screen-position lookups, sprite and texture conversion, UTF-8 and Base64 encoding,
 * easing and interpolation math, and hex colour parsing. It also holds small serializable point,
 * vector and quaternion types. The helpers keep no state; GetScreenPosForObject builds on
 * GetParentCanvas, and the vector and quaternion holders convert to and from Unity types through
 * operators.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.Text;

public class VELTEREL_Utilities
{

    /// <summary>
    /// Shuffles in place by swapping each slot, from the end down, with a random slot at or below
    /// it, then returns the same list object. Next(n + 1) yields 0..n, so a slot may keep its
    /// value. Lists of zero or one element come back unchanged.
    /// </summary>
    public static List<T> ShuffleList<T>(List<T> list)
    {
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        return list;
    }

    /// <summary>
    /// Partial Fisher–Yates: each pick is swapped to the shrinking end, so no pick repeats.
    /// valuesPool is reordered. For a pool of 5 and maxRange 2, the first index comes from
    /// [minRange, 4] and the second from [minRange, 3]. Returns null when maxRange exceeds the pool
    /// size from minRange on.
    /// </summary>
    public static List<T> GetRandomUniqueValues<T>(int minRange, int maxRange, List<T> valuesPool)
    {
        // maxRange is the number of values returned, not an index bound, and indices below
        // minRange are never picked or moved. A pool of 5 with minRange 1 and maxRange 4 passes,
        // since 4 <= 4.
        if (maxRange <= valuesPool.Count - minRange)
        {
            List<T> uniqueValues = new List<T>();
            int n = valuesPool.Count - 1;
            for (int i = 0; i < maxRange; i++)
            {
                int k = UnityEngine.Random.Range(minRange, n + 1);
                T value = valuesPool[k];
                uniqueValues.Add(value);
                valuesPool[k] = valuesPool[n];
                valuesPool[n] = value;
                n--;
            }
            return uniqueValues;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the parents canvas.
    /// </summary>
    public static Canvas GetParentCanvas(GameObject obj)
    {
        // A root object yields null without its own components being checked. GetComponentInParent
        // looks at obj itself before its ancestors.
        if (obj.transform.parent != null)
        {
            if (obj.GetComponentInParent<Canvas>() != null)
            {
                return obj.GetComponentInParent<Canvas>();
            }
            else
                return GetParentCanvas(obj.transform.parent.gameObject);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Tweens obj's z rotation so its local up axis points at target, then calls completeCallback.
    /// Atan2 measures from the +x axis, so 90 is subtracted: a target straight to the right gives 0
    /// - 90 = -90, which turns up toward +x.
    /// </summary>
    public static void LookAt2D(GameObject obj, GameObject target, float inTime, System.Action completeCallback)
    {
        Vector2 direction = (target.transform.position - obj.transform.position).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        angle -= 90;
        Vector3 eulerRotation = new Vector3(0, 0, angle);

        LeanTween.rotate(obj, eulerRotation, inTime).setOnComplete(completeCallback);
    }

    public static void LookAt2DImmediate(GameObject obj, GameObject target)
    {
        Vector2 direction = (target.transform.position - obj.transform.position).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        angle -= 90;
        Vector3 eulerRotation = new Vector3(0, 0, angle);
        obj.transform.eulerAngles = eulerRotation;
    }


    /// <summary>
    /// Uses the same angle as the GameObject overloads but writes localEulerAngles, so any rotation
    /// on the parent is added on top.
    /// </summary>
    public static void LookAt2DImmediate(GameObject obj, Vector3 target)
    {
        Vector2 direction = (target - obj.transform.position).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        angle -= 90;
        Vector3 eulerRotation = new Vector3(0, 0, angle);
        obj.transform.localEulerAngles = eulerRotation;
    }

    public static List<VELTEREL_Point> GetPointsOnACircle(int numberOfPoints, float radius)
    {
        List<VELTEREL_Point> points = new List<VELTEREL_Point>();
        // Points are evenly spaced in radians, starting on the +x axis and going counterclockwise.
        // For example, 4 points at radius 2 give about (2,0), (0,2), (-2,0), (0,-2). Zero points
        // returns an empty list.
        float angle = 2 * Mathf.PI / numberOfPoints;

        for (int i = 0; i < numberOfPoints; i++)
        {
            VELTEREL_Point point = new VELTEREL_Point();
            point.x = radius * Mathf.Cos(angle * i);
            point.y = radius * Mathf.Sin(angle * i);
            points.Add(point);
        }

        return points;
    }

    /// <summary>
    /// random with respect to each percentage chance
    /// returns wheather chance has occured or not
    /// </summary>
    public static bool GetChance(int chance)
    {
        // The int overload of Range excludes 101, so the roll is 1..100. A chance of 30 succeeds
        // on 30 of the 100 values; 0 or less never succeeds, and 100 or more always does.
        int randomValue = UnityEngine.Random.Range(1, 101);
        if (randomValue <= chance)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Gets the scaled position of a position according to a Unity canvas scaler
    /// </summary>
    public static Vector2 GetScaledScreenPos(Vector2 pos, CanvasScaler scaler)
    {
        float scaleX = 1;
        float scaleY = 1;
        // Only widths are compared, so if the reference width equals Screen.width both factors
        // stay 1 even when the heights differ. A reference of 1080x1920 on a 540x960 screen gives
        // factor 2, mapping (100, 50) to (200, 100).
        if (scaler.referenceResolution.x != Screen.width)
        {
            scaleX = scaler.referenceResolution.x / Screen.width;
            scaleY = scaler.referenceResolution.y / Screen.height;
        }

        return new Vector2(pos.x * scaleX, pos.y * scaleY);
    }

    /// <summary>
    /// Gets the screen position for object.
    /// </summary>
    public static Vector2 GetScreenPosForObject(GameObject target)
    {
        Vector2 screenPos;
        Canvas canvas = VELTEREL_Utilities.GetParentCanvas(target);
        if (canvas != null)
        {
            // An overlay canvas needs a null camera, so the world position is read as pixels.
            // Other canvases, and objects under no canvas, use Camera.main.
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                screenPos = RectTransformUtility.WorldToScreenPoint(null, target.transform.position);
            }
            else
            {
                screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, target.transform.position);
            }
        }
        else
        {
            screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, target.transform.position);
        }
        return screenPos;
    }

    /// <summary>
    /// Gets the sprite from texutre2 D.
    /// </summary>
    public static Sprite GetSpriteFromTexutre2D(Texture2D tex)
    {
        if (tex != null)
        {
            // Uses the whole texture with a centred pivot.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        else
            return null;
    }

    /// <summary>
    /// Gets the texture2 D from sprite.
    /// </summary>
    public static Texture2D GetTexture2DFromSprite(Sprite sprite)
    {
        // A sprite narrower than its texture, such as an atlas slice, has its textureRect pixels
        // copied into a new texture. Otherwise the sprite's own texture object is returned, not a
        // copy. Only the width is compared, and GetPixels needs a readable source texture.
        if (sprite.rect.width != sprite.texture.width)
        {
            Texture2D newText = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] newColors = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height);
            newText.SetPixels(newColors);
            newText.Apply();
            return newText;
        }
        else
            return sprite.texture;
    }

    /// <summary>
    /// Coverts to bytes (UTF-8)
    /// </summary>
    public static Byte[] ConvertToBytesUTF8(string str)
    {
        UTF8Encoding utf8 = new UTF8Encoding();
        return utf8.GetBytes(str);
    }

    /// <summary> 
    /// Converts to string (UTF-8)
    /// </summary>
    public static String ConvertToStringUTF8(Byte[] bytes)
    {
        UTF8Encoding utf8 = new System.Text.UTF8Encoding();
        return utf8.GetString(bytes);
    }

    public static String ConvertToStringBase64(Byte[] bytes)
    {
        return System.Convert.ToBase64String(bytes);
    }

    public static Byte[] ConvertToBytesBase64(string str)
    {
        return System.Convert.FromBase64String(str);
    }

    public static Vector3 LerpWithoutClamp(Vector3 A, Vector3 B, float t)
    {
        // t is not clamped, so values outside 0..1 extrapolate: A (0,0,0), B (1,0,0) and t 2 give
        // (2,0,0).
        return A + (B - A) * t;
    }

    /// <summary>
    /// Walks up the hierarchy like GetParentCanvas but for any component type. A root object
    /// returns default(T).
    /// </summary>
    public static T GetComponentForTypeInParent<T>(GameObject obj)
    {
        if (obj.transform.parent == null)
        {
            return default(T);
        }

        T t = obj.GetComponentInParent<T>();

        if (t != null)
        {
            return t;
        }
        else
            return GetComponentForTypeInParent<T>(obj.transform.parent.gameObject);
    }

    public static string GetSecondsInTimeFormat(double seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        // Only the Minutes part is shown, so whole hours are dropped: 75.5 gives 01:15:500, and
        // 3725 gives 02:05:000.
        return string.Format("{0:D2}:{1:D2}:{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
    }

    public static void SetParentForUIElement(GameObject parent, GameObject uielement)
    {
        // SetParent keeps the world position, so the local position and scale are reset
        // afterwards. This places the element at the parent's origin at unit scale; its rotation
        // is left as it was.
        uielement.transform.SetParent(parent.transform);
        uielement.transform.localPosition = Vector3.zero;
        uielement.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// t is elapsed time, b the start value, c the total change and d the duration. Dividing by d/2
    /// splits the run into an accelerating half and a decelerating half. With t = d/2 the second
    /// branch runs with t 0 and returns b + c/2; with t = d it returns b + c.
    /// </summary>
    public static float GetEaseInOutQuad(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1)
        {
            return c / 2 * t * t + b;
        }
        t--;
        return -c / 2 * (t * (t - 2) - 1) + b;
    }

    public static void SolveQuadratic(double a, double b, double c)
    {
        // Only logs and returns nothing. For a 1, b -3, c 2 the discriminant is 1, and the roots 2
        // and 1 are logged. A negative discriminant logs just the size of the imaginary part,
        // sqrt(-discriminant)/(2a).
        double discriminant = b * b - 4 * a * c;
        double x1, x2;

        if (discriminant > 0)
        {
            x1 = (-b + System.Math.Sqrt(discriminant)) / (2 * a);
            x2 = (-b - System.Math.Sqrt(discriminant)) / (2 * a);

            Debug.Log("Two Real Solutions: " + x1 + "," + x2);
        }
        else if (discriminant < 0)
        {

            discriminant = -discriminant;
            x1 = (-b) / (2 * a);
            double imaginarySolution = (System.Math.Sqrt(discriminant)) / (2 * a);
            Debug.Log("Two Imaginary Solutions" + imaginarySolution);
        }
        else
        {
            x1 = (-b + System.Math.Sqrt(discriminant)) / (2 * a);
            Debug.Log("One Real Solution: " + x1);
        }
    }

    public static string colorToHex(Color32 color)
    {
        // Output is uppercase RRGGBB; alpha is dropped.
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    public static Color hexToColor(string hex)
    {
        // The prefixes are removed wherever they occur. The first six digits give RGB, and alpha
        // comes from digits 7-8 only when exactly eight remain, otherwise 255. For example,
        // "#FF8000" gives 255, 128, 0, 255. Fewer than six digits makes Substring throw.
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    public static float GetLinearlyInterpolatedYForX(float x, float x1, float y1, float x2, float y2)
    {
        // Returns the point on the straight line through both points, not clamped to the segment:
        // (0,10) and (10,20) at x 5 give 15.
        return y1 + (x - x1) * ((y2 - y1) / (x2 - x1));
    }
}

public class VELTEREL_Point
{
    public float x;
    public float y;
}



[Serializable]
public class Vector3Serializable
{
    public Vector3Serializable() { }

    public Vector3Serializable(Vector3 vec3)
    {
        x = vec3.x;
        y = vec3.y;
        z = vec3.z;
    }

    /// <summary>
    /// The conversion from Vector3 is implicit, so a Vector3 can be assigned directly. Getting a
    /// Vector3 back needs an explicit cast.
    /// </summary>
    public static implicit operator Vector3Serializable(Vector3 vec3)
    {
        return new Vector3Serializable(vec3);
    }

    public static explicit operator Vector3(Vector3Serializable vec3s)
    {
        return new Vector3(vec3s.x, vec3s.y, vec3s.z);
    }

    float x, y, z;
}

[Serializable]
public class QuaternionSerializable
{
    public float x;
    public float y;
    public float z;
    public float w;

    public QuaternionSerializable(float rX, float rY, float rZ, float rW)
    {
        x = rX;
        y = rY;
        z = rZ;
        w = rW;
    }

    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
    }

    /// <summary>
    /// Both directions are implicit, and components are copied as they are, with no normalisation.
    /// </summary>
    public static implicit operator Quaternion(QuaternionSerializable rValue)
    {
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }

    public static implicit operator QuaternionSerializable(Quaternion rValue)
    {
        return new QuaternionSerializable(rValue.x, rValue.y, rValue.z, rValue.w);
    }
}
