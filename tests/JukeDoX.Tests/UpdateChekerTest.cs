/*
 * Runs UpdateCheker against a local UpdateServer that answers with fixed text, then checks the
 * error kind and whether a newer version is reported. A version with a download address counts as
 * an update, a version alone is an unknown error, and a null answer stops the server first, which
 * gives a connection error.
 */
using System;
using System.Threading.Tasks;
using Cydevex.JukeDoX.UpdateCheck;
using UpdateCheckServer;
using Xunit;

namespace JukeDoX.Tests
{
    public class UpdateChekerTest
    {
        [Theory]
        [InlineData("2.0.0.0, http://127.0.0.1/download", UpdateInfo.UpdateCheckError.NoError, true)]
        [InlineData("1.0.0.0", UpdateInfo.UpdateCheckError.UnknownError, false)]
        [InlineData(null, UpdateInfo.UpdateCheckError.ConnectionError, false)]
        public async Task CheckReportsUpdateOrError(string answer, UpdateInfo.UpdateCheckError error, bool update)
        {
            using (var server = new UpdateServer(answer ?? ""))
            {
                // nothing listens on a stopped server's port
                if (answer == null) server.Dispose();

                // server.Url stays readable after Dispose, which the connection-error row depends
                // on.
                var info = await new UpdateCheker(server.Url).CheckUpdate();

                Assert.Equal(error, info.Error);
                Assert.Equal(update, info.CheckUpdate(new Version(1, 0, 0, 0)));
                if (update) Assert.Equal(new Uri("http://127.0.0.1/download"), info.UpdateUri);
            }
        }
    }
}
