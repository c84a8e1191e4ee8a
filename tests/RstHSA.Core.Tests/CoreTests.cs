/*
 * Tests two behaviours. First, that an accepted license persists for a new AppModel built on the
 * same storage path. Second, that the exception handler sends a critical HsaException to
 * DisplayMessage and shows the other errors as toasts through a FakeToast.
 */
using System.IO;
using RST.Types;
using RstInfrastructure.AppModel;
using RstModels.Application;
using RstModels.Exceptions;
using Xunit;

namespace RstHSA.Core.Tests
{
    public class CoreTests
    {
        [Fact]
        public void AcceptedLicenseIsStillAcceptedForANewAppModelOverTheSameStorage()
        {
            // A fresh random path under the temp folder, so no acceptance from an earlier run can
            // be found and the first check must be false.
            var storage = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var settings = new ApplicationSettings(new AppModel(storage).LocalSettings);
            Assert.False(settings.CheckIsLicenseAccepted());

            settings.AcceptLicense();

            // A second AppModel on the same path must read the acceptance that the first one
            // wrote.
            Assert.True(new ApplicationSettings(new AppModel(storage).LocalSettings).CheckIsLicenseAccepted());
        }

        [Fact]
        public void CriticalErrorsAreDisplayedAndOthersToasted()
        {
            var toast = new FakeToast();
            var handler = Setup.NewExceptionHandler(toast);
            (string header, string message) displayed = default;
            handler.DisplayMessage += (sender, args) => displayed = args;

            // Only this first exception is expected to reach DisplayMessage; the next two are
            // expected as toasts.
            handler.Handle(new HsaException(ErrorCode.ServiceUnavailable, "pipe closed", null, true));
            handler.Handle(new HsaException(ErrorCode.ActionFailed, null));
            handler.Handle(new IOException("disk gone"));

            // The header is the key's own name because the fake fetcher returns keys unchanged.
            // The message is the code's fake text, a newline, then the exception's message.
            Assert.Equal(("ErrorHeader", "text of ServiceUnavailable" + System.Environment.NewLine + "pipe closed"), displayed);
            // Toasts keep call order: a null message leaves only the code's text, and a plain
            // IOException shows its own message.
            Assert.Equal(new[] { ("ErrorHeader", "text of ActionFailed"), ("ErrorHeader", "disk gone") }, toast.Shown);
        }
    }
}
