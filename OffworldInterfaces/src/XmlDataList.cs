using System.Collections.Generic;
using System.Xml;
using OffworldInterfaces;

/// <summary>
/// One list of the game data, read from the Root/Entry elements of one file. Each entry's zType
/// element names it; its position in the list is its type index, recorded in the name table that
/// all lists share.
/// </summary>
public class XmlDataList<T> : XmlDataListItemBase where T : InfoBase, new()
{
    public readonly List<T> Items = new List<T>();

    private readonly string mzFileName;
    private readonly Dictionary<string, int> mTypes;
    private readonly HashSet<string> mAddedTypes = new HashSet<string>();

    public XmlDataList(string zFileName, Dictionary<string, int> types)
    {
        mzFileName = zFileName;
        mTypes = types;
    }

    public string GetFileName()
    {
        return mzFileName;
    }

    public void ClearTypes()
    {
        Items.Clear();
        mAddedTypes.Clear();
    }

    /// <summary>
    /// isAddedType: the entries of a mod's file, read after the shipped ones. An entry of a type
    /// the list has already keeps that type's index and replaces its data; a new type is added.
    /// </summary>
    public void ReadTypes(XmlNodeList nodes, bool isAddedType, HashSet<string> removedTypes)
    {
        foreach (XmlNode node in nodes)
        {
            string zType = node["zType"].InnerText;
            if (!removedTypes.Contains(zType))
            {
                int iIndex;
                if (isAddedType)
                {
                    mAddedTypes.Add(zType);
                    if (mTypes.TryGetValue(zType, out iIndex) && iIndex < Items.Count && Items[iIndex].mzType == zType)
                    {
                        continue;
                    }
                }
                T info = new T();
                info.miType = Items.Count;
                info.mzType = zType;
                Items.Add(info);
                mTypes[zType] = info.miType;
            }
        }
    }

    /// <summary>
    /// The shipped data (isAddedData false) leaves out the types a mod's file gives; the mod's data
    /// (isAddedData true) fills them.
    /// </summary>
    public void ReadData(XmlNodeList nodes, Infos infosClass, bool isAddedData, HashSet<string> removedTypes)
    {
        foreach (XmlNode node in nodes)
        {
            string zType = node["zType"].InnerText;
            if (!removedTypes.Contains(zType) && (isAddedData || !mAddedTypes.Contains(zType)))
            {
                Items[mTypes[zType]].ReadData(node, infosClass);
            }
        }
    }
}
