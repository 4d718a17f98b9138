using UnityEngine;


namespace OffworldInterfaces {
	public enum BondType {
		/// <summary>
		/// NONE is 0 here, unlike the -1 used by the neighbouring type enums.
		/// </summary>
		NONE = 0,
	}
}
