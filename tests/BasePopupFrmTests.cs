/*
 * xUnit tests that drive BasePopupFrm through its public members and use Pump.Until to pump the
 * message loop while its animation runs. They check the popup's path: it starts just below the
 * working area, climbs in several steps to the bottom-right corner, and slides down and disposes
 * itself on StarDown or the close button, even when reversed mid-rise. They also check that the
 * title properties reach the named title controls and that halving PopupTime doubles the size of
 * each step.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Obrabex.Library.Control.Tests
{
    public class BasePopupFrmTests
    {
        /// <summary>
        /// Searches all nested child controls by name and casts the first match; an empty result
        /// makes the indexing throw.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : System.Windows.Forms.Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void PopupRisesInStepsToTheBottomRight()
        {
            using (BasePopupFrm popup = new BasePopupFrm())
            {
                Rectangle area = Screen.GetWorkingArea(popup);
                // Rest point where the popup's bottom-right corner meets the working area; a
                // 1920×1040 area and a 300×200 popup would give (1620, 840).
                Point rest = new Point(area.Width - popup.Width, area.Height - popup.Height);
                popup.StarPopup();
                // Right after StarPopup, the popup sits at the rest X with its top on the working
                // area's bottom edge, just out of view.
                Assert.Equal(new Point(rest.X, area.Height), popup.Location);
                HashSet<int> heights = new HashSet<int>();
                Assert.True(Pump.Until(() => { heights.Add(popup.Location.Y); return popup.Location == rest; }));
                // The start height, the rest height and at least one height between them, so the
                // popup moved in steps rather than jumping.
                Assert.True(heights.Count > 2);
                Assert.Equal(rest.X, popup.Location.X);
            }
        }

        [Fact]
        public void StarDownAndTheCloseButtonSlideDownAndClose()
        {
            // No using block here, because the popup is expected to dispose itself.
            BasePopupFrm popup = new BasePopupFrm();
            int rest = Screen.GetWorkingArea(popup).Height - popup.Height;
            popup.StarPopup();
            Assert.True(Pump.Until(() => popup.Location.Y == rest));
            popup.StarDown();
            // Seeing it below rest while still alive proves it slides down before disposing rather
            // than closing at once.
            Assert.True(Pump.Until(() => popup.IsDisposed || popup.Location.Y > rest));
            Assert.False(popup.IsDisposed);
            Assert.True(Pump.Until(() => popup.IsDisposed));

            popup = new BasePopupFrm();
            popup.StarPopup();
            Assert.True(Pump.Until(() => popup.Location.Y == rest));
            // The close button must lead to the same slide and disposal as StarDown.
            Find<Button>(popup, "btnClose").PerformClick();
            Assert.True(Pump.Until(() => popup.IsDisposed));

            // StarDown while it still rises turns it round before it reaches its rest.
            popup = new BasePopupFrm();
            int start = Screen.GetWorkingArea(popup).Height;
            popup.StarPopup();
            Assert.True(Pump.Until(() => popup.Location.Y < start));
            popup.StarDown();
            int highest = popup.Location.Y;
            // Tracks the smallest Y reached while the popup is alive; staying above rest in value
            // (lower on screen) shows it never reached its rest point.
            Assert.True(Pump.Until(() => { highest = popup.IsDisposed ? highest : System.Math.Min(highest, popup.Location.Y); return popup.IsDisposed; }));
            Assert.True(highest > rest);
        }

        [Fact]
        public void TitlePropertiesReachTheTitleBar()
        {
            using (BasePopupFrm popup = new BasePopupFrm())
            using (Bitmap image = new Bitmap(2, 2))
            {
                popup.Title = "Title";
                popup.TitleColor = Color.Yellow;
                popup.TitleBackColor = Color.Green;
                popup.TitleBackImg = image;
                Label title = Find<Label>(popup, "lblTitle");
                Panel bar = Find<Panel>(popup, "pnlTitle");
                Assert.Equal("Title", title.Text);
                Assert.Equal(Color.Yellow, title.ForeColor);
                Assert.Equal(Color.Green, bar.BackColor);
                Assert.Same(image, bar.BackgroundImage);
            }
        }

        [Fact]
        public void HalfThePopupTimeGivesTwiceTheStep()
        {
            int[] steps = new int[2];
            decimal[] times = { 2000, 1000 };
            for (int i = 0; i < 2; i++)
            {
                using (BasePopupFrm popup = new BasePopupFrm())
                {
                    popup.PopupTime = times[i];
                    popup.StarPopup();
                    int start = popup.Location.Y;
                    Assert.True(Pump.Until(() => popup.Location.Y != start));
                    // Pixel distance of the first move after StarPopup.
                    steps[i] = start - popup.Location.Y;
                }
            }
            // With PopupTime halved from 2000 to 1000, the first step must be exactly twice as
            // long, for example 5 px then 10 px.
            Assert.Equal(2 * steps[0], steps[1]);
        }
    }
}
