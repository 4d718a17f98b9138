using OffworldInterfaces;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The spline class allows you to interpolate a curve through three or more points, for example, to create a flight path or a fixed camera track.
/// The meaning of the points is either a <i>knot on a spline</i> or a <i>control point on a bezier curve</i>, depending on your perspective.
/// </summary>
/// <remarks>
/// The shape of the spline through each point is controlled by the tangent of the spline at the point itself and
/// the tangent of the point before or after.
/// </remarks>
public class Spline {

    /// <summary>
    /// This stores the information of each point or knot on the spline.
    /// </summary>
    private class SplineNode {
        /// <summary>
        /// Position is readonly, so Translate replaces nodes rather than moving them; tangents stay
        /// mutable for UpdateDirty.
        /// </summary>
        public readonly Vector3 position;

        public Vector3 leftTangent;
        public Vector3 rightTangent;

        public SplineNode(Vector3 position, Vector3 leftTangent, Vector3 rightTangent) {
            this.position = position;

            this.leftTangent = leftTangent;
            this.rightTangent = rightTangent;
        }

        /// <summary>
        /// Checks equality between this object and another.
        /// </summary>
        /// <param name="obj">Another object.</param>
        /// <returns>True if the objects are equal.</returns>
        public override bool Equals(object obj) {
            SplineNode other = obj as SplineNode;

            if (other == null) {
                return false;
            }

            if (position != other.position) {
                return false;
            }

            if (leftTangent != other.leftTangent) {
                return false;
            }

            if (rightTangent != other.rightTangent) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a hash code for this object for use in data structures.
        /// </summary>
        /// <returns>A hash code.</returns>
        public override int GetHashCode() {
            // XOR of the three hashes is order-insensitive, so swapped tangents produce the same
            // hash; Equals still tells them apart.
            return position.GetHashCode() ^
                leftTangent.GetHashCode() ^
                rightTangent.GetHashCode();
        }

        /// <summary>
        /// Gets a text description of this object.
        /// </summary>
        /// <returns>Information about the object.</returns>
        public override string ToString() {
            return "{" + position + ", " + leftTangent + ", " + rightTangent + "}";
        }
    }

    /// <summary>
    /// Segment index plus a 0..1 position inside that segment, as produced by CalculateSegment.
    /// </summary>
    public struct SplineSegment {
        public int segment;
        public float remainder;

        public SplineSegment(int segment, float remainder) {
            this.segment = segment;
            this.remainder = remainder;
        }
    }

    private bool shouldLoop;
    private float automaticTangentScale = 1.0f;
    private bool automaticTangents = true;

    /// <summary>
    /// Setting any property or changing nodes sets this flag; tangents, length and the uniform
    /// lookup are rebuilt lazily on the next read.
    /// </summary>
    private bool needsUpdate = true;
    private float cachedSplineLength = 0.0f;
    private UniformCurve cachedLengthToPercentage = null;

    private List<SplineNode> nodes = new List<SplineNode>();

    /// <summary>
    /// Gets and sets the automatic tangent scale. This value will be kept at or above 0.00001.
    /// </summary>
    public float AutomaticTangentScale {
        get {
            return automaticTangentScale;
        }
        set {
            automaticTangentScale = Mathf.Max(value, 0.00001f);
            needsUpdate = true;
        }
    }

    /// <summary>
    /// Gets and sets whether or not the spline has automatic tangents.
    /// By default, the spline manages its own tangents.
    /// </summary>
    public bool AutomaticTangents {
        get {
            return automaticTangents;
        }
        set {
            automaticTangents = value;
            needsUpdate = true;
        }
    }

    /// <summary>
    /// Gets and sets whether or not the spline should loop.
    /// </summary>
    public bool ShouldLoop {
        get {
            return shouldLoop;
        }
        set {
            shouldLoop = value;
            needsUpdate = true;
        }
    }

    /// <summary>
    /// Clears the spline.
    /// </summary>
    public void Clear() {
        nodes.Clear();
        needsUpdate = true;
    }

    /// <summary>
    /// Add a new spline node to the spline. The spline creates symmetrical tangents.
    /// </summary>
    /// <param name="position">A position.</param>
    /// <param name="tangent">A tangent.</param>
    public void AddNode(Vector3 position, Vector3 tangent) {
        nodes.Add(new SplineNode(position, tangent, tangent));
        needsUpdate = true;
    }

    /// <summary>
    /// Add a new spline node to the spline.
    /// </summary>
    /// <param name="position">A position.</param>
    /// <param name="leftTangent">A left handed tangent.</param>
    /// <param name="rightTangent">A right handed tangent.</param>
    public void AddNode(Vector3 position, Vector3 leftTangent, Vector3 rightTangent) {
        nodes.Add(new SplineNode(position, leftTangent, rightTangent));
        needsUpdate = true;
    }

    /// <summary>
    /// Calculates the control points of a cublic bezier using the spline tangent at a point.
    /// </summary>
    /// <returns>The left control point.</returns>
    public static Vector3 CalculateLeftControlPoint(Vector3 position, Vector3 leftTangent) {
        // One third of the Hermite tangent gives the matching cubic Bezier control point, e.g.
        // tangent (3,0,0) puts it 1 unit before the position.
        return position - (leftTangent / 3.0f);
    }

    /// <summary>
    /// Calculates the control points of a cublic bezier using the spline tangent at a point.
    /// </summary>
    /// <returns>The right control point.</returns>
    public static Vector3 CalculateRightControlPoint(Vector3 position, Vector3 rightTangent) {
        return position + (rightTangent / 3.0f);
    }

    /// <summary>
    /// Calculates the spline tangent of a point using the control points of a cubic bezier.
    /// </summary>
    /// <returns>The spline tangents of a point.</returns>
    public static Vector3 CalculateLeftTangent(Vector3 position, Vector3 leftControlPoint) {
        return (position - leftControlPoint) * 3.0f;
    }

    /// <summary>
    /// Calculates the spline tangent of a point using the control points of a cubic bezier.
    /// </summary>
    /// <returns>The spline tangents of a point.</returns>
    public static Vector3 CalculateRightTangent(Vector3 position, Vector3 rightControlPoint) {
        return  (rightControlPoint - position) * 3.0f;
    }

    /// <summary>
    /// Gets the number of nodes of the spline.
    /// </summary>
    public int GetNodeCount() {
        return nodes.Count;
    }

    /// <summary>
    /// Gets the position of a node.
    /// </summary>
    /// <param name="index">Node index.</param>
    public Vector3 GetNodePosition(int index) {
        // Reads the position without UpdateDirty, since positions never depend on the cached data.
        return GetNode(index).position;
    }

    /// <summary>
    /// Gets the left tangent of a node.
    /// </summary>
    /// <param name="index">Node index.</param>
    public Vector3 GetLeftTangent(int index) {
        UpdateDirty();

        return GetNode(index).leftTangent;
    }

    /// <summary>
    /// Gets the right tangent of a node.
    /// </summary>
    /// <param name="index">Node index.</param>
    public Vector3 GetRightTangent(int index) {
        UpdateDirty();

        return GetNode(index).rightTangent;
    }

    /// <summary>
    /// Translates a spline path.
    /// </summary>
    public void Translate(Vector3 translation) {
        for (int i = 0; i < nodes.Count; i++) {
            SplineNode node = nodes[i];
            // A new node is needed because position is readonly; the tangents carry over
            // unchanged.
            nodes[i] = new SplineNode(node.position + translation, node.leftTangent, node.rightTangent);
        }

        needsUpdate = true;
    }

    /// <summary>
    /// Gets a spline node based on a spline control index. If the index is out of bounds, it wraps when looping and is clamped otherwise.
    /// </summary>
    private SplineNode GetNode(int index) {
        // Returns null when empty; callers that read fields afterwards must check the count first.
        if (nodes.Count == 0) {
            return null;
        }

        if (MathUtilities.InRange(index, 0, nodes.Count - 1)) {
            return nodes[index];
        }

        if (shouldLoop) {
            // When looping, -1 maps to the last node and Count maps to the first, so the closing
            // segment joins the ends.
            index = MathUtilities.WrapInt(index, nodes.Count);
            return nodes[index];
        }

        // When not looping, the neighbours of an end node are the end node itself, so automatic
        // tangents there use half the one-sided difference.
        index = Mathf.Clamp(index, 0, nodes.Count - 1);
        return nodes[index];
    }

    /// <summary>
    /// Updates the spline parameters.
    /// </summary>
    private void UpdateDirty() {
        if (!needsUpdate) {
            return;
        }

        needsUpdate = false;

        for (int nodeIndex = 0; nodeIndex < nodes.Count; nodeIndex++) {
            SplineNode previous = GetNode(nodeIndex - 1);
            SplineNode current = GetNode(nodeIndex);
            SplineNode next = GetNode(nodeIndex + 1);

            if (automaticTangents) {
                // Catmull-Rom style tangent: half the span between the neighbours, e.g. neighbours
                // at x = 0 and x = 4 give (2,0,0) at scale 1.
                current.leftTangent = current.rightTangent = (next.position - previous.position) * 0.5f * automaticTangentScale;
            }

            // Replace zero tangents, e.g. from coincident points, so the path keeps a direction
            if (current.leftTangent == Vector3.zero) {
                current.leftTangent = Vector3.forward;
            }

            if (current.rightTangent == Vector3.zero) {
                current.rightTangent = Vector3.forward;
            }
        }

        // Length must be computed before the lookup curve, and both after the tangents, since
        // every sample uses the new tangents.
        cachedSplineLength = CalculateSplineLength();
        cachedLengthToPercentage = CalculateLengthToPercentage();
    }

    public int GetNumNodeSegments() {
        // A loop adds the closing segment from the last node back to the first; one node without
        // looping gives 0 segments.
        return shouldLoop ? nodes.Count : nodes.Count - 1;
    }

    /// <summary>
    /// Calculates a segment represented by a struct. This can be used to extract other data from the spline.
    /// </summary>
    /// <param name="percentage">A percentage representing how far along the curve.</param>
    /// <param name="uniformLength">Whether or not the spline should consider the path as uniform, based on the length of each segment.</param>
    /// <returns>The segment struct.</returns>
    public SplineSegment CalculateSegment(float percentage, bool uniformLength) {
        UpdateDirty();

        // Looping wraps the input, so 1.25 becomes 0.25; otherwise it is clamped to 0..1.
        percentage = shouldLoop ? Mathf.Repeat(percentage, 1.0f) : Mathf.Clamp01(percentage);
        // For uniform sampling, maps a fraction of the arc length to the matching curve parameter.
        percentage = uniformLength ? cachedLengthToPercentage.Evaluate(percentage) : percentage;

        int segmentCount = GetNumNodeSegments();
        percentage *= segmentCount;

        // Clamping keeps percentage 1.0 in the last segment with remainder 1 instead of stepping
        // one past the end.
        int segment = Mathf.Min((int) percentage, segmentCount - 1);
        float remainder = percentage - segment;

        return new SplineSegment(segment, remainder);
    }

    /// <summary>
    /// Evaluates the spline.
    /// </summary>
    /// <param name="percentage">A percentage value where 0.0f represents the start of the curve, and 1.0f represents the end of the curve. If the curve is not looping, this value will be clamped into the range of 0.0f to 1.0f. Otherwise, this value wraps around.</param>
    /// <param name="uniformLength">Whether or not the spline should consider the path as uniform, based on the length of each segment.</param>
    /// <returns>The curve position.</returns>
    public Vector3 EvaluatePosition(float percentage, bool uniformLength) {
        Vector3 position, tangent;
        Evaluate(percentage, uniformLength, out position, out tangent);
        return position;
    }

    /// <summary>
    /// Evaluates the spline.
    /// </summary>
    /// <param name="percentage">A percentage value where 0.0f represents the start of the curve, and 1.0f represents the end of the curve. If the curve is not looping, this value will be clamped into the range of 0.0f to 1.0f. Otherwise, this value wraps around.</param>
    /// <param name="uniformLength">Whether or not the spline should consider the path as uniform, based on the length of each segment.</param>
    /// <returns>The curve tangent.</returns>
    public Vector3 EvaluateTangent(float percentage, bool uniformLength) {
        Vector3 position, tangent;
        Evaluate(percentage, uniformLength, out position, out tangent);
        return tangent;
    }

    /// <summary>
    /// Evaluates the spline.
    /// </summary>
    /// <param name="percentage">A percentage value where 0.0f represents the start of the curve, and 1.0f represents the end of the curve. If the curve is not looping, this value will be clamped into the range of 0.0f to 1.0f. Otherwise, this value wraps around.</param>
    /// <param name="uniformLength">Whether or not the spline should consider the path as uniform, based on the length of each segment.</param>
    /// <param name="position">The curve position.</param>
    /// <param name="tangent">The curve tangent.</param>
    public void Evaluate(float percentage, bool uniformLength, out Vector3 position, out Vector3 tangent) {
        position = Vector3.zero;
        tangent = Vector3.forward;

        // With no nodes, returns the defaults (origin, forward) rather than evaluating.
        if (nodes.Count == 0) {
            return;
        }

        UpdateDirty();

        SplineSegment segmentData = CalculateSegment(percentage, uniformLength);
        EvaluateSegment(segmentData.segment, segmentData.remainder, out position, out tangent);
    }

    /// <summary>
    /// Evaluates a segment of the spline.
    /// </summary>
    /// <param name="segment">A segment index.</param>
    /// <param name="remainder">Local unit interval of the segment.</param>
    /// <param name="position">The segment position.</param>
    /// <param name="tangent">The segment tangent.</param>
    private void EvaluateSegment(int segment, float remainder, out Vector3 position, out Vector3 tangent) {
        SplineNode node1 = GetNode(segment);
        SplineNode node2 = GetNode(segment + 1);

        Vector3 p1 = node1.position;
        Vector3 p2 = node2.position;
        Vector3 t1 = node1.rightTangent;
        Vector3 t2 = node2.leftTangent;

        float time = remainder;
        float time2 = time * time;
        float time3 = time2 * time;

        // Cubic Hermite basis: h1 and h3 weight the end points, h2 and h4 the outgoing and
        // incoming tangents.
        float h1 = ((2 * time3) - (3 * time2)) + 1;
        float h2 = (1 * time3) - (2 * time2) + time;
        float h3 = ((-2 * time3) + (3 * time2));
        float h4 = (1 * time3) - (1 * time2);

        position = (h1 * p1) + (h2 * t1) + (h3 * p2) + (h4 * t2);

        // Derivatives of h1..h4 with respect to time, giving the curve tangent rather than a
        // normalised direction.
        float d1 = (6 * time2) - (6 * time);
        float d2 = (3 * time2) - (4 * time) + 1;
        float d3 = (-6 * time2) + (6 * time);
        float d4 = (3 * time2) - (2 * time);

        tangent = (d1 * p1) + (d2 * t1) + (d3 * p2) + (d4 * t2);
    }

    /// <summary>
    /// Calculates the length of the spline.
    /// </summary>
    /// <returns>The length of the spline.</returns>
    public float GetSplineLength() {
        UpdateDirty();

        return cachedSplineLength;
    }

    /// <summary>
    /// Calculates the length of the spline.
    /// </summary>
    /// <returns>The length of the spline.</returns>
    public float GetSplineLengthSlow() {
        UpdateDirty();

        // Brute force over 10000 chords using non-uniform parameters, for comparison with the
        // quadrature result.
        int steps = 10000;
        float sum = 0.0f;

        for (int i = 0; i < steps; i++) {
            float time1 = ((float) i) / ((float) steps);
            float time2 = ((float) (i + 1)) / ((float) steps);

            Vector3 positionStep1 = EvaluatePosition(time1, false);
            Vector3 positionStep2 = EvaluatePosition(time2, false);

            sum += Vector3.Magnitude(positionStep2 - positionStep1);
        }

        return sum;
    }

    /// <summary>
    /// Calculates the length of the spline.
    /// </summary>
    /// <returns>The length of the spline.</returns>
    public float GetSplineLengthProfiled() {
        // Do not use the cache.
        needsUpdate = true;

        using (new ProfilePrintScope("UpdateDirty")) {
            UpdateDirty();
        }

        using (new ProfilePrintScope("CalculateLengthToPercentage")) {
            CalculateLengthToPercentage();
        }

        using (new ProfilePrintScope("GetSplineLength")) {
            return CalculateSplineLength();
        }
    }

    /// <summary>
    /// Calculates the length of the spline.
    /// </summary>
    /// <param name="percentage">The percentage at which to stop the length.</param>
    /// <returns>The length of the spline.</returns>
    public float GetSplineLengthPartial(float percentage) {
        UpdateDirty();

        // Uses non-uniform parameters, so percentage is a curve parameter, not a fraction of
        // length.
        SplineSegment segmentData = CalculateSegment(percentage, false);

        float sum = 0.0f;

        for (int i = 0; i < segmentData.segment; i++) {
            sum += CalculateSplineSegmentLength(i, 1.0f);
        }

        sum += CalculateSplineSegmentLength(segmentData.segment, segmentData.remainder);

        return sum;
    }

    /// <summary>
    /// Calculates the length of the spline.
    /// </summary>
    /// <returns>The length of the spline.</returns>
    private float CalculateSplineLength() {
        int segmentCount = GetNumNodeSegments();

        float sum = 0.0f;

        for (int i = 0; i < segmentCount; i++) {
            sum += CalculateSplineSegmentLength(i, 1.0f);
        }

        return sum;
    }

    /// <summary>
    /// Reference: http://en.wikipedia.org/wiki/Gaussian_quadrature
    /// Reference: http://pomax.github.io/bezierinfo/#arclength
    /// Reference: http://en.wikipedia.org/wiki/Arc_length
    /// Reference: http://gamedev.stackexchange.com/questions/48827/estimate-speed-through-bezier-interpolation
    /// </summary>
    private float CalculateSplineSegmentLength(int segment, float remainder) {
        if (nodes.Count == 0) {
            return 0.0f;
        }

        UpdateDirty();

        // Five-point Gauss-Legendre weights, with nodes mapped from -1..1 onto 0..1; the weights
        // sum to 2, hence the division by 2.
        float[] weights = { 0.236927f, 0.478629f, 0.568889f, 0.478629f, 0.236927f };
        float[] abscissae = { 0.04690998769555211f, 0.23076549207622623f, 0.5f, 0.7692345079237738f, 0.9530900123044479f };

        float length = 0.0f;

        Vector3 position;
        Vector3 tangent;

        for (int i = 0; i < weights.Length; i++) {
            // Sampling at abscissa times remainder integrates only from 0 up to remainder within
            // the segment.
            EvaluateSegment(segment, (abscissae[i] * remainder), out position, out tangent);
            length += tangent.magnitude * weights[i];
        }

        // Rescales the 0..1 rule to 0..remainder; the weights sum to 2, e.g. a constant speed of 5
        // over the whole segment gives 5.
        length = (length * remainder) / 2.0f;
        return length;
    }

    /// <summary>
    /// Calculates a function that converts from length to percentage.
    /// </summary>
    private UniformCurve CalculateLengthToPercentage() {
        // Constant false, so only the linear branch below runs.
        bool bezierTest = false;

        if (bezierTest) {
            UniformCurve curve3 = new UniformCurve(UniformCurveMode.CUBIC_BEZIER);
            curve3.AddPoint(0.0f);
            int numSegments = GetNumNodeSegments();
            float val0 = 0.0f;
            for (int segIter = 0; segIter < numSegments; ++segIter) {
                float val1 = val0;
                float val2 = val0 + CalculateSplineSegmentLength(segIter, 6.0f / 36.0f);
                float val3 = val0 + CalculateSplineSegmentLength(segIter, 12.0f / 36.0f);
                float val4 = val0 + CalculateSplineSegmentLength(segIter, 18.0f / 36.0f);
                float val5 = val0 + CalculateSplineSegmentLength(segIter, 24.0f / 36.0f);
                float val6 = val0 + CalculateSplineSegmentLength(segIter, 30.0f / 36.0f);
                float val7 = val0 + CalculateSplineSegmentLength(segIter, 36.0f / 36.0f);
                UniformCurve.GetCubicBezierControlPoints(val1, ref val2, ref val3, val4);
                UniformCurve.GetCubicBezierControlPoints(val4, ref val5, ref val6, val7);
                curve3.AddPoint(val2);
                curve3.AddPoint(val3);
                curve3.AddPoint(val4);
                curve3.AddPoint(val5);
                curve3.AddPoint(val6);
                curve3.AddPoint(val7);
                val0 = val7;
            }
            curve3.ScalePoints(1.0f / val0);
            return curve3.GetInverse(curve3.GetNumSegments() * 4);
        }
        else {
            UniformCurve curve2 = new UniformCurve(UniformCurveMode.LINEAR);
            curve2.AddPoint(0.0f);
            // Eight chord samples per segment build cumulative length, then it is normalised and
            // inverted into a length-to-parameter lookup.
            int numSamples = GetNumNodeSegments() * 8;
            float totalSplineLength = 0.0f;
            Vector3 lastSplinePos = EvaluatePosition(0.0f, false);
            for (int i = 0; i < numSamples; ++i) {
                float iPct = ((float) i + 1) / (float) numSamples;
                Vector3 splinePos = EvaluatePosition(iPct, false);
                totalSplineLength += Vector3.Magnitude(splinePos - lastSplinePos);
                lastSplinePos = splinePos;
                curve2.AddPoint(totalSplineLength);
            }
            // Scale it to 0 to 1
            curve2.ScalePoints(1.0f / totalSplineLength);
            return curve2.GetInverse(numSamples * 2);
        }
    }

    /// <summary>
    /// Creates a semi-deep copy of the spline. This will be safe for editor serialization (No duplicate scripts
    /// in the spline objects) but will still share references to other objects.
    /// </summary>
    /// <returns>A copy of the spline.</returns>
    public Spline DeepClone() {
        Spline copySpline = new Spline();
        // Copies each node, so UpdateDirty on either spline changes only its own tangents.
        foreach (SplineNode node in nodes) {
            copySpline.nodes.Add(new SplineNode(node.position, node.leftTangent, node.rightTangent));
        }
        copySpline.automaticTangentScale = automaticTangentScale;
        copySpline.automaticTangents = automaticTangents;
        copySpline.shouldLoop = shouldLoop;

        return copySpline;
    }

    /// <summary>
    /// Checks equality between this object and another.
    /// </summary>
    /// <param name="obj">Another object.</param>
    /// <returns>True if the objects are equal.</returns>
    public override bool Equals(object obj) {
        Spline other = obj as Spline;

        if (other == null) {
            return false;
        }

        if (automaticTangentScale != other.automaticTangentScale) {
            return false;
        }

        if (automaticTangents != other.automaticTangents) {
            return false;
        }

        if (shouldLoop != other.shouldLoop) {
            return false;
        }

        if (!ListUtilities.Equals(nodes, other.nodes)) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets a hash code for this object for use in data structures.
    /// </summary>
    /// <returns>A hash code.</returns>
    public override int GetHashCode() {
        int hash = ListUtilities.GetHashCode(nodes);

        // Distinct bits, so the two flags do not cancel each other out in the XOR.
        hash ^= automaticTangents ? 1 : 0;
        hash ^= shouldLoop ? 2 : 0;
        hash ^= automaticTangentScale.GetHashCode();

        return hash;
    }

    /// <summary>
    /// Gets a text description of this object.
    /// </summary>
    /// <returns>Information about the object.</returns>
    public override string ToString() {
        return automaticTangents + " " + automaticTangentScale + " " + shouldLoop + " " + ListUtilities.ToString(nodes);
    }
}
