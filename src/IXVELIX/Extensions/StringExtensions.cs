/*
 * Wraps strings in rich-text tags for bold, color, size and monospace, strips such tags, and looks
 * up references by path name.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class StringExtensions
{
    public static string Brackets(this string s)
    {
        return "[" + s + "]";
    }

    public static string Bold(this string s)
    {
        return "<b>" + s + "</b>";
    }

    public static string Color(this string s, Color color)
    {
        // The color is written as eight hex digits in RGBA order, so opaque white gives #FFFFFFFF.
        return "<color=#" + Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a) + ">" + s + "</color>";
    }

    public static string Size(this string s, int size)
    {
        return "<size=" + size + ">" + s + "</size>";
    }

    public static string Monospace(this string s)
    {
        return "<mspace=0.6em>" + s + "</mspace>";
    }

    public static string NoTags(this string s)
    {
        // Removes everything between < and >, including angle-bracket text that is not a tag.
        return Regex.Replace(s, "<[^>]*>", string.Empty);
    }

    public static T GetReference<T>(this string pathName) where T : UnityEngine.Object
    {
        return ReferenceGetter.GetReference<T>(pathName, false);
    }

    static string Hex(float channel)
    {
        // Example: a channel of 0.5 gives 127.5, which Math.Round takes to even 128, written "80".
        return ((int)Math.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
    }
}
