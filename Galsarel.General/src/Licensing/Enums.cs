/*
 * Declares two uint flag sets, one for the licence features of an application and one for covered
 * contributor applications; each member is a distinct single bit, so values combine with | and are
 * tested with &.
 */
using System;

namespace Galsarel.General.Licensing {
    [FlagsAttribute]
    public enum ApplicationAttributes : uint
    {
        /// <summary>
        /// For example Trial | Search is 0x108, and (value &amp; Trial) != 0 tests for Trial.
        /// </summary>
        ClientViewer = 0x000001,
        NoCache = 0x000002,
        APIEnabled = 0x000004,
        Trial = 0x000008,
        UploadOnly = 0x000010,
        LaunchPad = 0x000020,
        Perpetual = 0x000040,
        BrandingEnabled = 0x000080,
        Search = 0x000100,
        AdminSiteAccess = 0x000200
    }

    [FlagsAttribute]
    public enum ContributorApplications : uint
    {
        Reader = 0x000001,
        Client = 0x000002,
        OutlookAddin = 0x000004,
        OutlookAttachmentManager = 0x000008,
        WExI = 0x000010,
        Runtime = 0x000020,
        SDK = 0x000040,
        EmailManager = 0x000080,
        Briefcase = 0x000100,
        BriefcaseMac = 0x000200
    }
}
