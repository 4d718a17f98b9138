/*
 * A one-dimensional piecewise curve over a list of values, evaluated by a percentage from 0 to 1
 * spread evenly across its segments. In LINEAR mode each segment spans two neighbouring points; in
 * CUBIC_BEZIER mode each segment uses four points, sharing its end with the next. EvaluateInverse
 * finds the percentage where the values reach a target, assuming they rise along the list.
 * GetInverse samples it to build a new curve of the same mode. currentSearchSegment carries the
 * search position between calls so increasing targets can be scanned in one forward pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniformCurve
{
	private UniformCurveMode mode;
	private List<float> points = new List<float>();

	private int currentSearchSegment;

	public UniformCurve(UniformCurveMode eMode)
	{
		this.mode = eMode;
	}

	public void AddPoint(float point)
	{
		this.points.Add(point);
	}
	public void ScalePoints(float scale)
	{
		for(int i = 0; i < points.Count; i++)
			points[i] *= scale;
	}
	public int GetNumPoints()
	{
		return this.points.Count;
	}
	public float GetPoint(int index)
	{
		// Out-of-range indices read the end points, e.g. a Bézier curve with 5 points reads
		// indices 3, 4, 4, 4 for segment 1.
		index = Mathf.Clamp(index, 0, points.Count - 1);
		return this.points[index];
	}
	public float Evaluate(float percentage)
	{
		if(this.points.Count == 0)
			return 0.0f;
		if(this.points.Count == 1)
			return this.points[0];
		percentage = Mathf.Clamp01(percentage);
		int numSegments = this.GetNumSegments();
		percentage *= numSegments;
		// e.g. 3 linear points and percentage 0.75 give 1.5, so segment 1 with remainder 0.5. At
		// percentage 1 the segment equals numSegments, and clamping in GetPoint returns the last
		// point.
		int segment = Mathf.FloorToInt(percentage);
		float remainder = percentage - segment;
		return this.EvaluateSegment(segment, remainder);
	}
	public float EvaluateInverse(float value, bool startFromLastSearch)
	{
		if(!startFromLastSearch)
			this.currentSearchSegment = 0;
		if(this.points.Count == 0)
			return 0.0f;
		// Targets at or below the first point map to 0.
		if(value <= this.points[0])
			return 0.0f;
		int numSegments = this.GetNumSegments();
		// Scans forward only, so with startFromLastSearch the targets must not decrease. A target
		// above the last end point returns 1.
		while(this.currentSearchSegment < numSegments)
		{
			float endPoint = this.GetSegmentEndPoint(this.currentSearchSegment);
			if(value <= endPoint)
			{
				float percentage = this.EvaluateInverseSegment(this.currentSearchSegment, value);
				// e.g. 4 segments with a hit halfway through segment 2 give (2 + 0.5) / 4 = 0.625.
				float cumulatedPercentage = (this.currentSearchSegment + percentage) / numSegments;
				return cumulatedPercentage;
			}
			this.currentSearchSegment++;
		}
		return 1.0f;
	}
	private float EvaluateSegment(int segment, float remainder)
	{
		switch(this.mode)
		{
			case UniformCurveMode.LINEAR:
				return this.EvaluateLinear(segment, remainder);
			case UniformCurveMode.CUBIC_BEZIER:
				return this.EvaluateCubicBezier(segment, remainder);
		}
		return 0.0f;
	}
	private float EvaluateLinear(int segment, float remainder)
	{
		return MathUtilities.Interpolate(this.GetPoint(segment), this.GetPoint(segment + 1), remainder);
	}
	private float EvaluateCubicBezier(int segment, float remainder)
	{
		float t = remainder;
		float t2 = t * t;
		float t3 = t2 * t;
		// These are the cubic Bernstein weights for the segment's four points; they sum to 1.
		float i = -t3 + 3.0f * t2 - 3.0f * t + 1.0f;
		float j = 3.0f * t3 - 6.0f * t2 + 3.0f * t;
		float k = -3.0f * t3 + 3.0f * t2;
		float l = t3;
		float _i = this.GetPoint(3 * segment + 0);
		float _j = this.GetPoint(3 * segment + 1);
		float _k = this.GetPoint(3 * segment + 2);
		float _l = this.GetPoint(3 * segment + 3);
		return _i * i + _j * j + _k * k + _l * l;
	}
	private float GetSegmentEndPoint(int segment)
	{
		switch(this.mode)
		{
			case UniformCurveMode.LINEAR:
				return this.GetPoint(segment + 1);
			case UniformCurveMode.CUBIC_BEZIER:
				return this.GetPoint(3*segment + 3);
		}
		return 0.0f;
	}
	public int GetNumSegments()
	{
		switch(this.mode)
		{
			case UniformCurveMode.LINEAR:
				return (points.Count - 1) / 1;
			case UniformCurveMode.CUBIC_BEZIER:
				// Adds 2 so counts round up, e.g. 4 points give 1 segment and 7 give 2. A partial
				// last segment reads clamped points.
				return (points.Count - 1 + 2) / 3;
		}
		return 0;
	}
	private float EvaluateInverseSegment(int segment, float value)
	{
		if(this.mode == UniformCurveMode.LINEAR)
		{
			float start = this.GetPoint(segment);
			float end = this.GetPoint(segment + 1);
			return MathUtilities.InverseLerpUnclamped(start, end, value);
		}
		
		// Bézier segments are inverted by five secant steps starting from the parameters 0 and 1.
		// The latest estimate is returned unclamped.
		int numIterations = 5;
		float lower = 0.0f;
		float upper = 1.0f;

		float valueLower = this.EvaluateSegment(segment, lower);
		for(int i = 0; i < numIterations; i++)
		{
			float valueUpper = this.EvaluateSegment(segment, upper);
			
			float t = MathUtilities.InverseLerpUnclamped(valueLower, valueUpper, value);
			float middle = MathUtilities.LerpUnclamped(lower, upper, t);
			
			lower = upper;
			upper = middle;

			valueLower = valueUpper;
		}
		return upper;
	}
	public UniformCurve GetInverse(int newSegments)
	{
		if(mode == UniformCurveMode.LINEAR)
		{
			UniformCurve inverse = new UniformCurve(this.mode);
			// Resets the search, so the later calls with increasing targets can resume from it.
			inverse.AddPoint(this.EvaluateInverse(0.0f, false));
			for(int i = 0; i < newSegments; i++)
			{
				float percentage = (i + 1) / (float)newSegments;
				float point = this.EvaluateInverse(percentage, true);
				inverse.AddPoint(point);
			}
			return inverse;
		}
		else if(this.mode == UniformCurveMode.CUBIC_BEZIER)
		{
			UniformCurve inverse = new UniformCurve(this.mode);
			inverse.AddPoint(this.EvaluateInverse(0.0f, false));
			float lastValue = 0.0f;
			for(int i = 0; i < newSegments; i++)
			{
				// Samples each new segment at 1/3, 2/3 and its end, then fits control points so
				// the new cubic passes through those samples.
				float t1 = (i + 1.0f/3.0f) / newSegments;
				float t2 = (i + 2.0f/3.0f) / newSegments;
				float t3 = (i + 1.0f) / newSegments;

				float p0 = lastValue;
				float p1 = this.EvaluateInverse(t1, true);
				float p2 = this.EvaluateInverse(t2, true);
				float p3 = this.EvaluateInverse(t3, true);

				GetCubicBezierControlPoints(p0, ref p1, ref p2, p3);
				
				inverse.AddPoint(p1);
				inverse.AddPoint(p2);
				inverse.AddPoint(p3);
				lastValue = p3;
			}
			return inverse;
		}
		// Modes other than the two handled give no inverse.
		return null;
	}
	public static void GetCubicBezierControlPoints(float p0, ref float p1, ref float p2, float p3)
	{
		// Solves for the control points that put the cubic through p1 at t = 1/3 and p2 at t =
		// 2/3, e.g. samples 0, 1/3, 2/3, 1 give u = 1/3 and v = 2/3, so linear data stays linear.
		float u = (-5.0f*p0 + 18.0f*p1 - 9.0f*p2 + 2.0f*p3) / 6.0f;
		float v = ( 2.0f*p0 -  9.0f*p1 + 18.0f*p2 - 5.0f*p3) / 6.0f;
		p1 = u;
		p2 = v;
	}
}
