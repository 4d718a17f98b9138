/*
 * Builds a Spline for an arcing path between two world positions, raised by pathHeight above the
 * terrain. Paths up to 25.98 units apart in 2D get three nodes. Longer ones get end nodes plus
 * terrain-following samples from GetMidPoints, which reads tile heights from the game client and
 * widens peaks through DialateHeights. Tangents for each node are built from raised points near
 * its neighbours, and the spline is filled with these explicit tangents.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PathRenderUtils {
  public static Spline CreatePathSpline(Vector3 startLocation, Vector3 endLocation, float pathHeight, bool canDip) {
    // Shortcut with zero ascent and descent offsets.
    return PathRenderUtils.CreatePathSpline(startLocation, endLocation, pathHeight, 0, 0, canDip);
  }

  public static Spline CreatePathSpline(Vector3 startLocation, Vector3 endLocation, float pathHeight, float ascentOffset, float descentOffset, bool canDip) {
    Vector3 startPos = startLocation;
    Vector3 endPos = endLocation;
    bool shortPath = false;

    float distance = Utils.getDistance2D(startPos, endPos);
    if (distance <= 25.98f) {
      shortPath = true;
    }

    List<Vector3> controlPoints = new List<Vector3>();
    List<Vector3> leftTangents = new List<Vector3>();
    List<Vector3> rightTangents = new List<Vector3>();

    Vector3 forwardDir = Vector3.Normalize(endPos - startPos);

    //Hard offsets are how high/deep the first and last nodes are placed from the normal height
    Vector3 startHard = startPos;
    // The end tangents aim from ground level toward these raised points, so ascentOffset and
    // descentOffset change how steeply the path leaves and lands.
    startHard.y += (pathHeight + ascentOffset);
    Vector3 endHard = endPos;
    endHard.y += (pathHeight + descentOffset);

    //Here are the tangents at the beginning and end of the path...
    Vector3 tangentStart = Spline.CalculateRightTangent(startPos, startHard);
    Vector3 tangentEnd = Spline.CalculateLeftTangent(endPos, endHard);

    //Beginning node
    controlPoints.Add(startPos);
    leftTangents.Add(tangentStart);
    rightTangents.Add(tangentStart);
    if (shortPath) {
      //Short paths need at least 3 nodes to draw a proper curve
      Vector3 midPoint = (startPos + endPos) / 2.0f;
      midPoint.y += pathHeight;
      controlPoints.Add(midPoint);
      leftTangents.Add(forwardDir);
      rightTangents.Add(forwardDir);
    } else {
      // Samples start and end 8.66 units in from each end. For example, two ends 43.3 units apart
      // leave 25.98 between the inner points, so GetMidPoints makes 3 steps and 4 samples, and the
      // spline has 6 nodes.
      Vector3 manPos = startPos + Vector3.Normalize(endPos - startPos) * 8.66f;
      Vector3 postBoxPos = endPos + Vector3.Normalize(startPos - endPos) * 8.66f;
      forwardDir = Vector3.Normalize(postBoxPos - manPos);
      List<Vector3> midPoints = GetMidPoints(manPos, postBoxPos, pathHeight, canDip);
      for (int i = 0; i < midPoints.Count; ++i) {
        Vector3 midPoint = midPoints[i];
        Vector3 manPosHard = startHard;
        Vector3 postBoxHard = endHard;
        // The left tangent aims at a point 66% of the way from the previous sample, and the right
        // tangent at a point 33% toward the next. The first and last samples use the raised end
        // points instead.
        if (i > 0) {
          manPosHard = Vector3.Lerp(midPoints[i - 1], midPoint, 0.66f);
        }

        if (i < midPoints.Count - 1) {
          postBoxHard = Vector3.Lerp(midPoint, midPoints[i + 1], 0.33f);
        }

        controlPoints.Add(midPoint);
        leftTangents.Add(Spline.CalculateLeftTangent(midPoint, manPosHard));
        rightTangents.Add(Spline.CalculateRightTangent(midPoint, postBoxHard));
      }
    }
    //Ending node
    controlPoints.Add(endPos);
    leftTangents.Add(tangentEnd);
    rightTangents.Add(tangentEnd);

    Spline path = new Spline();
    float defaultScale = 25f;
    path.AutomaticTangentScale = defaultScale;
    path.AutomaticTangents = false;
    for (int i = 0; i < controlPoints.Count; ++i) {
      Vector3 leftTangent = leftTangents[i];
      Vector3 rightTangent = rightTangents[i];
      path.AddNode(controlPoints[i], leftTangent, rightTangent);
    }
    return path;
  }
  private static List<Vector3> GetMidPoints(Vector3 startPos, Vector3 endPos, float yOffset, bool canDip) {
    List<Vector3> midPoints = new List<Vector3>();
    float dist = Utils.getDistance2D(startPos, endPos);
    // At least one step, so there are always at least two samples with both ends included.
    int numPoints = Mathf.Max(1, Mathf.RoundToInt(dist / 8.66f));
    float previousY = startPos.y;
    for (int i = 0; i <= numPoints; i++) {
      float stepPos = (float)i / (float)numPoints;
      Vector3 lerpPos = Vector3.Lerp(startPos, endPos, stepPos);
      int tileId = TileClient.IDFromWorldPosition(lerpPos, AppMain.gApp.gameClient());
      //If we're not over a valid Tile, use previous height
      if (tileId < 0) {
        lerpPos.y = previousY;
      } else {
        float y = AppMain.gApp.gameClient().tileClient(tileId).getWorldPosition().y;
        //If we don't want to let tracks dip into the terrain, set it previous height
        if (!canDip && y < previousY) {
          lerpPos.y = previousY;
        } else {
          lerpPos.y = y;
        }
      }
      previousY = lerpPos.y;
      // The offset is added after previousY is stored, so it does not pile up from sample to
      // sample.
      lerpPos.y += yOffset;
      midPoints.Add(lerpPos);
    }
    DialateHeights(midPoints);
    return midPoints;
  }
  private static void DialateHeights(List<Vector3> points) {
    //Find Max heights and write them to list
    float[] maxHeights = new float[points.Count];
    for (int i = 0; i < points.Count; i++) {
      int leftIndex = Mathf.Max(0, i - 1);
      int rightIndex = Mathf.Min(points.Count - 1, i + 1);
      Vector3 point = points[i];
      maxHeights[i] = Mathf.Max(point.y, Mathf.Max(points[leftIndex].y, points[rightIndex].y));
    }
    //Update Points to new heights
    for (int i = 0; i < points.Count; i++) {
      points[i] = new Vector3(points[i].x, maxHeights[i], points[i].z);
    }
  }
}
