/*
 * Wraps Camera.main and float rounding; Round sends halves to even, so 2.5 gives 2.
 */
using System;
using UnityEngine;

internal static class ScreenHelper {
    public static Camera GetCamera() {
        return Camera.main;
    }

    public static int Round(float value) {
        return (int)Math.Round(value);
    }
}
