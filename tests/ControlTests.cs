/*
 * Tests ButtonExt's image switching by calling its protected mouse handlers directly, and
 * MyProgressBar's drawing by rendering it into a bitmap and sampling pixels. It also checks the
 * bounds of the two rounded path helpers. The assembly attribute turns off parallel runs for every
 * test class, so forms and FormMask's static calls from different classes never overlap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obrabex.Library.Control.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Calls one of the button's own protected mouse handlers.
        /// </summary>
        private static void Raise(ButtonExt button, string handler, EventArgs e)
        {
            // Reflection is needed because the handlers are protected; Instance and NonPublic find
            // the overrides declared on ButtonExt, and any exception they throw comes back wrapped
            // in TargetInvocationException.
            typeof(ButtonExt).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(button, new object[] { e });
        }

        [Fact]
        public void ButtonExtShowsTheImageOfItsState()
        {
            Image normal = new Bitmap(4, 4), move = new Bitmap(4, 4), down = new Bitmap(4, 4);
            using (ButtonExt button = new ButtonExt { NormalImage = normal, MoveImage = move, DownImage = down })
            {
                MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0);
                // The NormalImage setter shows the image at once, before any mouse event.
                Assert.Same(normal, button.BackgroundImage);
                Raise(button, "OnMouseEnter", EventArgs.Empty);
                Assert.Same(move, button.BackgroundImage);
                Raise(button, "OnMouseDown", press);
                Assert.Same(down, button.BackgroundImage);
                Raise(button, "OnMouseUp", press);
                Assert.Same(move, button.BackgroundImage);
                Raise(button, "OnMouseLeave", EventArgs.Empty);
                Assert.Same(normal, button.BackgroundImage);

                // From here on, selection pins the down image whatever the mouse does, and
                // clearing it returns to normal.
                button.IsSelect = true;
                Assert.Same(down, button.BackgroundImage);
                Raise(button, "OnMouseEnter", EventArgs.Empty);
                Raise(button, "OnMouseLeave", EventArgs.Empty);
                Assert.Same(down, button.BackgroundImage);
                button.IsSelect = false;
                Assert.Same(normal, button.BackgroundImage);
            }
        }

        [Fact]
        public void MyProgressBarFillsItsShareOnTheParentsColour()
        {
            using (Form parent = new Form { BackColor = Color.Blue })
            using (MyProgressBar bar = new MyProgressBar { Width = 200, Height = 20, Maximum = 100, Value = 50,
                BackColor = Color.White, ForeColor = Color.Red })
            using (Bitmap bmp = new Bitmap(200, 20))
            {
                parent.Controls.Add(bar);
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 20));
                // Value 50 of 100 fills about half of the 200 px width, so x=50 is in the red fill
                // and x=150 in the white rest; y=8 is near mid-height, away from the rounded ends.
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(50, 8).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(150, 8).ToArgb());
                // The corner pixel lies outside the bar's rounded end, so the parent's blue shows
                // through.
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(0, 0).ToArgb());

                // A fill narrower than the bar's height stays inside its round left end.
                bar.Value = 5;
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 20));
                // Value 5 gives a fill of about 10 px, narrower than the 20 px height; pixel (0,2)
                // is outside the curve and stays blue.
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(0, 2).ToArgb());
            }
        }

        [Fact]
        public void RoundRectPathsSpanTheirBounds()
        {
            // DrawRoundRect takes right and bottom coordinates, DrawLeftRoundRect a width and height.
            using (GraphicsPath round = MyProgressBar.DrawRoundRect(1, 1, 50, 20, 10))
            using (GraphicsPath left = MyProgressBar.DrawLeftRoundRect(10, 0, 100, 20, 20))
            {
                // Right 50 and bottom 20 from origin (1,1) give a width of 49 and a height of 19.
                Assert.Equal(new Rectangle(1, 1, 49, 19), Rectangle.Round(round.GetBounds()));
                // Width 100 and height 20 from (10,0) give bounds of exactly that size.
                Assert.Equal(new Rectangle(10, 0, 100, 20), Rectangle.Round(left.GetBounds()));
            }
        }
    }
}
