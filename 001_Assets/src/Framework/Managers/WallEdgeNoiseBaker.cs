/*
 * Builds a table of one-dimensional Perlin noise that repeats every loopHeight units, at the wall
 * subdivision resolution, and serves it by height. Awake fills the table, so Sample can be used
 * only after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallEdgeNoiseBaker : Singleton<WallEdgeNoiseBaker>
{
    public float loopHeight = 100f;
    public float oneMinusEdgePos => this._oneMinusEdgePos;
    public float edgePos = .875f;
    public float edgeNoiseFrequency = 1f;
    public float edgeNoiseScale = 1f;

    private float _oneMinusEdgePos;
    private List<float> _noiseData;

    protected WallEdgeNoiseBaker()
    {
    }

    private void Awake()
    {
        this._noiseData = new List<float>();
        this._oneMinusEdgePos = 1f - this.edgePos;
        this.BakeNoise();
    }

    private void BakeNoise()
    {
        // One entry per 1/Subdivisions of height: with 10 subdivisions and a loop height of 100
        // that is 1000 entries. The 0.001 margin keeps accumulated float error from adding one
        // extra entry.
        float step = 1f / WallSettings.inst.Subdivisions;
        float yVal = 0;
        while (yVal + .001f < this.loopHeight)
        {
            // Subtracting 0.5 centres the noise on zero before edgeNoiseScale is applied.
            float noise = (Mathf.PerlinNoise(0f, yVal / this.edgeNoiseFrequency) - .5f) * this.edgeNoiseScale;
            this._noiseData.Add(noise);
            yVal += step;
        }
    }

    /// <summary>
    /// Negative heights are lifted by whole loops, and the modulo wraps any index past the table
    /// back to the start.
    /// </summary>
    public float Sample(float yVal)
    {
        while (yVal < 0) { yVal += this.loopHeight; }
        int index = (int)(yVal * WallSettings.inst.Subdivisions);
        return this._noiseData[index % this._noiseData.Count];
    }
}
