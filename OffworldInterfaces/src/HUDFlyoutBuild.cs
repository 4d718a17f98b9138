/*
 * Build flyout with one row per resource, each holding a button for every building the player can
 * ever construct that mines or outputs that resource, plus a subflyout grid of buildings that
 * touch no resource. Every button sends INPUT_BUILD with the building type. Each frame every
 * button is made interactable only if the active player can construct that building now. Buttons
 * are kept per building in two dictionaries, so the frame update reaches them without walking the
 * rows.
 */
using UnityEngine;
using System.Collections.Generic;
using OffworldInterfaces;

public class HUDFlyoutBuild : HUDFlyoutBase
{
	public GameObject buildButtonPrefab;
	public GameObject gridButtons;
	HUDSubFlyoutBuild subflyoutConstruct;
	
	/// <summary>
	/// A building tied to several resources gets a button in each of those rows, so it maps to a
	/// list; a building mining two resources gets two buttons.
	/// </summary>
	readonly Dictionary<OffworldInterfaces.BuildingType, List<TextButton>> normalBuildingDictionary = new Dictionary<OffworldInterfaces.BuildingType, List<TextButton>>();
	/// <summary>
	/// Filled only by CreateSubflyout, with one button per building that has no mining or output.
	/// </summary>
	readonly Dictionary<OffworldInterfaces.BuildingType, TextButton> specialBuildingDictionary = new Dictionary<BuildingType, TextButton>();

	protected override void CreateFlyout()
	{
		base.CreateFlyout();
        var playerClient = this.game.playerClient(APP.getActivePlayer());
        for (ResourceType resource = (ResourceType)0; resource < this.info.resourcesNum(); resource++)
		{
			GameObject o = IxretecUI.CloneUI( this.mRowPrefab, this.gameObject );
			for( BuildingType building = (BuildingType)0; building < this.info.buildingsNum(); building++ )
			{
				// canEverConstruct drops buildings the player can never build; the current check
				// comes each frame in updateBuildingButtonState.
				if( playerClient.canEverConstruct( building, false, null) )
				{
					OffworldInterfaces.InfoBuilding infoBuilding = this.info.building( building );
					// A positive entry for this resource in either array places the building on
					// this row.
					if( infoBuilding.maiResourceMining[(int)resource] > 0 || infoBuilding.maiResourceOutput[(int)resource] > 0 )
					{
						TextButton button = IxretecUI.CloneUI(buildButtonPrefab, o).GetComponent<TextButton>();
						button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_BUILD, (int)building));
						button.SetIcon(APP.HUDDirector.GetBuildingIcon(building));

						// Creates the list the first time a building gets a button.
						if (!normalBuildingDictionary.ContainsKey(building))
						{
							normalBuildingDictionary[building] = new List<TextButton>();
						}
						normalBuildingDictionary[building].Add(button);
					}
				}
			}
		}
	}
	
	void updateBuildingButtonState(OffworldInterfaces.BuildingType building, List<TextButton> buttons)
	{
	    var playerClient = this.game.playerClient(APP.getActivePlayer());
		foreach (TextButton button in buttons)
        {
			// Every button for a building gets the same state, since the check does not depend on
			// the row.
			button.SetInteractable( playerClient.canConstructPlayer( building, true, null) );
		}
	}

	void updateSpecialBuildingButtonState(OffworldInterfaces.BuildingType building, TextButton button)
	{
	    var playerClient = this.game.playerClient(APP.getActivePlayer());
		button.SetInteractable(playerClient.canConstructPlayer(building, true, null));
	}
	
	protected override void UpdateFlyout()
	{
		base.UpdateFlyout();
		normalBuildingDictionary.ForEach(pair => this.updateBuildingButtonState(pair.Key, pair.Value));
		specialBuildingDictionary.ForEach(pair => this.updateSpecialBuildingButtonState(pair.Key, pair.Value));
	}
	
	protected override void CreateSubflyout()
	{
		base.CreateSubflyout();
		subflyoutConstruct = mSubflyout.GetComponent<HUDSubFlyoutBuild>();
		
		for( BuildingType building = (BuildingType)0; building < this.info.buildingsNum(); building++ )
		{
			OffworldInterfaces.InfoBuilding infoBuilding = this.info.building( building );
			// Stays true only if no resource has a positive mining or output entry; unlike the
			// rows, canEverConstruct is not checked here.
			bool isSpecialBuilding = true;
			for (ResourceType resource = (ResourceType)0; resource < this.info.resourcesNum(); resource++)
			{
				if( infoBuilding.maiResourceMining[(int)resource] > 0 || infoBuilding.maiResourceOutput[(int)resource] > 0 )
				{
					isSpecialBuilding = false;
					break;
				}
			}
			if( isSpecialBuilding )
			{
				TextButton button = IxretecUI.CloneUI( this.buildButtonPrefab, this.subflyoutConstruct.gridButtons ).GetComponent<TextButton>();
				button.SetData(APP.HUDDirector.GetMainEventHandler(), new GuiActionInfo(EventCode.INPUT_BUILD, (int)building));
				button.SetIcon(APP.HUDDirector.GetBuildingIcon(building));
				specialBuildingDictionary[building] = button;
			}
		}
	}
	
	protected override void UpdateSubflyout()
	{
		base.UpdateSubflyout();
	}
}
