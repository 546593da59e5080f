/*
 * Bit flags, one bit each from 0x01 to 0x200, combined with bitwise OR so one uint can hold
 * several application features.
 */
using System;

namespace Galsarel.Util.Licensing {
    [Flags]
    public enum ApplicationAttributes : uint {

		ClientViewer = 0x01,
		OutlookAddinUploader = 0x02,
		APIEnabled = 0x04,
		Trial = 0x08,
		UploadOnly = 0x10,
		PstFolders = 0x20,
		GalsarelAPIEnabled = 0x40,
		BrandingEnabled = 0x80,
		Search = 0x100,
		AdminSiteAccess = 0x200
	}
}
