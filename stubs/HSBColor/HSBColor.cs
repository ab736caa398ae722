// Stand-in for the public HSBColor script (hue, saturation, brightness colour), written from the game's calls.
using System;
using UnityEngine;

/// <summary>
/// h, s, b and a run from 0 to 1. ToColor clamps s and b into that range.
/// </summary>
[Serializable]
public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public static HSBColor FromColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float min = Math.Min(color.r, Math.Min(color.g, color.b));
        float delta = max - min;
        float hue = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
            {
                hue = (color.g - color.b) / delta;
            }
            else if (max == color.g)
            {
                hue = (color.b - color.r) / delta + 2f;
            }
            else
            {
                hue = (color.r - color.g) / delta + 4f;
            }
            hue /= 6f;
            if (hue < 0f)
            {
                hue += 1f;
            }
        }
        return new HSBColor { h = hue, s = max > 0f ? delta / max : 0f, b = max, a = color.a };
    }

    public static Color ToColor(HSBColor hsb)
    {
        float saturation = Math.Clamp(hsb.s, 0f, 1f);
        float value = Math.Clamp(hsb.b, 0f, 1f);
        float sector = (hsb.h - (float)Math.Floor(hsb.h)) * 6f;
        int i = (int)Math.Floor(sector) % 6;
        float f = sector - (float)Math.Floor(sector);
        float p = value * (1f - saturation);
        float q = value * (1f - saturation * f);
        float t = value * (1f - saturation * (1f - f));
        switch (i)
        {
            case 0: return new Color(value, t, p, hsb.a);
            case 1: return new Color(q, value, p, hsb.a);
            case 2: return new Color(p, value, t, hsb.a);
            case 3: return new Color(p, q, value, hsb.a);
            case 4: return new Color(t, p, value, hsb.a);
            default: return new Color(value, p, q, hsb.a);
        }
    }
}
