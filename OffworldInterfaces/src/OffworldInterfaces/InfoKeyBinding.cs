/*
 * Defines KeyCombo as a list of keys and KeyBinding as a list of combos, plus the record that
 * holds them. InfoKeyBinding.ReadData reads the key-up and key-hold flags, class and text ids,
 * then parses the Hotkey and OSXHotkey strings through readHotkeys. Only after both raw bindings
 * are filled does it build sorted copies of each combo.
 */
namespace OffworldInterfaces
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;

	using UnityEngine;

	[System.Serializable]
	public class KeyCombo : List<KeyCode>
	{
		public KeyCombo() : base() { }
		public KeyCombo(IEnumerable<KeyCode> collection) : base(collection) { }
	}

	[System.Serializable]
	public class KeyBinding : List<KeyCombo> 
	{ 
		public KeyBinding() : base() { }
		public KeyBinding(IEnumerable<KeyCombo> collection) : base(collection) { }
    }
	
	[System.Serializable]
	public class InfoKeyBinding : InfoBase 
	{
		/// <summary>
		/// Raw combos keep the key order readHotkeys produced; each Sorted field holds the same
		/// combos in the same order, each one with its keys reordered.
		/// </summary>
		public KeyBinding mcKeyCodes = new KeyBinding();
		public KeyBinding mcKeyCodesSorted = new KeyBinding();
		public KeyBinding mcKeyCodesOSX = new KeyBinding();
		public KeyBinding mcKeyCodesSortedOSX = new KeyBinding();
		
		public TextType meText = TextType.NONE;
		public KeyBindingClassType meClass = KeyBindingClassType.NONE;
		
		public bool mbOnKeyUp;
		public bool mbOnKeyHold;

		public KeyBindingType meType => (KeyBindingType) miType;
	    public override void ReadData(XmlNode node, IInfos infos)
		{
			infos.readBool(node, "bOnKeyUp", ref mbOnKeyUp);
			infos.readBool(node, "bOnKeyHold", ref mbOnKeyHold);
			
			infos.readType(node, "zClass", ref meClass);
			infos.readType(node, "zText", ref meText);

			// Uses the readString overload that returns the value rather than writing through a
			// ref.
			var sHot = infos.readString(node, "Hotkey");
			infos.readHotkeys(mcKeyCodes, sHot);

			var sHotOSX = infos.readString(node, "OSXHotkey");
			infos.readHotkeys(mcKeyCodesOSX, sHotOSX);

			// Add a sorted list.
			mcKeyCodesSorted.AddRange(mcKeyCodes.Select(keyCombo => 
                new KeyCombo(keyCombo.OrderBy(key => key))));
        	// OrderBy compares KeyCode by its underlying enum value, so two combos holding the
        	// same keys in a different order give identical sorted lists. This step must follow
        	// readHotkeys, because it copies whatever the raw lists hold at that moment.
        	mcKeyCodesSortedOSX.AddRange(mcKeyCodesOSX.Select(keyCombo => 
                new KeyCombo(keyCombo.OrderBy(key => key))));
    	}
	}
}
