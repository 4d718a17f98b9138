/*
 * Identifies a GUI action by three integers and also serves as an equality comparer for such
 * triples, so an instance can be given to a dictionary or set to compare keys by value.
 */
using UnityEngine;

using System.Collections.Generic;

public class GuiActionInfo : EqualityComparer<GuiActionInfo> {
	public int data1;
	public int data2;
	public int data3;
	
	public GuiActionInfo(int data1, int data2 = 0, int data3 = 0) {
		Set( data1, data2, data3 );
	}
	
	public void Set(int data1, int data2, int data3) {
		this.data1 = data1;
		this.data2 = data2;
		this.data3 = data3;
	}
	
	public override bool Equals(GuiActionInfo a1, GuiActionInfo a2) {
		return (a1.data1 == a2.data1 && a1.data2 == a2.data2 && a1.data3 == a2.data3);
	}
	
	public override int GetHashCode(GuiActionInfo a) {
		// XOR ignores order, so (1, 2, 0) and (2, 1, 0) share a hash, although Equals still tells
		// them apart.
		return (a.data1^a.data2^a.data3).GetHashCode();
	}
	
	public string ToStringMore() {
		return "data1: " + data1 + " data2: " + data2 + " data3: " + data3;
	}
}
