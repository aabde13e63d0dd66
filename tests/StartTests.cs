/*
 * Checks the start check of ApplicationAuth, which reads its mode and stored password hash from
 * PropertyService, and answers its password dialog from a Windows Forms timer while
 * AuthCurrentUser waits. It also checks that a driver host name resolves to an IPv4 address, and
 * that the console's address option check accepts IP addresses and names that resolve.
 * PropertyService is global, so Dispose clears both properties after every test.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using Fenvevo.Core.Main;
using Fenvevo.Core.Security.Protection;
using ICSharpCode.Core;
using Xunit;
using Console = Fenvevo.Core.CmdConsole.CmdConsole;

namespace Program.Tests
{
    /// <summary>
    /// The start check (ApplicationAuth with its password prompt), the driver's host name and the /a address check.
    /// </summary>
    public class StartTests : IDisposable
    {
        public void Dispose()
        {
            // Clearing both properties keeps the local password mode and its hash from reaching
            // later tests.
            PropertyService.Set(ApplicationAuth.AUTH_MODE_PROPERTY, "");
            PropertyService.Set(ApplicationAuth.LOCAL_PASSWORD_PROPERTY, "");
        }

        [Fact]
        public void StartCheck_AllowsWithoutModeAndRefusesLocalPasswordModeWithoutPassword()
        {
            PropertyService.Set(ApplicationAuth.AUTH_MODE_PROPERTY, "");
            Assert.False(ApplicationAuth.Instance.IsLocalPasswordUsed());
            // With an empty mode, a null caller passes without any prompt.
            Assert.Equal(ApplicationAuth.AuthResult.Success, ApplicationAuth.Instance.AuthCurrentUser(null));

            PropertyService.Set(ApplicationAuth.AUTH_MODE_PROPERTY, "LocalPassword");
            Assert.True(ApplicationAuth.Instance.IsLocalPasswordUsed());
            // Local password mode with no stored password gives LocalPasswordDisabled, and no
            // prompt is shown.
            Assert.Equal(ApplicationAuth.AuthResult.LocalPasswordDisabled, ApplicationAuth.Instance.AuthCurrentUser(null));
        }

        [Theory]
        [InlineData("s3cret", true, ApplicationAuth.AuthResult.Success)]
        [InlineData("wrong", true, ApplicationAuth.AuthResult.WrongPassword)]
        [InlineData("s3cret", false, ApplicationAuth.AuthResult.Cancelled)]
        public void StartCheck_PromptsForTheLocalPassword(string typed, bool ok, ApplicationAuth.AuthResult expected)
        {
            PropertyService.Set(ApplicationAuth.AUTH_MODE_PROPERTY, "LocalPassword");
            // the stored form: SHA-256 of "s3cret" in hexadecimal (printf %s s3cret | sha256sum)
            PropertyService.Set(ApplicationAuth.LOCAL_PASSWORD_PROPERTY, "1ec158c48f6076d3488069759e5505b4efcd49c40df6a88016b646f3e6990c0f");
            // A Windows Forms timer raises Tick through the message loop of the thread that
            // created it, so it can reach the dialog only while that thread processes messages
            // inside AuthCurrentUser.
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Checking Visible skips a dialog that exists but is not yet shown.
                    if (form.Name == "LocalPasswordDialog" && form.Visible)
                    {
                        answer.Stop();
                        // The timer is stopped first so that a later tick cannot click again. The
                        // cancel row gives Cancelled even though the correct text was typed.
                        form.Controls.Find("txtPassword", true)[0].Text = typed;
                        (ok ? form.AcceptButton : form.CancelButton).PerformClick();
                        return;
                    }
                }
            };
            answer.Start();
            Assert.Equal(expected, ApplicationAuth.Instance.AuthCurrentUser(null));
            answer.Dispose();
        }

        [Theory]
        [InlineData("localhost", "127.0.0.1")]
        [InlineData("no-such-host.invalid", "")]  // e.g. offline: the start goes on without an address
        public void DriverPortHostName_IsResolvedToItsIPv4Address(string hostName, string address)
        {
            // A name that does not resolve gives an empty string rather than an exception.
            Assert.Equal(address, FenvevoMain.convertHostNametoIPAddress(hostName));
        }

        [Theory]
        [InlineData("127.0.0.2", true)]
        [InlineData("localhost", true)]
        [InlineData("no-such-host.invalid", false)]
        [InlineData(null, false)]
        public void ValidateAddress_WantsAnIpAddressOrAResolvingHostName(string address, bool valid)
        {
            // The neutral strings are registered so that ValidateAddress can build its error
            // message from the resources.
            ResourceService.RegisterNeutralStrings(new ResourceManager("Fenvevo.Core.Manager.Resources.StringResource", typeof(Console).Assembly));
            // Options are keyed without a slash, and the command name is a key with no values;
            // leaving out "a" covers the null row.
            Dictionary<string, string[]> args = new Dictionary<string, string[]> { { "DeviceFaxNotifications", new string[0] } };
            if (address != null)
            {
                args["a"] = new[] { address };
            }
            // A null result means the address is valid; any other result is the message to show.
            Assert.Equal(valid ? null : "Invalid IP address or host name.", Console.ValidateAddress(args, "DeviceFaxNotifications"));
        }
    }
}
