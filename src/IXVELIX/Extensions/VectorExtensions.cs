/*
 * Copies vectors and colors with single components changed, mirrored or offset. NaN means "leave
 * as is": the Where methods keep any component passed as NaN, and the Add methods add zero for it.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 FlipX(this Vector3 v)
    {
        return new Vector3(-v.x, v.y, v.z);
    }

    public static void FlipXLocal(this Transform[] transforms)
    {
        foreach (Transform t in transforms)
            t.localPosition = t.localPosition.FlipX();
    }

    /// <summary>
    /// Example: (3, 4).Where2(y: 1) gives (3, 1).
    /// </summary>
    public static Vector2 Where2(this Vector2 v, float x = float.NaN, float y = float.NaN)
    {
        return new Vector2(Pick(x, v.x), Pick(y, v.y));
    }

    public static Vector3 Where3(this Vector3 v, float x = float.NaN, float y = float.NaN, float z = float.NaN)
    {
        return new Vector3(Pick(x, v.x), Pick(y, v.y), Pick(z, v.z));
    }

    public static Vector2 Add2(this Vector2 v, float x, float y = 0f)
    {
        return new Vector2(v.x + Pick(x, 0f), v.y + Pick(y, 0f));
    }

    public static Vector3 Add3(this Vector3 v, float x, float y, float z = 0f)
    {
        return new Vector3(v.x + Pick(x, 0f), v.y + Pick(y, 0f), v.z + Pick(z, 0f));
    }

    public static Color SetAlpha(this Color c, float alpha)
    {
        return new Color(c.r, c.g, c.b, alpha);
    }

    public static Color AddAlpha(this Color c, float delta)
    {
        // Alpha stays within 0..1, so 0.8 plus 0.5 gives 1.
        return new Color(c.r, c.g, c.b, Mathf.Clamp01(c.a + delta));
    }

    static float Pick(float value, float otherwise)
    {
        // NaN never equals itself under ==, so IsNaN is what detects an omitted argument.
        return float.IsNaN(value) ? otherwise : value;
    }
}
