/*
 * Contract for an XML-loaded data list: it names its file, clears and reads types, and reads data
 * against Infos, with both reads taking an added flag and removed-type names.
 */
using System.Collections.Generic;
using System.Xml;
using OffworldInterfaces;

public interface XmlDataListItemBase {
    string GetFileName();
    void ClearTypes();
    void ReadTypes(XmlNodeList nodes, bool isAddedType, HashSet<string> removedTypes);
    void ReadData(XmlNodeList nodes, Infos infosClass, bool isAddedData, HashSet<string> removedTypes);
}
