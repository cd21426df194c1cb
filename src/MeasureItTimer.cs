/*
 * Holds a stopwatch, a fixed-size array of timing samples, an index, and minimum, maximum and
 * average fields.
 */
using UnityEngine;
using System.Diagnostics;

class MeasureItTimer
{
    internal Stopwatch Watch;
    internal float[] Times;
    internal int Idx;
    internal float Min, Max, Avg;

    public MeasureItTimer(int size)
    {
        Times = new float[size];
        // Every slot starts at -1 rather than 0.
        for (int i = 0; i < size; i++) { Times[i] = -1f; }
        Watch = new Stopwatch();
    }
}
