/*
 * Times the life of an effect hierarchy and destroys its root once that life has passed and
 * nothing underneath is still playing. A child delay keeps the children inactive from Awake until
 * that much time has passed, and life time only starts counting after it. setLife pushes one life
 * value down through nested instances, and a static copy of the terrain material is shared by
 * every instance.
 */
#pragma warning disable 0626

using UnityEngine;

[System.Serializable]
public class MParticleSystem : MonoBehaviour 
{
	public float systemLife =0.0f;
	public float childDelay = 0.0f;
	public bool matchTileMaterial;
	
	public bool useUnscaledTime = false;

	private float playTime = 0.0f;
	private float delayTime = 0.0f;

	private bool childrenActive = true;

	public void setLife(float life)
	{
		// Only fills a life still at zero, minus this level's own delay: life 5 with childDelay 1
		// gives 4.
		if(systemLife == 0.0f)
		{
			systemLife = life - childDelay;
		}
		
		foreach(Transform child in gameObject.transform)
		{
			MParticleSystem mChild = child.GetComponent<MParticleSystem>();
			if (mChild != null)
			{
				mChild.setLife(life);
			}
		}
	}
	
	public float getLife()
	{
		return this.systemLife;
	}
	
	public float remainingTime() 
	{
		return this.systemLife - this.playTime;
	}

	//Use this for initialization
	void Awake () 
	{
		if (childDelay > 0.0f)
		{
			SetChildrenActive(false);
		}
	}

	void SetChildrenActive(bool activeState)
	{
		foreach(Transform child in gameObject.transform)
		{
			child.gameObject.SetActive(activeState);
		}
		childrenActive = activeState;
	}
	
	//Update is called once per frame
	void Update () 
	{
		delayTime += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (childDelay != 0.0 && delayTime < childDelay)
		{
			return;
		}
		else if (childDelay != 0.0f && !childrenActive)
		{
			SetChildrenActive(true);
		}

		this.playTime += useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
		// With the default life of 0, this test passes on the first frame after any delay.
		if ( this.playTime >= this.systemLife ) 
		{
			bool destroy = true;
			checkParticleLife(this.gameObject,ref destroy);
			if (destroy) 
			{
				Destroy(this.gameObject);
			}
		}
	}

	void LateUpdate()
	{
	}

	/// <summary>
	/// Walks the whole hierarchy depth first and turns looping off so systems wind down; any live
	/// particle system or any animated texture clears the flag, deferring destruction to a later
	/// frame.
	/// </summary>
	void checkParticleLife(GameObject systemObject, ref bool shouldDestroy)
	{
		ParticleSystem s = systemObject.GetComponent<ParticleSystem>();

		if (systemObject.transform.childCount != 0)
		{
			foreach(Transform child in systemObject.transform)
			{
				checkParticleLife(child.gameObject, ref shouldDestroy);
			}
		}

		if (s != null)
		{
			s.loop = false;
			if (s.IsAlive())
			{
				shouldDestroy = false;
			}
		}
		else
		{
			AnimatedTextureExtendedUV u = systemObject.GetComponent<AnimatedTextureExtendedUV>();
			if (u != null)
			{
				u.StopLooping();
				shouldDestroy = false;
			}
		}
	}

	private static Material terrainMatchMat;
	public static Material getTerrainMaterial()
	{
		if(terrainMatchMat != null)
		{
			return terrainMatchMat;
		}
		return null;
	}
	
	public static void setTerrainMatchMaterial(Material terrainMat)
	{
		terrainMatchMat = new Material (terrainMat);
		terrainMatchMat.renderQueue = 2000;
	}
}
