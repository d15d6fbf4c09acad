/*
 * Static flags and map scroll speeds that the other scripts read and set.
 */
using UnityEngine;

public class Global
{
    public static bool gameOver;
    public static bool nextLevel;
    public static bool banChange;

    public static float worldSpeed;
    public static float slowWorldSpeed = 1f;
    public static float fastWorldSpeed = 2f;
}
