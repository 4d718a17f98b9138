using UnityEngine;

public class RandomAtlasPicker : MonoBehaviour 
{
	public int rows = 1;
	public int cols = 1;

	// list of texture properties we should override
	public string[] shaderSlots = new string[0];

	/// <summary>
	/// Each material on the renderer gets its own random tile, shared by all listed slots of that
	/// material.
	/// </summary>
	void Start() 
	{
		if ( shaderSlots != null && shaderSlots.Length > 0 )
		{
			var materials = GetComponent<Renderer>().materials;
			materials.ForEach( m => UpdateMaterial( m ) );
		}
	}

	// should fire everytime a value changes in editor
	void OnValidate()
	{
		// Keeps at least one row and column so the scale 1/cols and 1/rows never divides by zero.
		rows = Mathf.Max( rows, 1 );
		cols = Mathf.Max( cols, 1 );
	}

	void UpdateMaterial( Material material )
	{
		// e.g. 4 cols and 2 rows give scale (0.25, 0.5); column 3, row 1 gives offset (0.75, 0.5).
		var scale = new Vector2( 1f / cols, 1f / rows );
		// choose random offset using indicies
		var offset = Vector2.Scale( scale, new Vector2( Random.Range( 0, cols ), Random.Range( 0, rows ) ) );

		// set the scale and offset
		shaderSlots.ForEach( s => UpdateMaterial( material, s, scale, offset ) );
	}

	void UpdateMaterial( Material material, string shaderSlot, Vector2 scale, Vector2 offset )
	{
		material.SetTextureScale( shaderSlot, scale );
		material.SetTextureOffset( shaderSlot, offset ); 
	}
}
