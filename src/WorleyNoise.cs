using System;
using UnityEngine;

/// <summary>
/// The water: Worley (cellular) noise, the distance to the nearest of the feature points, one to each cell of a
/// small grid over the unit square. The square repeats, and the points circle their cells as time passes.
/// </summary>
public class WorleyNoise : MonoBehaviour
{
    const int cells = 4;
    const float speed = 0.5f;

    public float Sample(float x, float y)
    {
        x = (x % 1 + 1) % 1 * cells;
        y = (y % 1 + 1) % 1 * cells;
        float nearest = float.MaxValue;
        for (int i = (int)x - 1; i <= (int)x + 1; i++)
        {
            for (int j = (int)y - 1; j <= (int)y + 1; j++)
            {
                // The phase comes from the wrapped cell, so neighbours across the edge match.
                int cell = (i + cells) % cells * cells + (j + cells) % cells;
                float angle = cell * 2.4f + Time.time * speed;
                float dx = i + 0.5f + 0.35f * MathF.Cos(angle) - x;
                float dy = j + 0.5f + 0.35f * MathF.Sin(angle) - y;
                nearest = Math.Min(nearest, dx * dx + dy * dy);
            }
        }
        // A cell's own point is never further than its diagonal, so this stays in 0..1.
        return Mathf.Sqrt(nearest / 2);
    }
}
