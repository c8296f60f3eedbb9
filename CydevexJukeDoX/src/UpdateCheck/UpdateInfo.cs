/*
 * Holds the result of an update check: either a remote version with its download address, or an
 * error code with both left null.
 */
using System;

namespace Cydevex.JukeDoX.UpdateCheck {
	public class UpdateInfo {

		public UpdateInfo( Version remote , Uri updateUri ) {
			this.RemoteVersion = remote;
			this.UpdateUri = updateUri;
			this.Error = UpdateCheckError.NoError;
		}

		public UpdateInfo( UpdateCheckError error ) {
			this.Error = error;
		}

		public Uri UpdateUri { get; }

		public Version RemoteVersion { get; }

		public bool HasError => this.Error != UpdateCheckError.NoError;

		public UpdateCheckError Error { get; }

		/// <summary>
		/// True only when there is no error and the remote version is strictly newer. Remote 1.2.0
		/// against local 1.1.9 gives true; equal versions give false.
		/// </summary>
		public bool CheckUpdate( Version localVer ) {
			if ( this.Error != UpdateCheckError.NoError ) return false;

			return this.RemoteVersion > localVer;
		}

		public enum UpdateCheckError {
			NoError = 0,
			ConnectionError = 1,
			UnknownError = 2,
		}
	}
}
