/*
 * Each test gets a fresh owner form, 500×350 at (50,50) and already shown, holding a 100×30 button
 * at (200,150). Dispose ends any mask and disposes the owner. Mask() reads the owner's last owned
 * form as the current mask. The tests check several behaviours: the mask covers the owner's client
 * area, a local mask leaves a hole over the control, and the mask follows a resize. They also
 * check that a second StartMask replaces the first, that a worker thread's message is placed by
 * the control, and that Escape hides the mask while EndLoading disposes it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Obrabex.Library.Control.Tests
{
    public class FormMaskTests : IDisposable
    {
        private readonly Form owner;
        private readonly Button button;

        public FormMaskTests()
        {
            owner = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(50, 50), Size = new Size(500, 350) };
            button = new Button { Location = new Point(200, 150), Size = new Size(100, 30) };
            owner.Controls.Add(button);
            owner.Show();
            // Lets pending show and layout messages run, so the owner has its screen position
            // before a mask is laid over it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Called even when the test has already ended the mask, so no mask outlives its owner
            // into the next test.
            FormMask.EndLoading();
            owner.Dispose();
        }

        private FormMask Mask()
        {
            // The most recently added owned form is taken as the mask created by the last
            // StartMask.
            return (FormMask)owner.OwnedForms[owner.OwnedForms.Length - 1];
        }

        private void AssertCoversOwner(FormMask mask)
        {
            // The mask's top-left matches the owner's client origin in screen coordinates, and its
            // size matches the client area.
            Assert.Equal(owner.PointToScreen(Point.Empty), mask.Location);
            Assert.Equal(owner.ClientSize, mask.Size);
        }

        /// <summary>
        /// Shows the text from a worker thread and returns the label that shows it.
        /// </summary>
        private Label ShowMsgFromWorker(string text)
        {
            // Pump.Until keeps the UI thread processing messages while it waits, so any call
            // ShowMsg marshals onto the UI thread can complete.
            Thread worker = new Thread(() => FormMask.ShowMsg(text));
            worker.Start();
            Assert.True(Pump.Until(() => !worker.IsAlive));
            Label label = (Label)Mask().Controls["labelMsg"];
            Assert.Equal(text, label.Text);
            return label;
        }

        [Fact]
        public void LocalMaskCoversTheOwnerAroundTheControlAndFollowsIt()
        {
            FormMask.StartMask(owner, button);
            FormMask mask = Mask();
            AssertCoversOwner(mask);
            // (250,165) is the button's centre in client coordinates (200+50, 150+15), which falls
            // in the hole.
            Assert.False(mask.Region.IsVisible(250, 165));
            // Just left of the button and just below its bottom edge at 180, both still covered.
            Assert.True(mask.Region.IsVisible(190, 165));
            Assert.True(mask.Region.IsVisible(250, 185));

            owner.Size = new Size(600, 420);
            Application.DoEvents();
            AssertCoversOwner(mask);

            // A second StartMask must dispose the earlier mask and add a new one.
            FormMask.StartMask(owner, button);
            Assert.True(mask.IsDisposed);
            Assert.NotSame(mask, Mask());
        }

        [Fact]
        public void MessageIsPlacedByTheControl()
        {
            FormMask.StartMask(owner, button);
            Label label = ShowMsgFromWorker("wait");
            // Centred over the control and 5 px above it; a 40 px wide label would sit at x = 230.
            Assert.Equal(new Point(200 + (100 - label.Width) / 2, 150 - label.Height - 5), label.Location);

            button.Location = new Point(200, 2);
            FormMask.StartMask(owner, button);
            label = ShowMsgFromWorker("wait");
            // With no room above a button at y=2, the label goes 5 px below it: 2 + 30 + 5 = 37.
            Assert.Equal(new Point(200 + (100 - label.Width) / 2, 2 + 30 + 5), label.Location);

            button.Location = new Point(200, 150);
            FormMask.StartMask(owner, button);
            label = ShowMsgFromWorker("a message much wider than the control it stands by");
            // A label wider than the control is still centred and overhangs both sides; a 300 px
            // label would start at 100.
            Assert.Equal(200 - (label.Width - 100) / 2, label.Left);

            button.Location = new Point(4, 150);
            FormMask.StartMask(owner, button);
            label = ShowMsgFromWorker("a message much wider than the control it stands by");
            // Here centring would give a negative left, and the expected left is instead the
            // control's own left of 4.
            Assert.Equal(4, label.Left);
        }

        [Fact]
        public void WholeFormMaskCoversTheOwnerAndShowsItsMessage()
        {
            FormMask.StartMask(owner);
            AssertCoversOwner(Mask());
            Label label = (Label)Mask().Controls["labelMsg"];
            Point place = label.Location;
            FormMask.ShowMsg("wait");
            Assert.Equal("wait", label.Text);
            // With a whole-form mask, ShowMsg changes only the text and leaves the label where it
            // was.
            Assert.Equal(place, label.Location);
        }

        [Fact]
        public void EscapeHidesTheMaskAndEndLoadingDisposesIt()
        {
            FormMask.StartMask(owner, button);
            FormMask mask = Mask();
            // 0x100 is the Windows key-down message; PreProcessMessage returning true means the
            // mask handled Escape itself.
            Message key = Message.Create(mask.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
            Assert.True(mask.PreProcessMessage(ref key));
            Assert.False(mask.Visible);
            Assert.False(mask.IsDisposed);

            FormMask.EndLoading();
            Assert.True(mask.IsDisposed);
        }
    }
}
