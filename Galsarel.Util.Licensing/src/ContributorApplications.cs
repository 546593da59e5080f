/*
 * Bit flags, one bit each from 0x01 to 0x100, combined in one uint to mark several contributing
 * applications at once.
 */
using System;

namespace Galsarel.Util.Licensing {
    [Flags]
	public enum ContributorApplications : uint {
		Reader	= 0x01,
		Client	= 0x02,
		OutlookAddin	= 0x04,
		OutlookAttachmentManager	= 0x08,
		WExI = 0x10,
		Runtime = 0x20,
		SDK = 0x40,
		EmailManager = 0x80,
		Briefcase = 0x100
	}
}
