/*
 * Drives the AddNewClient dialog through its real modal loop. Each test opens it via Show with a
 * list of steps that set controls by name and press buttons, then asserts on the DialogResult, the
 * dialog's properties and the warnings count. Show increments that field for each other form its
 * timer closes, and steps also read it mid-run. xUnit creates a new class instance per test, so it
 * starts at zero each time. The last test skips Show and changes the combo directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ServerX;
using Xunit;

namespace TestServerX.Tests
{
    public class AddNewClientTests
    {
        /// <summary>
        /// Count of other forms the timer in Show has closed; steps read it mid-run to confirm a
        /// warning has already come and gone.
        /// </summary>
        private int warnings;

        /// <summary>
        /// Searches all nested controls by name and casts the first match; a name that is not found
        /// gives an empty array, so indexing it throws.
        /// </summary>
        private static T Find<T>(Form dialog, string name) where T : Control
        {
            return (T)dialog.Controls.Find(name, true)[0];
        }

        // Shows the dialog as a calling program does and takes one step a timer tick; a tick that
        // finds a warning box open closes it and counts it instead. Steps are posted, not run in
        // the tick, since Mono fires no tick while one is still running.
        private DialogResult Show(AddNewClient dialog, params Action[] steps)
        {
            int next = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Any open form besides the dialog under test is treated as a warning box.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog);
                    if (box != null)
                    {
                        warnings++;
                        box.Close();
                    }
                    else if (next < steps.Length)
                    {
                        dialog.BeginInvoke(steps[next++]);
                    }
                    else if (++next > steps.Length + 20)
                    {
                        // With three steps, ticks one to three post them and leave next at 3; each
                        // later idle tick raises it, and when it reaches 24, past 23, the dialog
                        // is disposed.
                        dialog.Dispose(); // still open two seconds after the last step: a fault
                    }
                };
                timer.Start();
                // Blocks until a step clicks OK or Cancel or the dialog is disposed; the result is
                // what the test asserts on.
                return dialog.ShowDialog();
            }
        }

        [Fact]
        public void Viewer_ComesBackTrimmedAfterOK()
        {
            using (AddNewClient dialog = new AddNewClient())
            {
                DialogResult result = Show(dialog, () =>
                {
                    // Padded inputs check that the address and the repeater ID come back trimmed.
                    Find<TextBox>(dialog, "txtClient").Text = "  viewer.example ";
                    Find<NumericUpDown>(dialog, "udListenPort").Value = 5901;
                    Find<TextBox>(dialog, "txtRepeater").Text = " 1234 ";
                    Find<Button>(dialog, "btnOK").PerformClick();
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(0, warnings);
                Assert.Equal("viewer.example", dialog.ClientAddress);
                Assert.Equal(5901, dialog.Port);
                Assert.Equal("1234", dialog.RepeaterID);
            }
        }

        [Fact]
        public void ProxyMode_SetsDefaultPortEnablesFieldsAndComesBackAfterOK()
        {
            using (AddNewClient dialog = new AddNewClient())
            {
                ComboBox mode = Find<ComboBox>(dialog, "cbConMode");
                // Values seen in SOCKS5 mode are copied out inside the step, since the switch to
                // HTTP that follows changes them.
                ConnectionProxyType socksType = ConnectionProxyType.VPT_NONE;
                ushort socksPort = 0;
                bool fieldsEnabled = false;
                DialogResult result = Show(dialog, () =>
                {
                    mode.SelectedIndex = 1;
                    socksType = dialog.ConnectionType;
                    socksPort = dialog.ProxyPort;
                    mode.SelectedIndex = 2;
                    fieldsEnabled = new[] { "txtProxyIP", "udProxyPort", "txtProxyUser", "txtProxyPwd" }
                        .All(name => Find<Control>(dialog, name).Enabled);
                    Find<TextBox>(dialog, "txtClient").Text = "viewer.example";
                    Find<TextBox>(dialog, "txtProxyIP").Text = " proxy.example ";
                    Find<TextBox>(dialog, "txtProxyUser").Text = " user ";
                    Find<TextBox>(dialog, "txtProxyPwd").Text = " pass word ";
                    Find<Button>(dialog, "btnOK").PerformClick();
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(ConnectionProxyType.VPT_SOCKS5, socksType);
                Assert.Equal(1080, socksPort);
                Assert.True(fieldsEnabled);
                Assert.Equal(ConnectionProxyType.VPT_HTTP, dialog.ConnectionType);
                Assert.Equal(80, dialog.ProxyPort);
                Assert.Equal("proxy.example", dialog.ProxyAddress);
                Assert.Equal("user", dialog.ProxyUser);
                // The password is expected back exactly as typed, spaces kept, unlike the other
                // text fields.
                Assert.Equal(" pass word ", dialog.ProxyPassword);
            }
        }

        [Fact]
        public void OK_WarnsAndStaysOpenOnAnEmptyAddress_CancelAlwaysCloses()
        {
            using (AddNewClient dialog = new AddNewClient())
            {
                bool openAfterEmptyViewer = false, openAfterEmptyProxy = false;
                Button ok = Find<Button>(dialog, "btnOK");
                DialogResult result = Show(dialog,
                    () => ok.PerformClick(),
                    () =>
                    {
                        // This step runs only after a tick has closed the first warning, so a
                        // visible dialog with one warning shows that OK left it open.
                        openAfterEmptyViewer = dialog.Visible && warnings == 1;
                        Find<TextBox>(dialog, "txtClient").Text = "viewer.example";
                        // Proxy mode with an empty proxy address should make the next OK warn a
                        // second time.
                        Find<ComboBox>(dialog, "cbConMode").SelectedIndex = 1;
                        ok.PerformClick();
                    },
                    () =>
                    {
                        openAfterEmptyProxy = dialog.Visible && warnings == 2;
                        // Clearing the address shows that Cancel closes without any check and
                        // without a further warning.
                        Find<TextBox>(dialog, "txtClient").Text = "";
                        Find<Button>(dialog, "btnCancel").PerformClick();
                    });

                Assert.True(openAfterEmptyViewer);
                Assert.True(openAfterEmptyProxy);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal(2, warnings);
            }
        }

        [Fact]
        public void DirectMode_DisablesProxyFieldsButModeAndKeepsThePort()
        {
            using (AddNewClient dialog = new AddNewClient())
            {
                ComboBox mode = Find<ComboBox>(dialog, "cbConMode");
                TextBox proxyAddress = Find<TextBox>(dialog, "txtProxyIP");
                Assert.Equal(ConnectionProxyType.VPT_NONE, dialog.ConnectionType);
                Assert.False(proxyAddress.Enabled);

                // Without Show there is no message loop; the combo change updates the fields at
                // once.
                mode.SelectedIndex = 1;
                Find<NumericUpDown>(dialog, "udProxyPort").Value = 3128;
                mode.SelectedIndex = 0;

                Assert.False(proxyAddress.Enabled);
                Assert.False(Find<TextBox>(dialog, "txtProxyPwd").Enabled);
                Assert.True(mode.Enabled);
                Assert.True(Find<Label>(dialog, "lbConMode").Enabled);
                // The port typed in SOCKS5 mode is kept after switching back to direct.
                Assert.Equal(3128, dialog.ProxyPort);
            }
        }
    }
}
