/*
 * Curve interpolation modes: linear or cubic Bézier.
 */
using UnityEngine;


public enum UniformCurveMode {
	LINEAR,
	CUBIC_BEZIER
}
