using UnityEngine;

[ExecuteInEditMode]

// Place this script on a geometry object or have it created automatically.
// The created geometry will be a unit cube with the localToWorldMatrix reflecting the projection range
public class MProjectorScript : MonoBehaviour {

	// Used for property block to set projection matrix in shader so each frustum applies its own matrix to its material
	// instead of using "Shader.SetGlobalMatrix" to set the projection matrix.
	private static MaterialPropertyBlock materialProperties;

	// Returns the shader property identifier for custom projection matrix on frustum mesh renderer
	private static int cPROJECTOR_MATRIX_HANDLE;

	// Cache Renderer member of projector game object
	private Renderer mRenderer;

	// Called after instance is created or when scripts reload
	void OnEnable() {

		// Initialize static members if first instance or after reloading of scripts due to compilation
		if ( materialProperties == null ) {
			// Static block and property id shared by all projectors; each renderer gets its own
			// matrix copied in through SetPropertyBlock.
			materialProperties = new MaterialPropertyBlock();
			cPROJECTOR_MATRIX_HANDLE = Shader.PropertyToID ("_ProjectorWorldToModelMatrix");
		}

		// Cache Renderer member of projector game object
		if ( mRenderer == null ) {
			// May stay null if the object has no Renderer, in which case UpdateShaderConstants
			// will throw.
			mRenderer = GetComponent<Renderer> ();
		}
	}

	// Called when object selected in scene view with projector game object as activeGameObject
	void OnDrawGizmosSelected () {

		// Draw little grid of YZ and XZ cross-sectional planes along x and z axes in range -1.0f...1.0f of local object space of the projector
		for (int num = 5, i = 0; i <= num; i++) {
			// Maps i in 0..5 to -1..1 in steps of 0.4, e.g. i = 2 gives t = 0.4 and coordinate =
			// -0.2.
			float t = (float) i / (float) num, coordinate = 2.0f * t - 1.0f;

			// Make first and last divider green and others gray
			Gizmos.color = ( i == 0 || i == num ) ? Color.green : Color.gray;

			// Draw lines along x axis from -y...-y and +z...-z to +y...+y and +z...-z
			DrawLineGizmo ( new Vector3(coordinate,-1.0f,-1.0f) , new Vector3(coordinate,1.0f,-1.0f) );
			DrawLineGizmo ( new Vector3(coordinate,-1.0f,1.0f) , new Vector3(coordinate,1.0f,1.0f) );

			// Draw lines along z axis from -x...-x and +y...-y to -x...+x and +y...+y
			DrawLineGizmo ( new Vector3(-1.0f,-1.0f,coordinate) , new Vector3(-1.0f,1.0f,coordinate) );
			DrawLineGizmo ( new Vector3(1.0f,-1.0f,coordinate) , new Vector3(1.0f,1.0f,coordinate) );

			// Draw lines along z axis from -x...+x and -y...-y to -x...+x and +y...-y
			DrawLineGizmo ( new Vector3(coordinate,-1.0f,-1.0f) , new Vector3(coordinate,-1.0f,1.0f) );
			DrawLineGizmo ( new Vector3(coordinate,1.0f,-1.0f) , new Vector3(coordinate,1.0f,1.0f) );
		}

		// Reset gizmo color
		Gizmos.color = Color.green;

		// Draw lines along y axis from -x...-x and -z...-z to -x...+x and -z...-z
		DrawLineGizmo ( new Vector3(-1.0f,-1.0f,-1.0f) , new Vector3(1.0f,-1.0f,-1.0f) );
		DrawLineGizmo ( new Vector3(-1.0f,1.0f,-1.0f) , new Vector3(1.0f,1.0f,-1.0f) );

		// Draw lines along y axis from -x...-x and +z...+z to -x...+x and +z...+z
		DrawLineGizmo ( new Vector3(-1.0f,-1.0f,1.0f) , new Vector3(1.0f,-1.0f,1.0f) );
		DrawLineGizmo ( new Vector3(-1.0f,1.0f,1.0f) , new Vector3(1.0f,1.0f,1.0f) );

		// Rest of frustum edges are visible in normal mode as taken care of by geometry object

	}

	/// Draws a local space projector gismos line between the specified points
	void DrawLineGizmo( Vector3 start, Vector3 end ) {

		// Points are specified in range -1.0f...1.0f while local space of the cube is -0.5f...0.5f, so multiply by 0.5f
		Gizmos.DrawLine ( transform.TransformPoint( 0.5f * start ), transform.TransformPoint ( 0.5f * end ) );

	}

	/// Called just before any of the Render functions are called
	void OnWillRenderObject () {

		// Update projector world to local space matrix as material property
		UpdateShaderConstants ();

	}

	/// Updates projector world to local space matrix as material property
	void UpdateShaderConstants () {

		// Clear material block member so it doesn't keep unused variables
		materialProperties.Clear();

		// Set world to local matrix to reflect local changes of the projector on the material of the frustum game object during runtime
		// through a per renderer material property block
		materialProperties.AddMatrix ( cPROJECTOR_MATRIX_HANDLE, transform.worldToLocalMatrix);
		// Applies the block to this renderer only, so projectors sharing a material still each use
		// their own matrix.
		mRenderer.SetPropertyBlock(materialProperties);
	}

	/// Creates a projector game object using a geometry cube
	public static GameObject CreateProjector () {

		// Create cube geometry with unit dimensions (already has its own material)
		GameObject newProjectorGo = GameObject.CreatePrimitive ( PrimitiveType.Cube );

		// Set name of new game object
		newProjectorGo.name = "Projector";

		// Add projector script to new game object
		newProjectorGo.AddComponent <MProjectorScript>();

		// Destroy default collider of game object
		DestroyImmediate( newProjectorGo.GetComponent<Collider>() );

		// Return new projector game object for further reference
		return newProjectorGo;

	}

	/// Called when serializable fields are changed in inspector
	void OnValidate() {

		// Check renderer for isNull
		if ( mRenderer != null ) {

			// Reset shadow settings of frustum renderer
			if ( mRenderer.shadowCastingMode != UnityEngine.Rendering.ShadowCastingMode.Off || mRenderer.receiveShadows ) {
				// The cube acts as a projection volume, so it should neither cast nor receive
				// shadows.
				mRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				mRenderer.receiveShadows = false;

				// Flag game object as dirty so the changed shadow settings get saved
				AssetUtilities.SetDirty ( gameObject );
			}
		}
	}
}
