using UnityEngine;

/// <summary>
/// A floating resource icon (with an optional amount) that rises for lifetime seconds and then goes
/// back to its pool, or is destroyed when it has none.
/// </summary>
public class BuildingResourceBehavior : MonoBehaviour
{
    public SpriteRenderer iconRenderer;
    public TextMesh amountText;
    public float lifetime = 1.5f;
    public float riseSpeed = 2.0f;

    ReleasePool<BuildingResourceBehavior> mPool;
    float mfAge;

    public void SetInfo(Sprite icon, string amount, ReleasePool<BuildingResourceBehavior> pool)
    {
        mPool = pool;
        mfAge = 0.0f;
        if (iconRenderer != null)
        {
            iconRenderer.sprite = icon;
        }
        if (amountText != null)
        {
            amountText.text = amount ?? string.Empty;
        }
    }

    void Update()
    {
        mfAge += Time.deltaTime;
        transform.position += Vector3.up * riseSpeed * Time.deltaTime;
        if (mfAge >= lifetime)
        {
            if (mPool != null)
            {
                mPool.Release(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
