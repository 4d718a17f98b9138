using OffworldInterfaces;

/// <summary>
/// One resource deposit shown on a tile: the resource, its level, and how it is drawn.
/// </summary>
public struct ResourceLevelData
{
    public ResourceType mResourceType;
    public ResourceLevelType mResourceLevel;
    public bool mbSuperSized;
    public bool mbBestResource;

    public ResourceLevelData(ResourceType eResource, ResourceLevelType eLevel, bool bSuperSized, bool bBestResource)
    {
        mResourceType = eResource;
        mResourceLevel = eLevel;
        mbSuperSized = bSuperSized;
        mbBestResource = bBestResource;
    }

    public bool IsMatch(ref ResourceLevelData other)
    {
        return mResourceType == other.mResourceType && mResourceLevel == other.mResourceLevel &&
               mbSuperSized == other.mbSuperSized && mbBestResource == other.mbBestResource;
    }
}
