/*
 * Edits a spline in the Unity editor, keeping the inspector array controlPoints and a private
 * Spline in step. OnValidate pushes the array and flags into the spline, reads the nodes back into
 * the array and raises OnSplineChanged; SetSpline goes the other way and loads an existing spline
 * into the array. OnDrawGizmos samples and draws the curve and its control polygon. OnSceneGUI
 * picks a gizmo sphere on mouse-down and stores a closure in selectionAction that draws a position
 * handle on later calls, writes any move back into controlPoints and calls OnValidate again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class SplineComponent : MonoBehaviour
{
	/// <summary>
	/// Positions are in local space; every draw and hit test passes them through
	/// transform.TransformPoint. The tangent fields are turned into handle positions with
	/// Spline.CalculateLeft/RightControlPoint.
	/// </summary>
	public ControlPoint[] controlPoints = new ControlPoint[0];
	[Range(0.0f, 4.0f)]
	public float automaticTangentScale = 1.0f;
	public bool automaticTangents = true;
	public bool shouldLoop;
	public bool showOrientation;
	public bool showArcLength;
	public bool uniformLength;
	public bool splitTangents;
	public float gizmoRadius = 0.5f;
	/// <summary>
	/// Raised after SetSpline and after each OnValidate; SplineMesh subscribes to rebuild its mesh.
	/// </summary>
	public Action OnSplineChanged;
	/// <summary>
	/// Cleared and refilled from controlPoints on every OnValidate.
	/// </summary>
	private Spline spline = new Spline();

	/// <summary>
	/// The active handle closure from RaycastControlPoints; it returns true when it moved
	/// something, and null means no handle is active.
	/// </summary>
	private Func<bool> selectionAction;

	public void SetSpline(Spline spline)
	{
		// Keeps the result of DeepClone rather than the caller's spline object.
		this.spline = spline.DeepClone();
		automaticTangentScale = spline.AutomaticTangentScale;
		automaticTangents = spline.AutomaticTangents;
		shouldLoop = spline.ShouldLoop;
		// Forced on so the next OnValidate does not average the loaded left and right tangents,
		// which would reshape the loaded curve.
		splitTangents = true;
		// Rebuilt from the spline's node count, so an empty spline gives an empty array.
		controlPoints = Enumerable.Range(0, spline.GetNodeCount()).Select(i =>
		{
			return new ControlPoint
			(
				spline.GetLeftTangent(i),
				spline.GetNodePosition(i),
				spline.GetRightTangent(i)
			);
		}).ToArray();
		if(OnSplineChanged != null)
			OnSplineChanged();
	}
	public Spline GetSpline()
	{
		return this.spline;
	}

	private void OnEnable()
	{
		// Drops any closure from before the component was disabled, since it holds an index that
		// may no longer fit controlPoints.
		selectionAction = null;
	}


	private void OnValidate()
	{
		// Without clearing, every validation would append the nodes again.
		spline.Clear();
		spline.AutomaticTangentScale = automaticTangentScale;
		spline.AutomaticTangents = automaticTangents;
		spline.ShouldLoop = shouldLoop;
		foreach(ControlPoint controlPoint in controlPoints)
		{
			if(!splitTangents)
				controlPoint.leftTangent = controlPoint.rightTangent = (controlPoint.leftTangent + controlPoint.rightTangent) * 0.5f;
			spline.AddNode(controlPoint.center,
						   controlPoint.leftTangent,
						   controlPoint.rightTangent);
		}
		// Reads the nodes back so the inspector array shows what the spline holds after AddNode.
		controlPoints = Enumerable.Range(0, spline.GetNodeCount()).Select(i =>
		{
			return new ControlPoint
			(
				spline.GetLeftTangent(i),
				spline.GetNodePosition(i),
				spline.GetRightTangent(i)
			);
		}).ToArray();
		if(OnSplineChanged != null)
			OnSplineChanged();
	}

	private void OnDrawGizmos()
	{
		// Drops a stale handle closure once another object is selected.
		if(!IsSelected())
			selectionAction = null;

		DrawControlGizmos();

		List<Vector3> points = new List<Vector3>();
		List<Quaternion> rots = new List<Quaternion>();
		// 100 segments give 101 samples, with percentages 0 and 1 both included.
		const int NumSegments = 100;
		for(int i = 0; i <= NumSegments; i++)
		{
			float percentage = (float)i / NumSegments;
			
			Vector3 point;
			Vector3 direction;
			spline.Evaluate(percentage, uniformLength, out point, out direction);

			points.Add(point);
			rots.Add(Quaternion.LookRotation(direction));
		}
		for(int i = 0; i < points.Count; i++)
		{
			// The last sample has no successor, so it only gets an orientation axis.
			if(i != points.Count-1)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.TransformPoint(points[i]), transform.TransformPoint(points[i + 1]));
			}
			if(this.showOrientation)
				GizmoUtilities.DrawAxis(transform.TransformPoint(points[i]), transform.rotation * rots[i], 0.1f);
		}

		Gizmos.color = Color.blue;
		// Looping adds the closing segment from the last point back to the first through the
		// modulo below, e.g. 4 points give 4 segments with looping and 3 without. With no points
		// the loop body does not run.
		int tangentLines = this.shouldLoop ? controlPoints.Length : controlPoints.Length - 1;
		for(int i = 0; i < tangentLines; i++)
		{
			Vector3 p0 = this.controlPoints[(i + 0) % this.controlPoints.Length].center;
			Vector3 p1 = this.controlPoints[(i + 0) % this.controlPoints.Length].rightTangent;
			Vector3 p2 = this.controlPoints[(i + 1) % this.controlPoints.Length].leftTangent;
			Vector3 p3 = this.controlPoints[(i + 1) % this.controlPoints.Length].center;
			// Converts stored tangents into handle positions so the blue lines trace the control
			// polygon p0, r0, r1, p3.
			Vector3 r0 = Spline.CalculateRightControlPoint(p0, p1);
			Vector3 r1 = Spline.CalculateLeftControlPoint(p3, p2);
			Gizmos.DrawLine(transform.TransformPoint(p0),
							transform.TransformPoint(r0));
			Gizmos.DrawLine(transform.TransformPoint(r0),
							transform.TransformPoint(r1));
			Gizmos.DrawLine(transform.TransformPoint(r1),
							transform.TransformPoint(p3));
		}
	}

	private void OnDrawGizmosSelected()
	{
		if(this.showArcLength)
		{
			// The plot lies in the local XY plane as a 30-unit square.
			float scale = 30.0f;
			
			// Draw axes
			Gizmos.color = Color.gray;
			for(int i = 0; i <= 10; i++)
			{
				float x = i / 10.0f;
				float y = i / 10.0f;
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(0.0f, y, 0.0f) * scale),
								transform.TransformPoint(new Vector3(1.0f, y, 0.0f) * scale));
				Gizmos.DrawLine(transform.TransformPoint(new Vector3(x, 0.0f, 0.0f) * scale),
								transform.TransformPoint(new Vector3(x, 1.0f, 0.0f) * scale));
			}

			// Red curve: x is the spline parameter and y is the accumulated chord length over
			// 10000 samples divided by GetSplineLength.
			int numSegments = 10000;
			float distance = 0.0f;
			float totalDistance = spline.GetSplineLength();
			// Draw curve
			Gizmos.color = Color.red;
			for(int i = 0; i < numSegments; i++)
			{
				float percentage = (float)i / numSegments;
				float nextPercentage = (float)(i + 1) / numSegments;

				Vector3 point = spline.EvaluatePosition(percentage, uniformLength);
				Vector3 nextPoint = spline.EvaluatePosition(nextPercentage, uniformLength);
				float nextDistance = distance + (nextPoint - point).magnitude;

				Vector3 p1 = new Vector3(percentage, distance / totalDistance, 0.0f);
				Vector3 p2 = new Vector3(nextPercentage, nextDistance / totalDistance, 0.0f);
				Gizmos.DrawLine(transform.TransformPoint(p1 * scale),
								transform.TransformPoint(p2 * scale));

				distance = nextDistance;
			}
		
			// Draw inverted curve
			int numBezierSegments = 1000;
			distance = 0.0f;
			totalDistance = spline.GetSplineLength();
			Gizmos.color = Color.blue;
			for(int i = 0; i < numBezierSegments; i++)
			{
				float percentage = (float)i / numBezierSegments;
				float nextPercentage = (float)(i + 1) / numBezierSegments;

				float d1 = spline.GetSplineLengthPartial(percentage);
				float d2 = spline.GetSplineLengthPartial(nextPercentage);

				Vector3 p1 = new Vector3(percentage, d1 / totalDistance, 0.0f);
				Vector3 p2 = new Vector3(nextPercentage, d2 / totalDistance, 0.0f);
				Gizmos.DrawLine(transform.TransformPoint(p1 * scale),
								transform.TransformPoint(p2 * scale));
			}
		}
	}

	public void OnSceneGUI()
	{
		// Only a mouse-down picks a new target. A miss returns null and leaves the current
		// selectionAction in place, so clicking empty space keeps the active handle.
		if(Event.current.type == EventType.mouseDown)
		{
			Ray ray = GizmoUtilities.GUIPointToWorldRay(Event.current.mousePosition);

			var selection = RaycastControlPoints(ray);
			if(selection != null)
				selectionAction = selection;
		}

		// The closure runs on every call so its handle stays drawn; a true result means data
		// moved, so the object is marked dirty and the spline is rebuilt and announced.
		if(selectionAction != null && selectionAction())
		{
			AssetUtilities.SetDirty(this);
			OnValidate();
		}

		// Unity's default handles are hidden while a custom handle is active.
		GizmoUtilities.HideDefaultHandles(selectionAction == null ? false : true);
	}

	private void DrawControlGizmos()
	{
		Gizmos.color = Color.green;
		// This sphere sits at the object's world position and is the pick target for moving the
		// whole object.
		Gizmos.DrawSphere(this.transform.position, this.gizmoRadius);
		Gizmos.color = Color.white;
		foreach(ControlPoint p in controlPoints)
		{
			Vector3 r0 = Spline.CalculateLeftControlPoint(p.center, p.leftTangent);
			Vector3 r1 = Spline.CalculateRightControlPoint(p.center, p.rightTangent);
			// Tangent handles are drawn at half radius, matching the sphere sizes
			// RaycastControlPoints tests against.
			Gizmos.DrawSphere(transform.TransformPoint(r0), 0.5f * gizmoRadius);
			Gizmos.DrawSphere(transform.TransformPoint(p.center), gizmoRadius);
			Gizmos.DrawSphere(transform.TransformPoint(r1), 0.5f * gizmoRadius);
		}
	}

	/* Event methods */
	public void OnSelected()
	{
		selectionAction = null;
	}
	public void OnDeselected()
	{
		GizmoUtilities.HideDefaultHandles(false);
	}
	private bool IsSelected()
	{
		return (AssetUtilities.GetSelectedObject() == gameObject);
	}
	/// <summary>
	/// Tests each control point in array order: center first, then the left handle, then the right
	/// handle. The first hit wins, and the transform sphere is tried only after every control
	/// point. Each branch returns at once, so the captured loop index i keeps the index of the hit
	/// point.
	/// </summary>
	private Func<bool> RaycastControlPoints(Ray ray)
	{
		float dist = 0.0f;
		for(int i = 0; i < controlPoints.Length; i++)
		{
			Vector3 p = controlPoints[i].center;
			Vector3 r0 = Spline.CalculateLeftControlPoint(p, controlPoints[i].leftTangent);
			Vector3 r1 = Spline.CalculateRightControlPoint(p, controlPoints[i].rightTangent);
			Sphere s = new Sphere(transform.TransformPoint(p), gizmoRadius);
			if(s.Raycast(ray, out dist))
			{
				/* Pivot */
				Func<bool> func = delegate()
				{
					// The array may have shrunk since the click, for instance through SetSpline or
					// an inspector edit; the closure then clears itself.
					if(i >= controlPoints.Length) { selectionAction = null; return false; }
					Vector3 c0 = transform.TransformPoint(controlPoints[i].center);
					Vector3 c1 = GizmoUtilities.DrawPositionHandle(c0);
					if(c0 != c1)
					{
						// The handle works in world space, so the result is converted back to
						// local space before it is stored.
						controlPoints[i].center = transform.InverseTransformPoint(c1);
						return true;
					}
					return false;
				};
				return func;
			}
			s = new Sphere(transform.TransformPoint(r0), 0.5f * gizmoRadius);
			if(s.Raycast(ray, out dist))
			{
				/* Left tangent */
				Func<bool> func = delegate()
				{
					if(i >= controlPoints.Length) { selectionAction = null; return false; }
					// Recomputed from current data on each call rather than reusing the hit-test
					// value, since the point may have moved since the click.
					r0 = Spline.CalculateLeftControlPoint(controlPoints[i].center, controlPoints[i].leftTangent);
					Vector3 l0 = transform.TransformPoint(r0);
					Vector3 l1 = GizmoUtilities.DrawPositionHandle(l0);
					if(l0 != l1)
					{
						r0 = transform.InverseTransformPoint(l1);
						controlPoints[i].leftTangent = Spline.CalculateLeftTangent(controlPoints[i].center, r0);
						// When tangents are not split, the new left tangent is also copied into
						// the right one.
						controlPoints[i].rightTangent = splitTangents ? controlPoints[i].rightTangent : controlPoints[i].leftTangent;
						return true;
					}
					return false;
				};
				return func;
			}
			s = new Sphere(transform.TransformPoint(r1), 0.5f * gizmoRadius);
			if(s.Raycast(ray, out dist))
			{
				/* Right tangent */
				Func<bool> func = delegate()
				{
					if(i >= controlPoints.Length) { selectionAction = null; return false; }
					r1 = Spline.CalculateRightControlPoint(controlPoints[i].center, controlPoints[i].rightTangent);
					Vector3 h0 = transform.TransformPoint(r1);
					Vector3 h1 = GizmoUtilities.DrawPositionHandle(h0);
					if(h0 != h1)
					{
						r1 = transform.InverseTransformPoint(h1);
						controlPoints[i].rightTangent = Spline.CalculateRightTangent(controlPoints[i].center, r1);
						// The same rule as for the left handle: unsplit tangents take the new
						// right value.
						controlPoints[i].leftTangent = splitTangents ? controlPoints[i].leftTangent : controlPoints[i].rightTangent;
						return true;
					}
					return false;
				};
				return func;
			}
		}
		Sphere tForm = new Sphere(transform.position, gizmoRadius);
		if(tForm.Raycast(ray, out dist))
		{
			/* Transform */
			Func<bool> func = delegate()
			{
				Vector3 c = GizmoUtilities.DrawPositionHandle(transform.position);
				if(transform.position != c)
				{
					// Moves the object directly in world space; control points follow because they
					// are local.
					transform.position = c;
					return true;
				}
				return false;
			};
			return func;
		}
		return null;
	}
}
