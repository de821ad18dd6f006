/*
 * Holds shared colour values as static fields, with each channel from 0 to 1 and every alpha set
 * to 1.
 */
using UnityEngine;

/// <summary>
/// The fields are not readonly, so assigning one changes it for every user.
/// </summary>
public class PTBColors {

    public static Color LightBlue = new Color(0.5f, 0.5f, 1.0f, 1.0f);
    public static Color DarkBlue = new Color(0.0f, 0, 0.5f, 1.0f);
    public static Color Orange = new Color(1.0f, 0.5f, 0.0f, 1.0f);
    public static Color LightGreen = new Color(0.5f, 1.0f, 0.5f, 1.0f);
    public static Color DarkGreen = new Color(0.0f, 0.5f, 0.0f, 1.0f);
    public static Color LightYellow = new Color(1.0f, 1.0f, 0.5f, 1.0f);
    public static Color DarkYellow = new Color(0.5f, 0.5f, 0.25f, 1.0f);
    public static Color Purple = new Color(1.0f, 0.0f, 0.5f, 1.0f);
}
