/*
 * Moves one resource model along a player's delivery spline, toward or away from the colony. The
 * constructor reads the owner's spline from the delivery manager and works out the travel time
 * from the spline's length and the speed. It then asks the manager for the drop-off moment and
 * holds the start back by a wait time so arrival matches it. UpdateDelivery must be called each
 * frame: after the wait it places the model along the spline, reversed for purchases, and destroys
 * it at the end, which is when IsDone turns true.
 */
using UnityEngine;

public class ColonyDelivery
{
  private GameObject asset;
  private GameObject resourceAsset;
  private OffworldInterfaces.PlayerType owner;
  private bool fromColony;
  private float time;
  private float startTime;
  private float waitTime;
  private float duration;
  private GameObject mDeliveryContainer;

  public ColonyDelivery(GameObject deliveryContainer, OffworldInterfaces.PlayerType pType, OffworldInterfaces.ResourceType resourceType, float speed, bool isPurchase)
  {
    this.mDeliveryContainer = deliveryContainer;
    this.owner = pType;
    this.fromColony = isPurchase;

    Spline spline = AppMain.gApp.GameRenderer.DeliveryManager.GetPlayerDeliveryData(this.owner).DeliverySpline;
    if ((spline != null))
    {
      // A zero speed leaves the asset uncreated, so IsDone is true at once and nothing moves.
      if (speed == 0.0f)
      {
        this.duration = 0.0f;
      }
      else
      {
        this.startTime = Time.time;
        this.duration = spline.GetSplineLength() / speed;

        //calculate the waitTime, based on what the dropoff/loading interval is
        float dropOffTime = AppMain.gApp.GameRenderer.DeliveryManager.GetDeliveryDropoff(this.startTime + this.duration, this.owner, isPurchase);
        // Chosen so that start + wait + travel equals the manager's drop-off time; e.g. start 100,
        // spline length 20 and speed 4 give duration 5, and a drop-off of 108 gives waitTime 3.
        this.waitTime = dropOffTime - this.startTime - this.duration;

        //instantiate the gameobjects
        InstantiateObject(resourceType);
      }
    }
  }

  public GameObject Asset
  {
    get
    {
      return this.asset;
    }
  }

  public float Duration
  {
    get
    {
      return this.duration;
    }
  }

  public float DropOffTime
  {
    get
    {
      return this.startTime + this.waitTime + this.duration;
    }
  }

  /// <summary>
  /// Unity's equality treats a destroyed object as null, so this turns true once UpdateDelivery has
  /// destroyed the asset, and at once if none was made.
  /// </summary>
  public bool IsDone()
  {
    return this.asset == null;
  }

  public void UpdateDelivery()
  {
    if (this.asset == null)
    {
      return;
    }

    this.time += Time.deltaTime;
    if (this.time >= this.waitTime)
    {
      if (this.resourceAsset != null && !this.resourceAsset.activeSelf)
      {
        //delay hide-to-show transition until the waitTime has been reached
        this.asset.SetActive(true);
        this.resourceAsset.SetActive(true);
      }

      // Fraction of the trip done after the wait; with waitTime 3 and duration 5, time 5.5 gives t
      // 0.5.
      float t = this.duration == 0.0f ? 0.0f : (time - waitTime) / this.duration;
      Spline deliverySpline = AppMain.gApp.GameRenderer.DeliveryManager.GetPlayerDeliveryData(this.owner).DeliverySpline;

      if (deliverySpline == null || t >= 1.0f)
      {
        GameObject.Destroy(this.asset);
      }
      else
      {
        Vector3 position;
        Vector3 tangent;
        // Purchases run the spline backwards, from its end to its start.
        deliverySpline.Evaluate((this.fromColony) ? 1f - t : t, true, out position, out tangent);
        this.asset.transform.position = position;
        // LookRotation needs a non-zero direction, so a zero tangent falls back to no rotation.
        if (tangent == Vector3.zero)
          this.asset.transform.rotation = Quaternion.identity;
        else
          this.asset.transform.rotation = Quaternion.LookRotation(tangent);
      }
    }
  }

  private void InstantiateObject(OffworldInterfaces.ResourceType resourceType)
  {
    this.asset = new GameObject();
    this.asset.transform.parent = this.mDeliveryContainer.transform;

    // The prefab is picked by using the resource type's integer value as an index into the
    // stockpile manager's array.
    this.resourceAsset = (GameObject)GameObject.Instantiate(AppMain.gApp.GameRenderer.StockpileManager.IndividualResourceAssets[(int)resourceType]);
    this.resourceAsset.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    this.resourceAsset.transform.Rotate(0F, 0F, 90F);
    // Offsets are applied in world space from the empty parent's position, and only then is the
    // model parented, so they become its fixed offset inside the moving asset.
    this.resourceAsset.transform.position = this.asset.transform.position;
    this.resourceAsset.transform.Translate(0F, 0F, 0.66F);
    Vector3 newPosition = this.resourceAsset.transform.position;
    if (this.fromColony)
    {
      newPosition.x += ShippingContainerData.size.z;
    }
    else
    {
      newPosition.x -= ShippingContainerData.size.z;
    }
    newPosition.y += AppMain.gApp.GameRenderer.DeliveryManager.DeliveryTrackHeight + (ShippingContainerData.size.y * 1.5f);
    this.resourceAsset.transform.position = newPosition;
    this.resourceAsset.transform.parent = this.asset.transform;
  }
}
