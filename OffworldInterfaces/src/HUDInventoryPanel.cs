/*
 * Builds a fixed set of inventory buttons. On Start it clones the button prefab maxSlots times
 * under the container and keeps each clone's TextButton in a list. Update adds nothing beyond the
 * base panel.
 */
using UnityEngine;
using UnityEngine.UI;
using OffworldInterfaces;
using System.Collections.Generic;

public class HUDInventoryPanel : HUDPanel
{
    public GameObject parentButtonContainer;
    public GameObject prefabInventoryButton;
    public int maxSlots = 6;
    List<TextButton> inventoryButtons = new List<TextButton>();

    protected override void Start()
    {
        base.Start();

        CreateButtons();
    }
    protected override void Update()
    {
        base.Update();
    }
    void CreateButtons()
    {
        for (int i = 0; i < maxSlots; i++)
        {
            GameObject newButton = IxretecUI.CloneUI(prefabInventoryButton, parentButtonContainer);
            TextButton btn = newButton.GetComponent<TextButton>();
            inventoryButtons.Add(btn);
        }
    }
}
