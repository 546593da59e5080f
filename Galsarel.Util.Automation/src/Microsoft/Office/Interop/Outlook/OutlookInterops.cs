/*
 * Declares the small slice of the Outlook COM object model that the restart code uses: the
 * application's Inspectors collection, its Count and indexer, and each inspector's Close with a
 * save mode. TypeIdentifier attributes with Outlook's GUIDs make these types equivalent to
 * Outlook's own interop types. Each member carries the DispId of the Outlook member it stands for.
 */
namespace Microsoft.Office.Interop.Outlook
{
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlInspectorClose")]
    public enum OlInspectorClose
    {
        /// <summary>
        /// These values are passed as they are to the inspector's Close; olPromptForSave asks the
        /// user what to do with unsaved changes.
        /// </summary>
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2,
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00063001-0000-0000-C000-000000000046")]
    public interface _Application
    {
        #region -- Properties --

        /// <summary>
        /// Get the Inspectors object for the Microsoft Outlook application.
        /// </summary>
        /// <value>The Microsoft.Office.Interop.Outlook.Inspectors.</value>
        Inspectors Inspectors
        {
            // DispId 282 identifies Outlook's Inspectors property, and the result is marshaled as
            // an interface pointer to the collection.
            [System.Runtime.InteropServices.DispIdAttribute(282)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }

        #endregion
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00063005-0000-0000-C000-000000000046")]
    public interface _Inspector
    {
        [System.Runtime.InteropServices.DispIdAttribute(8451)]
        void Close([System.Runtime.InteropServices.InAttribute()] OlInspectorClose SaveMode);
    }

    /// <summary>
    /// Shares _Application's GUID, so the object from GetActiveObject can be cast to it;
    /// CoClass(typeof(object)) names no concrete class.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00063001-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.CoClass(typeof(object))]
    public interface Application : _Application
    {
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00063008-0000-0000-C000-000000000046")]
    public interface Inspectors
    {
        /// <summary>
        /// RestartOutlook reads this twice, first to start its loop and then to decide whether to
        /// restart.
        /// </summary>
        int Count
        {
            [System.Runtime.InteropServices.DispIdAttribute(80)]
            get;
        }

        /// <summary>
        /// Takes an object index; the caller passes integers from Count down to 1, treating the
        /// collection as 1-based.
        /// </summary>
        Inspector this[object Index]
        {
            [System.Runtime.InteropServices.DispIdAttribute(81)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("00063005-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.CoClass(typeof(object))]
    public interface Inspector : _Inspector
    {
    }
}
