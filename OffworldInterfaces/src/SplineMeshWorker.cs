/*
 * Builds deformed mesh data in two phases. The constructor reads the source mesh arrays on the
 * calling thread. DoBackgroundWork fills the output arrays with numSegments copies of the source,
 * each bent onto its slice of the spline parameter, then passes itself to the owner's
 * WorkerFinished. DoMainthreadWork later assigns those arrays to a Unity Mesh. Only the
 * constructor and DoMainthreadWork touch Mesh objects.
 */
using UnityEngine;

public class SplineMeshWorker
{
	private SplineMesh owner;
	private Matrix4x4 sourceTransform;
	private int numSegments;
	private Spline spline;
	private bool uniformLength;

	private Vector3[] sourceVertices;
	private Vector3[] sourceNormals;
	private Vector4[] sourceTangents;
	private Vector2[] sourceTexCoords;
	private Color[] sourceColors;
	private int[] sourceIndices;

	private Vector3[] outputVertices;
	private Vector3[] outputNormals;
	private Vector4[] outputTangents;
	private Vector2[] outputTexCoords;
	private Color[] outputColors;
	private int[] outputIndices;

	public SplineMeshWorker(SplineMesh owner,
							Mesh sourceMesh,
							Matrix4x4 sourceTransform,
							int numSegments,
							Spline spline,
							bool uniformLength)
	{
		this.owner = owner;
		this.sourceTransform = sourceTransform;
		this.numSegments = numSegments;
		this.spline = spline;
		this.uniformLength = uniformLength;
		// A null mesh leaves the source arrays null, which UpdateMeshBuffers reports as having no
		// source mesh.
		if(sourceMesh != null)
		{
			this.sourceVertices = sourceMesh.vertices;
			this.sourceNormals = sourceMesh.normals;
			this.sourceTangents = sourceMesh.tangents;
			this.sourceTexCoords = sourceMesh.uv;
			this.sourceColors = sourceMesh.colors;
			this.sourceIndices = sourceMesh.triangles;
		}
	}

	public void DoBackgroundWork()
	{
		// Even after a warning the worker is handed back, so the owner's mesh gets cleared and
		// stays empty.
		string warning = this.UpdateMeshBuffers();
		if(warning != null)
			Debug.LogWarning(warning);
		this.owner.WorkerFinished(this);
	}

	public void DoMainthreadWork(Mesh outputMesh)
	{
		if(outputMesh != null)
		{
			// Clears before assigning; when no buffers were built, the mesh ends up empty.
			outputMesh.Clear();
			if(this.outputVertices != null)
			{
				// Update Unity Mesh with arrays calculated in background
				outputMesh.vertices = this.outputVertices;
				outputMesh.normals = this.outputNormals;
				outputMesh.tangents = this.outputTangents;
				outputMesh.uv = this.outputTexCoords;
				outputMesh.colors = this.outputColors;
				// Triangles go last because Unity checks indices against the vertices already
				// assigned.
				outputMesh.triangles = this.outputIndices;
			}
		}
	}

	private string UpdateMeshBuffers()
	{
		if(this.spline == null)
			return "SplineMesh Error: No source spline.";
		if(this.sourceVertices == null)
			return "SplineMesh Error: No source mesh.";
		if(this.numSegments < 1)
			return string.Format("SplineMesh Error: Invalid segment count ({0}).", this.numSegments);
		// e.g. a 24-vertex, 36-index cube at 10 segments gives 240 vertices and 360 indices.
		int totalVerts = this.sourceVertices.Length * this.numSegments;
		int totalIndices = this.sourceIndices.Length * this.numSegments;
		// Keeps the vertex count within what 16-bit mesh indices can address.
		if(totalVerts >= 65000 || totalIndices >= 1000000)
			return string.Format("SplineMesh Error: Too many output vertices ({0}) or indices ({1})", totalVerts, totalIndices);

		this.outputVertices = new Vector3[totalVerts];
		this.outputNormals = new Vector3[totalVerts];
		this.outputTangents = new Vector4[totalVerts];
		this.outputTexCoords = new Vector2[totalVerts];
		this.outputColors = new Color[totalVerts];
		this.outputIndices = new int[totalIndices];

		// Normals take the inverse-transpose so they stay perpendicular under non-uniform
		// sourceScale.
		Matrix4x4 sourceTransformIT = this.sourceTransform.inverse.transpose;
		for(int i = 0; i < this.numSegments; i++)
		{
			int startVertex = i * this.sourceVertices.Length;
			int startIndex = i * this.sourceIndices.Length;
			// Segment i covers parameters i/n to (i+1)/n, e.g. n = 4 and i = 1 cover 0.25 to 0.5.
			float startPercentage = (float)i / this.numSegments;
			float endPercentage = (float)(i + 1) / this.numSegments;
			this.AddMeshToBuffers(startVertex,
								  startIndex,
								  this.spline,
								  this.uniformLength,
								  startPercentage,
								  endPercentage,
								  this.sourceTransform,
								  sourceTransformIT);
		}
		return null;
	}

	private void AddMeshToBuffers(int startVertex,
								  int startIndex,
								  Spline spline,
								  bool uniformLength,
								  float startPercentage,
								  float endPercentage,
								  Matrix4x4 sourceTransform,
								  Matrix4x4 sourceTransformIT)
	{
		for(int i = 0; i < this.sourceVertices.Length; i++)
		{
			Vector3 point = this.sourceVertices[i];
			// Meshes without normals, tangents, UVs or colors give empty arrays, and fixed
			// defaults replace them here and below.
			Vector3 normal = this.sourceNormals.Length == 0 ? Vector3.zero : this.sourceNormals[i];
			Vector3 tangent = this.sourceTangents.Length == 0 ? Vector3.zero : (Vector3)this.sourceTangents[i];

			/* Apply deformation in local space */
			point = sourceTransform.MultiplyPoint(point);
			normal = sourceTransformIT.MultiplyVector(normal);
			// Tangents are directions along the surface, so they use the plain transform rather
			// than the inverse-transpose.
			tangent = sourceTransform.MultiplyVector(tangent);

			/* Intepolate along spline */
			float t = MathUtilities.LerpUnclamped(startPercentage, endPercentage, point.z + 0.5f); // +0.5f to offset the center of the mesh
			Vector3 position;
			Vector3 direction;
			spline.Evaluate(t, uniformLength, out position, out direction);

			/* Compute rotation at the point on the spline */
			Quaternion rotation = Quaternion.LookRotation(direction);

			/* Project the source vertex on the plane orthogonal to the spline direction */
			point.z = 0.0f;

			/* Assign vertex buffers */
			this.outputVertices[startVertex + i] = position + rotation * point;
			Vector3 tang = rotation * tangent;
			this.outputNormals[startVertex + i] = rotation * normal;
			// Keeps the source w, the tangent's handedness sign.
			this.outputTangents[startVertex + i].Set(tang.x, tang.y, tang.z, this.sourceTangents.Length == 0 ? 0.0f : this.sourceTangents[i].w);
			this.outputTexCoords[startVertex + i] = this.sourceTexCoords.Length == 0 ? Vector2.zero : this.sourceTexCoords[i];
			this.outputColors[startVertex + i] = this.sourceColors.Length == 0 ? Color.white : this.sourceColors[i];
		}
		
		/* Update indices */
		for(int i = 0; i < this.sourceIndices.Length; i++)
			this.outputIndices[startIndex + i] = this.sourceIndices[i] + startVertex;
	}
	
}
