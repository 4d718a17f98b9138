using UnityEngine;


namespace OffworldInterfaces {
	public enum BondType {
		/// <summary>
		/// NONE is 0 here, unlike the -1 used by the neighbouring type enums.
		/// </summary>
		NONE = 0,
		/// <summary>
		/// The best rating is the first bond of the data, so it shares 0 with NONE.
		/// </summary>
		AAA = 0,
		/// <summary>
		/// The worst rating, the seventh bond of the data (AAA, AA, A, BBB, BB, B, CCC).
		/// </summary>
		CCC = 6,
	}
}
