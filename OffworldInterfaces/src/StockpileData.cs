/*
 * Records, for one building or unit model, where each resource's attach node sits and which hex
 * edge it faces. The list holds one slot per resource type. A slot stays null until AddTransform
 * fills it, so indexing by resource always stays in range. CalculateDirection picks the edge whose
 * midpoint lies nearest the node in 2D. The getters read the stored slots back and skip empty
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using OffworldInterfaces;
using UnityEngine;

public class StockpileData
{
    private class ResourceOrientation
    {
        public TransformInfo transform;
        public DirectionType direction;
        public bool isImport;
    }

    private List<ResourceOrientation> orientations = new List<ResourceOrientation>();

    public StockpileData()
    {
        // Pre-filling with nulls lets AddTransform assign by index instead of appending.
        orientations.AddRange(Enumerable.Repeat((ResourceOrientation) null, (int)AppMain.gApp.infos().resourcesNum()));
    }

    public DirectionType GetDirection(ResourceType resource)
    {
        // There is no null check here, so the resource must already have been added, or this
        // throws NullReferenceException.
        return orientations[(int) resource].direction;
    }

    public List<DirectionType> GetDirections()
    {
        List<DirectionType> directions = new List<DirectionType>();

        foreach (ResourceOrientation stock in orientations)
        {
            if (stock != null)
            {
                directions.Add(stock.direction);
            }
        }

        return directions;
    }

    public List<DirectionType> GetExportDirections()
    {
        List<DirectionType> directions = new List<DirectionType>();

        foreach (ResourceOrientation stock in orientations)
        {
            if (stock != null && stock.isImport == false)
            {
                directions.Add(stock.direction);
            }
        }

        return directions;
    }

    public void AddTransform(Transform node, ResourceType resource, bool import)
    {
        TransformInfo transform = new TransformInfo(node.position, node.rotation);
        DirectionType direction = CalculateDirection(node.position, resource);

        // Adding the same resource again overwrites its earlier slot.
        this.orientations[(int)resource] = new ResourceOrientation() { transform = transform, direction = direction, isImport = import };
    }

    public TransformInfo GetResourceTransform(ResourceType resource)
    {
        if (orientations[(int)resource] != null)
        {
            return orientations[(int)resource].transform;
        }
        return null;
    }

    public DirectionType CalculateDirection(Vector3 nodePosition, ResourceType resource)
    {
        DirectionType direction = DirectionType.NONE;
        Vector3 candidatePos = Vector3.zero;

        // The vector is halved inside the loop, so each candidate point lies 4.33 units from the
        // tile centre along that edge's rotation.
        Vector3 edgePos = Vector3.right * 8.66f;
        // The first edge is always accepted because direction is still NONE. The strict comparison
        // keeps the earlier edge on a tie.
        for (DirectionType i = DirectionType.NW; i < DirectionType.NUM_TYPES; i++)
        {
            Quaternion quat = TileClient.getEdgeRotation(i);
            Vector3 cPos = (quat * edgePos) * 0.5f;

            if ((direction == DirectionType.NONE || (Utils.getDistanceSquared2D(nodePosition, cPos) < Utils.getDistanceSquared2D(nodePosition, candidatePos))))
            {
                direction = i;
                candidatePos = cPos;
            }
        }
        
        return direction;
    }
}
