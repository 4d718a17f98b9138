/*
 * Shows the visual object for whichever event state the game reports as active, under one
 * container whose visibility can be toggled. Update, called repeatedly, spawns the asset when its
 * state turns active and removes it when the state ends. It does nothing until the active player
 * has founded an HQ. The dictionary records which states currently have an object.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using OffworldInterfaces;

public class EventStateRenderer
{
  public EventStateRenderer(IGameClient game)
  {
    this.APP = AppMain.gApp;
    this.game = game;

    //create the root gameobject
    container = new GameObject("EventStates (Weather)");
  }

  public GameObject Container
  {
    get { return container; }
  }

  public bool Visible
  {
    get
    {
      return container.activeSelf;
    }
    set
    {
      container.SetActive(value);
    }
  }

  public void Update()
  {
    if (!this.APP.activePlayerClient().isHQFounded())
    {
      return;
    }

    foreach (OffworldInterfaces.InfoEventState ies in this.APP.infos().eventStates())
    {
      OffworldInterfaces.EventStateType eventState = ies.meType;
      // States with an empty asset path are skipped and never get an object.
      if (ies.mzAsset.Length > 0)
      {
        bool isActive = game.getEventStateActive() == eventState;
        // The dictionary check makes spawning happen once per activation, not on every Update.
        if (isActive && !gameObjects.ContainsKey(eventState))
        {
          //create the weather gameobject, or whatever visuals need to be rendered for this id
          GameObject eventObject = this.APP.RenderManager.SpawnAsset(ies.mzAsset, Vector3.zero, container);
          MAnimationController anims = MAnimationController.GetAnimationController(eventObject);

          anims.SetWorking(true);
          gameObjects.Add(eventState, eventObject);
        }
        else if (!isActive && gameObjects.ContainsKey(eventState))
        {
          //deactivate and destroy the gameobject, as its time has come, old boy
          GameObject eventObject = gameObjects[eventState];
          MAnimationController anims = MAnimationController.GetAnimationController(eventObject);

          anims.SetWorking(false);
          // The object leaves the dictionary now but stays in the scene for 10 more seconds after
          // its animation is switched off.
          GameObject.Destroy(eventObject, 10f);
          gameObjects.Remove(eventState);
        }
      }
    }
  }

  private AppMain APP;
  private IGameClient game;
  private GameObject container;

  private Dictionary<EventStateType, GameObject> gameObjects = new Dictionary<EventStateType, GameObject>(EnumComparer<EventStateType>.Instance);
}
