/*
 * Test harness drawn through OnGUI. A grid picks one of nine node names, and three buttons spawn
 * one of three prefabs from Resources under that node of the object named nodeTestObj.
 */
using UnityEngine;

public class SpawnOnNode : MonoBehaviour 
{
	/// <summary>
	/// Selected grid index, kept between GUI calls.
	/// </summary>
	int attachObjNode = 0;

	private void spawnAtNode( GameObject spawnAsset, string nodeName, GameObject nodeParent )
	{
		if (( null != spawnAsset ) && ( null != nodeParent ))
		{
			Transform[] allChild = nodeParent.GetComponentsInChildren<Transform>();
			Transform nodeT = null;

			// Starts at 1 because the first entry is the root's own transform; a later match
			// overwrites an earlier one, so the last node with the name wins.
			for (int i=1; i<allChild.Length; i++)
			{
				if( allChild[i].gameObject.name== nodeName )
				{
					nodeT = allChild[i];
				}
			}

			if (null == nodeT)
				nodeT = nodeParent.transform;
			
			GameObject obj = (GameObject)Instantiate( spawnAsset );
			// World pose is set before parenting, so the new object keeps the node's position and
			// rotation under it.
			obj.transform.position = nodeT.position;
			obj.transform.rotation = nodeT.rotation;
			obj.transform.parent = nodeT;
		}
	}

	void OnGUI() 
	{
		GameObject CubeColor = GameObject.Find( "nodeTestObj" );
		GameObject[] spawnAssets = new GameObject[3];
		
		spawnAssets[0] = ( Resources.Load( "TestAssets/attach1" ) as GameObject );
		spawnAssets[1] = ( Resources.Load( "TestAssets/attach2" ) as GameObject );
		spawnAssets[2] = ( Resources.Load( "TestAssets/attach3" ) as GameObject );
		

		string [] nodes =  new string[9]{ "FX1", "FX1B", "FX1C", "FX2", "FX2B", "FX2C", "FX3", "FX3B", "FX3C"};
		attachObjNode = GUILayout.SelectionGrid( attachObjNode, nodes, 3 );

		if ( GUI.Button( new Rect(0,80,50,30), "Red" ))
		{
			spawnAtNode( spawnAssets[0], nodes[attachObjNode], CubeColor );
		}
		
		if ( GUI.Button( new Rect(55,80,50,30), "Green" ))
		{
			spawnAtNode( spawnAssets[1], nodes[attachObjNode], CubeColor );
		}
		
		if ( GUI.Button( new Rect(55+55,80,50,30), "Blue" ))
		{
			spawnAtNode( spawnAssets[2], nodes[attachObjNode], CubeColor );
		}
	}
}
