using System;

namespace drasalix.helix {
	/// <summary>
	/// The engine's unchecked exception: a connection or group that cannot be made.
	/// </summary>
	public class HelixRuntimeException : Exception {
		public HelixRuntimeException(string message) : base(message) {
		}
	}
}
