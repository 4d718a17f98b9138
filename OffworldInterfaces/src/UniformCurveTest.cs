/*
 * Editor harness for UniformCurve. OnValidate rebuilds the curve from the inspector list,
 * OnDrawGizmosSelected plots it over a local unit grid, and Inverse replaces both the curve and
 * the list with the curve's inverse.
 */
using System.Collections.Generic;
using UnityEngine;

public class UniformCurveTest : MonoBehaviour
{
	public UniformCurveMode mode;
	public List<float> points = new List<float>();

	private UniformCurve curve;

	private void Start()
	{
		this.OnValidate();
	}
	private void OnDrawGizmos()
	{
		// A small marker just below and left of the plot origin, scaled with the transform.
		Gizmos.DrawSphere(this.transform.TransformPoint(new Vector3(-0.1f, -0.1f, 0.0f)), 0.05f * this.transform.localScale.magnitude);
	}
	public void Inverse()
	{
		// Needs curve to have been built by Start or OnValidate, and keeps the same segment count.
		this.curve = this.curve.GetInverse(this.curve.GetNumSegments());
		this.points.Clear();
		for(int i = 0; i < this.curve.GetNumPoints(); i++)
			this.points.Add(this.curve.GetPoint(i));
	}
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.gray;
		for(int i = 0; i <= 10; i++)
		{
			float x = i / 10.0f;
			float y = i / 10.0f;
			Gizmos.DrawLine(this.transform.TransformPoint(new Vector3(0.0f, y, 0.0f)), this.transform.TransformPoint(new Vector3(1.0f, y, 0.0f)));
			Gizmos.DrawLine(this.transform.TransformPoint(new Vector3(x, 0.0f, 0.0f)), this.transform.TransformPoint(new Vector3(x, 1.0f, 0.0f)));
		}

		if(this.curve != null)
		{
			int numSegments = 1000;
			Gizmos.color = Color.red;
			for(int i = 0; i < numSegments; i++)
			{
				float percentage = (float)i / numSegments;
				float nextPercentage = (float)(i + 1) / numSegments;

				// Samples 1000 segments across the percentage axis, with y taken straight from the
				// curve.
				float y = this.curve.Evaluate(percentage);
				float yn = this.curve.Evaluate(nextPercentage);

				Vector3 p1 = new Vector3(percentage, y, 0.0f);
				Vector3 p2 = new Vector3(nextPercentage, yn, 0.0f);
				Gizmos.DrawLine(this.transform.TransformPoint(p1),
								this.transform.TransformPoint(p2));
			}
		}
	}

	public void OnValidate()
	{
		this.curve = new UniformCurve(this.mode);
		this.points.ForEach(x => this.curve.AddPoint(x));
	}
}
