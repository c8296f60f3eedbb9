/*
 * Downloads a short text resource and turns it into an UpdateInfo holding either a remote version
 * and download address or an error code, so callers get a result instead of an exception.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Cydevex.JukeDoX.UpdateCheck {
	public class UpdateCheker : IUpdateChecker {

		private readonly Uri   checkUrl;
		#region Property

		#endregion


		public UpdateCheker( string checkUrl ) {
			this.checkUrl = new Uri( checkUrl );
		}

		public async Task<UpdateInfo> CheckUpdate() {
			try {
				var response = await this.GetServerResource();
				// A non-success status is reported the same way as a failed connection.
				if ( !response.IsSuccessStatusCode ) return new UpdateInfo( UpdateInfo.UpdateCheckError.ConnectionError );
				try {
					var content = await response.Content.ReadAsStringAsync();
					return this.FillData( content );
				} catch ( Exception ) {
					return new UpdateInfo( UpdateInfo.UpdateCheckError.UnknownError );
				}
			} catch ( HttpRequestException ) {
				// A failed request is a connection error.
				return new UpdateInfo( UpdateInfo.UpdateCheckError.ConnectionError );
			} catch ( Exception ) {
				// Any other failure becomes an unknown error rather than an exception.
				return new UpdateInfo( UpdateInfo.UpdateCheckError.UnknownError );
			}
		}

		private async Task<HttpResponseMessage> GetServerResource() {
			// GetAsync buffers the body by default, so CheckUpdate can still read it after this
			// client is disposed.
			using ( var http = new HttpClient() ) {
				return await http.GetAsync( this.checkUrl );
			}
		}

		private UpdateInfo FillData( string str ) {
			// The body must read "version,address". A missing comma or a malformed version or
			// address throws, and CheckUpdate turns that into UnknownError.
			var fields = str.Split( ',' );
			var ver = fields[0].Trim();
			var url = fields[1].Trim();
			var remoteVer = new Version( ver );
			var fileUri = new Uri( url );
			return new UpdateInfo( remoteVer , fileUri );
		}
	}
}
