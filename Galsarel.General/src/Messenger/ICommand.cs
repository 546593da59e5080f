/*
 * Internal shape of a messenger command: message, data, one view target and Guid targets.
 */
using System;

namespace Galsarel.General.Messenger {
	internal interface ICommand<T> {
		ViewMessage Command { get; set; }
		T Data { get; set; }
		ViewTarget Target { get; set; }
        Guid[] Targets { get; set; }

	}
}
