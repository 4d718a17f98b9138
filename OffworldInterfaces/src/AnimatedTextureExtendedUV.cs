/*
 * Plays a sprite-sheet flipbook by writing a per-renderer UV scale/offset and a gradient colour
 * into a MaterialPropertyBlock just before the object renders. Play time advances in Update while
 * playing (after the start delay) and from real time in OnWillRenderObject in the editor, so the
 * same frame math runs in both. When cycles is nonzero, Update destroys the object once that many
 * full passes over totalCells have played. StopLooping sets cycles from the current play time so
 * the running pass finishes first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedTextureExtendedUV : MonoBehaviour
{
	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;
	public float startDelay = 0.0f;
	public Gradient colorOverLife = new Gradient();
	
	public int rowNumber = 0; //Zero Indexed
	public int colNumber = 0; //Zero Indexed
	public int cycles = 0;
	
	private float	remainingDelay = 0.0f;
	private float	playTime = 0.0f;
	private MaterialPropertyBlock	materialPropertyBlock;
	private float	lastTime = 0.0f;
	private bool loopingStopped = false;
	
	
	///////////////////////
	// P U B L I C
	///////////////////////
	public void StopLooping() {
		if (loopingStopped) {
			return;
		}
		// Rounds the passes played so far up, so the current pass completes: at fps 10, totalCells
		// 4 and playTime 0.5 this gives 5/4 = 1.25, so cycles becomes 2; the Max gives at least 1
		// even at time zero.
		cycles = Mathf.Max(1, Mathf.CeilToInt((playTime*fps)/totalCells));
		loopingStopped = true;
		
	}
	///////////////////////
	// P R I V A T E
	///////////////////////
	
	private void Start() {
		remainingDelay = startDelay;
	}
	
	private void OnEnable() {
		lastTime = Time.realtimeSinceStartup;
		if (materialPropertyBlock == null) {
			materialPropertyBlock = new MaterialPropertyBlock();
		}
		if (!Application.isPlaying) {
			playTime = lastTime - startDelay; //otherwise update will modify, when we are actually disabled
		}
	}
	
	private void OnDisable() {
		
	}
	
	private void Update () {
		if (Application.isPlaying) {
			remainingDelay -= Time.deltaTime;
			if (remainingDelay <= 0.0f) {
				playTime += Time.deltaTime;		
			}
			if (cycles != 0 && ((playTime * fps) / totalCells >= cycles)) {
				Destroy(gameObject);
				return;
			}
		}
	}
	
	void OnWillRenderObject()
	{
		if (!Application.isPlaying) {
			playTime += Mathf.Min((Time.realtimeSinceStartup - lastTime), (1.0f / 30.0f)); //max dt to advance to avoid out of bounds
			lastTime = Time.realtimeSinceStartup;
		}
		SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
	}
	
	void SetSpriteAnimation(int colCount ,int rowCount ,int rowNumber ,int colNumber,int totalCells,int fps)
	{
		// Calculate index
		int index = (int)(playTime*fps);
		// Repeat when exhausting all cells
		index %= Mathf.Max(totalCells,1);
		
		// Maps the cell index to 0..1 across the sheet for the gradient: with 4 cells, index 3
		// gives 3/3 = 1; the Max avoids dividing by zero when there is a single cell.
		float percent = (float)index/(float)Mathf.Max((totalCells-1),1);
		// Size of every cell
		float sizeX = 1.0f / colCount;
		float sizeY = 1.0f / rowCount;
		
		// Cells run left to right, then down a row: index 5 with colCount 4 is column 1, row 1,
		// and colNumber/rowNumber shift that starting cell.
		int curCol = index % colCount;
		int curRow = index / colCount;
		
		
		float offsetX = (curCol + colNumber) * sizeX;
		// Rows are counted from the top while UV y starts at the bottom: with rowCount 4, row 0
		// gives an offset of 0.75.
		float offsetY = 1f-sizeY - (curRow + rowNumber) * sizeY;
		
		materialPropertyBlock.SetVector("_MainTexture_ST",new Vector4(sizeX,sizeY,  offsetX, offsetY) );
		materialPropertyBlock.SetColor("_Color", colorOverLife.Evaluate(percent));
		GetComponent<Renderer>().SetPropertyBlock(materialPropertyBlock);
	}

}
