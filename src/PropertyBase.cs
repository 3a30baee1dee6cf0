using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base for editor components that describe themselves as a flat list of typed entries for the
/// property panel.
/// </summary>
public class PropertyBase : MonoBehaviour {

    // Used for selection of property. Iteration of property to create event callbacks to child levels
    public class PropertyData
    {
        /// <summary>
        /// The type tag lets the panel pick a widget for each entry without type checks on the
        /// subclass.
        /// </summary>
        public enum PropertyType { none, name, idChanger, variationChanger, information, checkBoxList, detailList, position, spacer}
        public PropertyType type;
    }

    /// <summary>
    /// Entries are rebuilt on demand and hold scene references and callbacks, so Unity must not
    /// serialize them.
    /// </summary>
    [System.NonSerialized]
    public List<PropertyData> properties = new List<PropertyData>();
    public bool zoomIn;
    public Transform zoomObject;

    // Property container class for easy data transfer for type or state loading/updating
    public class NameProperty : PropertyData
    {
        public string name = "NONE";
        public GameObject obj;
        public UnityEvent removeCallback;

        public NameProperty()
        {
            type = PropertyType.name;
        }
    }

    public class IDChangerProperty : PropertyData
    {
        /// <summary>
        /// -1 marks an ID that was never assigned; editors overwrite it before display.
        /// </summary>
        public int ID = -1;
        public int min = 0;
        public int max = 100;

        public IDChangerProperty()
        {
            type = PropertyType.idChanger;
        }
    }

    public class VariationChangerProperty : PropertyData
    {
        public int variation;
        public int min = 0;
        public int max = 100;

        public class VariationChangeEvent : UnityEvent<int> { }

        public VariationChangeEvent changeCallback;

        public VariationChangerProperty()
        {
            type = PropertyType.variationChanger;
        }
    }

    // Multiple Check Box list for select/deselect
    // Callbacks to individual callback objects
    public class CheckBoxListProperty : PropertyData
    {
        public class CheckBoxRow
        {
            public string label = "ITEM";
            public bool isChecked = false;
            public GameObject gObject;
        }

        public DetailBase details;
        public string header = "HEADER";
        public List<CheckBoxRow> rows = new List<CheckBoxRow>();

        public CheckBoxListProperty()
        {
            type = PropertyType.checkBoxList;
        }
    }

    public class DetailListProperty : PropertyData
    {
        public DetailBase details;
        public string header = "HEADER";
        /// <summary>
        /// Reuses the checkbox row layout so both list kinds share the same row data.
        /// </summary>
        public List<CheckBoxListProperty.CheckBoxRow> rows = new List<CheckBoxListProperty.CheckBoxRow>();

        public DetailListProperty()
        {
            type = PropertyType.detailList;
        }
    }

    // For static information. Potentiall could be used to display links to wall or room
    public class InformationProperty : PropertyData
    {
        public string information = "NONE";
        public InformationProperty()
        {
            type = PropertyType.information;
        }
    }

    public class PositionProperty : PropertyData
    {
        public Transform transform;
        public Vector3 positionOffset = Vector3.zero;

        public PositionProperty()
        {
            type = PropertyType.position;
        }
    }

    public class SpacerProperty : PropertyData
    {
        public float height = 20;

        /// <summary>
        /// Default height is 20; the constructor argument always replaces the field initializer.
        /// </summary>
        public SpacerProperty(float spaceHeight = 20)
        {
            height = spaceHeight;
            type = PropertyType.spacer;
        }
    }

    // Maintains overall list of all properties for the selected editor element
    public virtual List<PropertyData> GetPropertyData()
    {
        // Each request rebuilds the list, so callers get entries reflecting current data but any
        // earlier list object is cleared and refilled.
        UpdateData();
        return properties;
    }

    // Cleanup old properties. Create new properties
    public virtual void UpdateData()
    {
        // Default no properties
        // Derived class will handle unique data implementation
        return;
    }

}
