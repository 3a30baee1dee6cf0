using System.Collections.Generic;
using UnityEngine;

public class RoomProperty : PropertyBase
{
    private Room room;
    private List<PropertyBase> propertyBases = new List<PropertyBase>();

    // Use this for initialization
    void Start()
    {

    }

    public void RegisterPropertyBase(PropertyBase pBase)
    {
        propertyBases.Add(pBase);
    }

    public void RemovePropertyBase(PropertyBase pBase)
    {
        propertyBases.Remove(pBase);
    }

    /// <summary>
    /// Returns a new list each call: the room's entries followed by every registered child's
    /// freshly rebuilt entries, in registration order.
    /// </summary>
    public override List<PropertyData> GetPropertyData()
    {
        // Always repopulate
        // If editor is enabled, will Wall property scripts will get awake
        // Once they have enabled, they will reregister callbacks to this script
        List<PropertyData> totalData = new List<PropertyData>();

        if (room == null)
        {
            room = GetComponent<Room>();
        }

        // The room's own entries are built once and kept, since its position is not edited here.
        if (room != null && properties.Count == 0)
        {
            NameProperty nameProp = new NameProperty();
            nameProp.name = "ROOM : ROW : " + room.Position.row + " : COL : " + room.Position.col;
            properties.Add(nameProp);
            properties.Add(new SpacerProperty());
        }

        // Room Information
        foreach (PropertyBase.PropertyData pData in properties)
        {
            totalData.Add(pData);
        }

        // Wall/Other properties information
        foreach (PropertyBase pBase in propertyBases)
        {
            List<PropertyData> data = pBase.GetPropertyData();
            foreach (PropertyData propData in data)
            {
                totalData.Add(propData);
            }
        }

        return totalData;
    }
}
