/*
 * Checks that the main form's size, position and one column checkbox carry over from a closed
 * window to a new one. A first window is shown, changed and closed, then a second is constructed
 * and compared with it.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Multi_View;
using Xunit;

namespace MultiView.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Reads private instance fields only, by name.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        // The main window opens as Program.Main makes it, saves its size, position and column
        // choices when it closes, and the next window starts with them.
        [Fact]
        public void WindowSettingsRoundTripThroughTheRegistry()
        {
            Multi_View.MultiView.m_BroadcastAddress = "127.255.255.255";
            Multi_View.MultiView mv = Ui.Run(() =>
            {
                Multi_View.MultiView w = new Multi_View.MultiView();
                w.Show();
                w.Size = new Size(1111, 777);
                w.Location = new Point(40, 30);
                // The checkbox is toggled rather than set, so the check cannot pass on its default
                // value alone.
                Field<CheckBox>(w, "chkPhaseKW").Checked = !Field<CheckBox>(w, "chkPhaseKW").Checked;
                return w;
            });
            Assert.Equal("Multi-View", Ui.Run(() => mv.Text));
            Assert.Equal("Ver 1.05 11/18/25", Ui.Run(() => Field<Label>(mv, "labVersion").Text));
            bool kw = Ui.Run(() => Field<CheckBox>(mv, "chkPhaseKW").Checked);
            Ui.Run(() => mv.Close());
            // Closing a shown modeless form disposes it, so its close path has fully run.
            Assert.True(Ui.Run(() => mv.IsDisposed));

            // The window is built but never shown, so the saved values must already be applied by
            // the constructor.
            Multi_View.MultiView again = Ui.Run(() => new Multi_View.MultiView());
            Assert.Equal(new Size(1111, 777), Ui.Run(() => again.Size));
            Assert.Equal(new Point(40, 30), Ui.Run(() => again.Location));
            Assert.Equal(kw, Ui.Run(() => Field<CheckBox>(again, "chkPhaseKW").Checked));
            Ui.Run(() => again.Dispose());
        }
    }
}
