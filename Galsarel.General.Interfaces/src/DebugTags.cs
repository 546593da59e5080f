/*
 * Bit flags on a 64-bit value that choose which logging areas and levels are on. Bits 0 to 8 name
 * sync service areas, 12 to 19 Outlook event areas and 20 to 28 Engage areas, and the sync,
 * Outlook and Engage groups each have a mask member. Bits 29 to 39 are filter bits, and the top
 * four bits switch tag display, level display, logging activity and Any. The names after the flags
 * reuse existing bits rather than adding new ones.
 */
using System;

namespace Galsarel.General.Interfaces
{
	[Flags]
	public enum DebugTags : ulong
	{
		None                  = 0b_0000_0000_0000_0000,
		/// <summary>
		/// All sets bits 0 through 59, so ShowTags, ShowLevels, LoggingIsActive and Any must be
		/// added separately.
		/// </summary>
		All                   = 0x0fffffffffffffff,

		// Sync/Update Service debug flags
		SyncEngineInfo        = 0b_0000_1111_1111_1111,
		/// <summary>
		/// SyncEngineInfo masks bits 0 to 11. HasFlag on a mask needs every mask bit set, so test a
		/// group with (value &amp; mask) != 0.
		/// </summary>
		FolderSync            = 0b_0000_0000_0000_0001,
		AccountObserver       = 0b_0000_0000_0000_0010,
		AppObserver           = 0b_0000_0000_0000_0100,
		ItemsObserver         = 0b_0000_0000_0000_1000,
		ItemStreamsObserver   = 0b_0000_0000_0001_0000,
		SyncObserver          = 0b_0000_0000_0010_0000,
		ConfigurationObserver = 0b_0000_0000_0100_0000,
		SyncEngine            = 0b_0000_0000_1000_0000,
		Pending               = 0b_0000_0001_0000_0000,

		// PST debug flags
		OutlookEvents      = 0b_1111_1111_0000_0000_0000,
		InspectorEvents    = 0b_0001_0000_0000_0000,
		ExplorerEvents     = 0b_0010_0000_0000_0000,
		ApplicationEvents  = 0b_0100_0000_0000_0000,
		SessionEvents      = 0b_1000_0000_0000_0000,
		FolderEvents       = 0b_0001_0000_0000_0000_0000,
		DocumentEvents     = 0b_0010_0000_0000_0000_0000,
		MailItemEvents     = 0b_0100_0000_0000_0000_0000,
		EventHandlers      = 0b_1000_0000_0000_0000_0000,

		// Engage debug flags
		Engage         = 0b_1111_1111_0000_0000_0000_0000_0000,
		Metadata       = 0b_0001_0000_0000_0000_0000_0000,
		Memory         = 0b_0010_0000_0000_0000_0000_0000,
		Ribbon         = 0b_0100_0000_0000_0000_0000_0000,

		ContentManager = 0b_1000_0000_0000_0000_0000_0000_0000,
		/// <summary>
		/// ChoicePicker is bit 28, one place above the Engage mask's bits 20 to 27, so that mask
		/// does not include it.
		/// </summary>
		ChoicePicker   = 0b_0001_0000_0000_0000_0000_0000_0000_0000,

		/// <summary>
		/// Bits 29 to 39, one filter bit each. HERMES in the logging manager's filter turns on
		/// forwarding of its lines to the sync engine log.
		/// </summary>
		HERMES               = 0x0000_0000_2000_0000,
		Error                = 0x0000_0000_4000_0000,
		Warning              = 0x0000_0000_8000_0000,
		Info                 = 0x0000_0001_0000_0000,
		Send                 = 0x0000_0002_0000_0000,
		Receive              = 0x0000_0004_0000_0000,
		Start                = 0x0000_0008_0000_0000,
		End                  = 0x0000_0010_0000_0000,
		MessageLoop          = 0x0000_0020_0000_0000,
		IO                   = 0x0000_0040_0000_0000,
		DEBUG_UPLOAD_MANAGER = 0x0000_0080_0000_0000,

		/// <summary>
		/// Any is bit 63, outside All.
		/// </summary>
		Any            = 0b_1000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000,

		ShowTags      = 0b_0001_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000,
		ShowLevels    = 0b_0010_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000,
		LoggingIsActive    = 0b_0100_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000,

		// Other names of the flags above: each name filters with the bit of the area it logs.
		ALWAYS                      = Any,
		Default                     = Any,
		VERBOSITY                   = ShowLevels,
		CHANNEL                     = ShowTags,
		/// <summary>
		/// Hermes here is bit 1, a different value from HERMES at bit 29.
		/// </summary>
		Hermes                      = AccountObserver,
		DIAGNOSTICS                 = AppObserver,
		COM                         = AppObserver,
		Internals                   = ItemsObserver,
		SyncUi                      = ItemStreamsObserver,
		CollaborationEvents         = ItemStreamsObserver,
		Sync                        = SyncObserver,
		DEBUG_DETAILED              = SyncObserver,
		CONFIGURATION               = ConfigurationObserver,
		COMCATCH                    = ConfigurationObserver,
		DEBUG_SYNC_ENGINE           = SyncEngine,
		General                     = Pending,
		Outlook                     = OutlookEvents,
		Event                       = ApplicationEvents,
		OUTLOOK_EVENTHANDLERSESSION = SessionEvents,
		OUTLOOK_EVENTHANDLERS       = MailItemEvents,
		CONTENT_MAN                 = ContentManager,
	}
}
