/*
 * Describes an uploaded mail item by its location and its creation and last-modified times.
 */
using System;

namespace Galsarel.General.Messenger {
    public interface IUploadMailItemArgs {
        string Location { get; set; }
        DateTime CreationDate { get; set; }
        DateTime LastModifiedDate { get; set; }
    }
}
