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
    }

    public void ReadTypes(XmlNodeList nodes, bool isAddedType, HashSet<string> removedTypes)
    {
        foreach (XmlNode node in nodes)
        {
            string zType = node["zType"].InnerText;
            if (!removedTypes.Contains(zType))
            {
                T info = new T();
                info.miType = Items.Count;
                info.mzType = zType;
                Items.Add(info);
                mTypes[zType] = info.miType;
            }
        }
    }

    public void ReadData(XmlNodeList nodes, Infos infosClass, bool isAddedData, HashSet<string> removedTypes)
    {
        foreach (XmlNode node in nodes)
        {
            string zType = node["zType"].InnerText;
            if (!removedTypes.Contains(zType))
            {
                Items[mTypes[zType]].ReadData(node, infosClass);
            }
        }
    }
}
