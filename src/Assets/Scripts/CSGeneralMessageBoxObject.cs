/*
 * Holds the general message box's child objects, built by CSObject from the given IDs.
 */
using System.Collections.Generic;

public class CSGeneralMessageBoxObject : CSObject
{
    public CSGeneralMessageBoxObject(List<int> generalMessageBoxObjectID)
        : base(generalMessageBoxObjectID)
    {
    }
}
