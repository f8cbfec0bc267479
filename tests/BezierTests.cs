/*
 * Checks that GTBezier.Cubic blends four control values at a parameter t, and that the overloads
 * taking a weight array from CacheCubic, and the Vector2 and Vector3 overloads, give the same
 * result as the float form.
 */
using UnityEngine;
using Xunit;

public class BezierTests
{
    [Fact]
    public void CubicWeighsTheFourPointsAndCachedOverloadsAgree()
    {
        // At t = 0.5 the evenly spaced points 0, 1, 2, 3 give the midpoint 1.5; at t = 0 and t = 1
        // the result is the first and last value, 10 and 3.
        Assert.Equal(1.5f, GTBezier.Cubic(0.5f, 0, 1, 2, 3), 5);
        Assert.Equal(10f, GTBezier.Cubic(0f, 10, 1, 2, 3), 5);
        Assert.Equal(3f, GTBezier.Cubic(1f, 10, 1, 2, 3), 5);

        float[] cache = GTBezier.CacheCubic(0.25f);
        // The four cached weights must sum to 1, so a curve whose points are all equal stays at
        // that value.
        Assert.Equal(1f, cache[0] + cache[1] + cache[2] + cache[3], 5);
        Assert.Equal(GTBezier.Cubic(0.25f, 4, -1, 7, 2), GTBezier.Cubic(cache, 4, -1, 7, 2), 5);

        Vector2 v2 = GTBezier.Cubic(0.25f, new Vector2(0, 4), new Vector2(1, -1), new Vector2(2, 7), new Vector2(3, 2));
        Assert.Equal(v2, GTBezier.Cubic(cache, new Vector2(0, 4), new Vector2(1, -1), new Vector2(2, 7), new Vector2(3, 2)));
        Assert.Equal(GTBezier.Cubic(0.25f, 4, -1, 7, 2), v2.y, 5);

        Vector3 v3 = GTBezier.Cubic(0.5f, new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(0, 0, 3));
        Assert.Equal(1.5f, v3.z, 5);
        Assert.Equal(1.5f, GTBezier.Cubic(GTBezier.CacheCubic(0.5f), new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2), new Vector3(0, 0, 3)).z, 5);
    }
}
