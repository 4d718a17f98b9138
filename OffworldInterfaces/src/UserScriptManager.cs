/*
 * Creating an instance runs LoadScripts once from the constructor, and Update is a separate public
 * entry point; neither method body does any work.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using OffworldInterfaces;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class UserScriptManager
{
	#region Variables

	#endregion // Variables


	#region Main Methods

	/* Constructor */
	public UserScriptManager()
	{
		LoadScripts();
	}


	private void LoadScripts()
	{
	}


	public void Update()
	{
	}

	#endregion // /Main Methods
}
