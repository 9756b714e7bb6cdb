/*
 * Builds the arc for a thrown object: the control point sits above the midpoint and rises with
 * distance, and the path samples the quadratic Bézier through it. Far throws get an OutQuad ease,
 * short ones a linear one.
 */
using DG.Tweening;
using UnityEngine;

public static class MyTools
{
    /// <summary>
    /// 抛物线的控制点：两点中间的上方，抛得越远越高
    /// </summary>
    public static Vector3 F_计算抛物线锚点和曲线Ease(Vector3 起点, Vector3 终点, out Ease ease)
    {
        Vector3 锚点 = (起点 + 终点) / 2f;
        float 距离 = Vector2.Distance(起点, 终点);
        // From (0,0) to (4,0): distance 4, control point (2, 0.5 + 2) = (2, 2.5), and since 4 > 2
        // the ease is OutQuad. Distance ignores z.
        锚点.y += 0.5f + 距离 * 0.5f;
        ease = 距离 > 2f ? Ease.OutQuad : Ease.Linear;
        return 锚点;
    }

    /// <summary>
    /// 二次贝塞尔曲线，均匀取 段数+1 个点，从起点到终点
    /// </summary>
    public static Vector3[] F_抛物线路径(Vector3 起点, Vector3 锚点, Vector3 终点, int 段数 = 10)
    {
        Vector3[] path = new Vector3[段数 + 1];
        for (int i = 0; i <= 段数; i++)
        {
            float t = (float)i / 段数;
            float u = 1 - t;
            // Standard quadratic Bézier; in that example t = 0.5 gives 0.25·start + 0.5·anchor +
            // 0.25·end = (2, 1.25), so the arc peaks at half the control point's height.
            path[i] = u * u * 起点 + 2 * u * t * 锚点 + t * t * 终点;
        }
        return path;
    }
}
