// Stand-in for the engine's standard-assets image-effect base class (inert: nothing is rendered):
// a camera component holding the effect's shader and the material made from it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	Material mMaterial;

	protected Material material
	{
		get
		{
			if (mMaterial == null && shader != null)
			{
				mMaterial = new Material(shader);
			}
			return mMaterial;
		}
	}
}
