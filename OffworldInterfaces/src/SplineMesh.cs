/*
 * Sweeps a source mesh along the sibling SplineComponent's spline into a hidden output mesh shown
 * through the MeshFilter. Each spline change or inspector edit calls OnValidate, which builds a
 * SplineMeshWorker. The worker fills its vertex buffers and hands itself back through
 * WorkerFinished into a shared queue. Update takes at most one finished worker per call and writes
 * its arrays into outputMesh on the main thread. In play mode with asynchronousUpdate the buffer
 * work runs on a new Thread; otherwise it runs inline and Update is called directly.
 */
using UnityEngine;
using System.Threading;

[ExecuteInEditMode]
[RequireComponent(typeof(SplineComponent))]
public class SplineMesh : MonoBehaviour
{
	public Mesh sourceMesh;
	public Vector3 sourcePosition = Vector3.zero;
	public Vector3 sourceRotation = Vector3.zero;
	public Vector3 sourceScale = Vector3.one;
	[Range(0.01f, 10.0f)]
	public float lengthPerSegment = 1.0f;
	/// <summary>
	/// Recomputed on every OnValidate from the spline length.
	/// </summary>
	[SerializeField]
	private int numSegments;
	public bool asynchronousUpdate;

	/// <summary>
	/// Shared between worker threads, which enqueue, and the main thread, which dequeues in Update.
	/// </summary>
	private ThreadSafeQueue<SplineMeshWorker> finishedWorkers = new ThreadSafeQueue<SplineMeshWorker>();
	private Mesh outputMesh;
	private SplineComponent splineComponent;
	

	private void Awake()
	{
		this.splineComponent = this.GetComponent<SplineComponent>();
		this.splineComponent.OnSplineChanged += this.OnValidate;

		// Create a new mesh
		this.outputMesh = new Mesh();
		// The mesh is neither saved nor shown in the hierarchy, so OnDestroy has to release it.
		this.outputMesh.hideFlags = HideFlags.HideAndDontSave;
		this.outputMesh.name = "SplineMesh";

		MeshFilter meshFiler = this.GetComponent<MeshFilter>();
		if(this.GetComponent<MeshRenderer>() == null)
			this.gameObject.AddComponent<MeshRenderer>();
		if(meshFiler == null)
			this.gameObject.AddComponent<MeshFilter>();
		this.GetComponent<MeshFilter>().sharedMesh = this.outputMesh;

		// Create a new material, if none is present
		if(GetComponent<Renderer>().sharedMaterial == null)
		{
			// A temporary cube primitive supplies a default material and is destroyed right after.
			GameObject primitiveCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
			primitiveCube.hideFlags = HideFlags.HideAndDontSave;
			gameObject.GetComponent<Renderer>().sharedMaterial = primitiveCube.GetComponent<Renderer>().sharedMaterial;
			DestroyImmediate(primitiveCube);
		}

		OnValidate();
	}

	public void OnDestroy()
	{
		DestroyImmediate(this.outputMesh);
	}

	public void OnEnable()
	{
		// Removing before adding avoids a duplicate handler, since Awake has already subscribed.
		this.splineComponent.OnSplineChanged -= this.OnValidate;
		this.splineComponent.OnSplineChanged += this.OnValidate;
	}

	public void OnValidate()
	{
		this.numSegments = this.CalculateNumSegments();
		// outputMesh is null until Awake has run. numSegments is 0 without a SplineComponent or
		// with a zero-length spline.
		if(this.outputMesh != null && this.numSegments > 0)
		{
			var sourceTransform = Matrix4x4.TRS(this.sourcePosition,
												Quaternion.Euler(this.sourceRotation),
												this.sourceScale);

			// Create a worker that will create an updated version of the mesh
			SplineMeshWorker workerInstance = new SplineMeshWorker(this,
																   this.sourceMesh,
																   sourceTransform,
																   this.numSegments,
																   this.splineComponent.GetSpline(),
																   this.splineComponent.uniformLength);
			if(Application.isPlaying && this.asynchronousUpdate)
			{
				// Do the heavy calculations in the background
				Thread workerThread = new Thread(workerInstance.DoBackgroundWork);
				workerThread.Start();
				// The Unity mesh is then updated on the main thread in Update
			}
			else
			{
				// Update in the main thread
				workerInstance.DoBackgroundWork();
				// Applies the worker that DoBackgroundWork has just enqueued.
				this.Update();
			}
		}
	}

	public void WorkerFinished(SplineMeshWorker worker)
	{
		this.finishedWorkers.Enqueue(worker);
	}

	public void Update()
	{
		SplineMeshWorker worker;
		if(this.finishedWorkers.TryDequeue(out worker))
			worker.DoMainthreadWork(this.outputMesh);
	}

	private int CalculateNumSegments()
	{
		if(splineComponent == null)
			return 0;
		float splineLength = this.splineComponent.GetSpline().GetSplineLength();
		// Rounds up, e.g. length 10.5 with lengthPerSegment 1.0 gives 11 segments.
		return Mathf.CeilToInt(splineLength / this.lengthPerSegment);
	}
}
