using OffworldInterfaces;

/// <summary>
/// Networked request to destroy one building, identified by its ID.
/// </summary>
public class KillBuildingEvent 
{
    // The target construction being destroyed
    public int miBuildingID;

    // Publically available constructor
    public KillBuildingEvent()
    {
    }

    // Construct the event from all its constituent parts
    public KillBuildingEvent(int iBuildingID)
    {
        miBuildingID = iBuildingID;
    }

    // Save out the event or load it back
    public void Serialize(  object stream )
    {
        // The same method writes or reads depending on the stream passed, so field names and order
        // must stay stable.
        SimplifyIO.Data(stream, ref miBuildingID,        "BuildingID" );
    }
}

/// <summary>
/// Networked request to destroy one construction, identified by its ID.
/// </summary>
public class KillConstructionEvent 
{
    // The target construction being destroyed
    public int miConstructionID;

    // Publically available constructor
    public KillConstructionEvent()
    {
    }

    // Construct the event from all its constituent parts
    public KillConstructionEvent(int iConstructionID)
    {
        miConstructionID = iConstructionID;
    }

    // Save out the event or load it back
    public void Serialize(  object stream )
    {
        SimplifyIO.Data(stream, ref miConstructionID,        "ConstructionID" );
    }
}

/// <summary>
/// Networked request to destroy one unit, identified by its ID.
/// </summary>
public class KillUnitEvent 
{
    // The target unit being destroyed
    public int miUnitID;

    // Publically available constructor
    public KillUnitEvent()
    {
    }

    // Construct the event from all its constituent parts
    public KillUnitEvent(int iUnitID)
    {
        miUnitID = iUnitID;
    }

    // Save out the event or load it back
    public void Serialize(  object stream )
    {
        SimplifyIO.Data(stream, ref miUnitID,        "UnitID" );
    }
}
