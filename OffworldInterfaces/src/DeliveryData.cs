/*
 * Holds one delivery route's state: its spline and track object, plus, for each direction, a wait
 * time, a tally of traded resources and the list of active deliveries. Every per-direction method
 * takes a fromColony flag, where true selects the purchase side and false the sale side.
 * ResetColonyData clears one side, or both, and restores the base wait time.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeliveryData
{
  /// <summary>
  /// Starting value for both wait times, restored by every reset.
  /// </summary>
  private const float baseDeliveryTime = 5.0f;

  private Spline deliverySpline;
  private GameObject deliveryTrackAsset;
  private float fromColonyWaitTime;
  private float toColonyWaitTime;
  private Dictionary<OffworldInterfaces.ResourceType, int> resourcesPurchased = new Dictionary<OffworldInterfaces.ResourceType, int>(EnumComparer<OffworldInterfaces.ResourceType>.Instance);
  private Dictionary<OffworldInterfaces.ResourceType, int> resourcesSold = new Dictionary<OffworldInterfaces.ResourceType, int>(EnumComparer<OffworldInterfaces.ResourceType>.Instance);
  private List<ColonyDelivery> deliveriesFromColony = new List<ColonyDelivery>();
  private List<ColonyDelivery> deliveriesToColony = new List<ColonyDelivery>();

  /// <summary>
  /// Leaves the spline null; a ColonyDelivery that reads a null DeliverySpline builds no asset.
  /// </summary>
  public DeliveryData()
  {
    this.fromColonyWaitTime = DeliveryData.baseDeliveryTime;
    this.toColonyWaitTime = DeliveryData.baseDeliveryTime;
  }

  public DeliveryData(Spline spline, GameObject trackAsset)
  {
    this.deliverySpline = spline;
    this.deliveryTrackAsset = trackAsset;
    this.fromColonyWaitTime = DeliveryData.baseDeliveryTime;
    this.toColonyWaitTime = DeliveryData.baseDeliveryTime;
  }

  public Spline DeliverySpline
  {
    get
    {
      return this.deliverySpline;
    }
  }

  public void UpdateDeliveryTrack(Spline spline, GameObject trackAsset)
  {
    this.deliverySpline = spline;
    this.deliveryTrackAsset = trackAsset;
  }

  public void DestroyTrackAsset()
  {
    GameObject.Destroy(this.deliveryTrackAsset);
  }

  /// <summary>
  /// Returns the stored dictionary itself, so changes the caller makes show up here.
  /// </summary>
  public Dictionary<OffworldInterfaces.ResourceType, int> GetResourcesTraded(bool fromColony)
  {
    if (fromColony)
      return this.resourcesPurchased;
    return this.resourcesSold;
  }

  /// <summary>
  /// Also returns the live list, so deliveries added or removed by the caller change this route's
  /// state.
  /// </summary>
  public List<ColonyDelivery> GetDeliveries(bool fromColony)
  {
    if (fromColony)
      return this.deliveriesFromColony;
    return this.deliveriesToColony;
  }

  public float GetWaitTime(bool fromColony)
  {
    if (fromColony)
      return this.fromColonyWaitTime;
    return this.toColonyWaitTime;
  }

  /// <summary>
  /// Subtracts, so a positive timeChange shortens the wait and a negative one lengthens it.
  /// </summary>
  public void AdjustWaitTime(float timeChange, bool fromColony)
  {
    if (fromColony)
      this.fromColonyWaitTime -= timeChange;
    else
      this.toColonyWaitTime -= timeChange;
  }

  /// <summary>
  /// Positive amounts count as purchases. Zero and negative amounts count as sales, stored as
  /// positive numbers: -3 adds 3 to the sold tally, and 0 creates a zero entry if none exists.
  /// </summary>
  public void AdjustResourcesTraded(OffworldInterfaces.ResourceType resource, int amount)
  {
    if (amount > 0)
    {
      if (!this.resourcesPurchased.ContainsKey(resource))
        this.resourcesPurchased[resource] = amount;
      else
        this.resourcesPurchased[resource] += amount;
    }
    else if (!this.resourcesSold.ContainsKey(resource))
      this.resourcesSold[resource] = -amount;
    else
      this.resourcesSold[resource] += -amount;
  }

  public void AddDelivery(ColonyDelivery delivery, bool fromColony)
  {
    if (fromColony)
      this.deliveriesFromColony.Add(delivery);
    else
      this.deliveriesToColony.Add(delivery);
  }

  /// <summary>
  /// Clears the chosen side's deliveries and tally and puts its wait time back to the base value;
  /// the other side is untouched.
  /// </summary>
  public void ResetColonyData(bool fromColony)
  {
    if (fromColony)
    {
      this.deliveriesFromColony.Clear();
      this.resourcesPurchased.Clear();
      this.fromColonyWaitTime = DeliveryData.baseDeliveryTime;
    }
    else
    {
      this.deliveriesToColony.Clear();
      this.resourcesSold.Clear();
      this.toColonyWaitTime = DeliveryData.baseDeliveryTime;
    }
  }

  public void ResetColonyData()
  {
    this.ResetColonyData(true);
    this.ResetColonyData(false);
  }
}
