/*
 * Samples a Catmull-Rom spline through Vector3 control points. NewCatmullRom yields lazily: first
 * the first point, then slices + 1 points for each segment, ending exactly on that segment's end
 * node. With loop set, indices wrap and the sequence never ends, so callers must stop enumerating
 * it themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Interpolate  
{
    /// <summary>
    /// Turns a node into a Vector3, so the generic sampler can work on any node type.
    /// </summary>
    public delegate Vector3 ToVector3<T>(T v);
    public delegate float Function(float a, float b, float c, float d);

    static Vector3 Identity(Vector3 v)
    {
        return v;
    }

    public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop)
    {
        return NewCatmullRom<Vector3>(points, Identity, slices, loop);
    }


    static IEnumerable<Vector3> NewCatmullRom<T>(IList nodes, ToVector3<T> toVector3, int slices, bool loop)
    {
        // Fewer than two nodes yield nothing.
        if (nodes.Count >= 2)
        {
            yield return toVector3((T)nodes[0]);
            var last = nodes.Count - 1;
            int current = 0;
            while (loop || current < last)
            {
                if (loop && current > last)
                {
                    current = 0;
                }
                // Previous index
                int previous = current == 0 ? (loop ? last : current) : current - 1;
                // Current index
                int start = current;
                // At open ends, previous and next reuse the end node itself. With 3 nodes and no
                // loop, segment 0 uses nodes 0,0,1,2 and segment 1 uses 0,1,2,2. With loop, the
                // last segment wraps to 0 and 1.
                int end = current == last ? loop ? 0 : current : current + 1;
                // Next index
                int next = end == last ? (loop ? 0 : end) : end  + 1;
                int stepCount = slices + 1;
                // Step starts at 1 because the segment's start was already yielded. Example:
                // slices 3 gives t = 0.25, 0.5, 0.75, 1.
                for (int step = 1; step <= stepCount; step++)
                {
                    yield return CatmullRom(toVector3((T)nodes[previous]), toVector3((T)nodes[start]), toVector3((T)nodes[end]), toVector3((T)nodes[next]), step, stepCount);
                }
                current++;
            }
        }
    }

    private static Vector3 CatmullRom(Vector3 previous, Vector3 start, Vector3 end, Vector3 next, float elapsedTime, float duration)
    {
        float d = elapsedTime / duration; //归一化，原始值/百分母
        float powA = d * d;
        float powB = powA * d;

        // Catmull-Rom weights with tension 0.5. At t = 1 the weights are 0, 0, 1, 0, so the curve
        // lands exactly on end.
        return previous * (-0.5f * powB + powA - 0.5f * d) + start * (1.5f * powB + -2.5f * powA + 1f) + end * (-1.5f * powB + 2f * powA + 0.5f * d) + next * (0.5f * powB - 0.5f * powA);
    }
}
