/*
 * A button that switches its BackgroundImage between three images as the mouse enters, presses,
 * releases and leaves. Every mouse handler goes through ShowImage, which changes nothing while
 * IsSelect is true, so a selected button keeps its down image until IsSelect is cleared. Setting
 * NormalImage shows it at once unless the button is selected. Setting DownImage shows it at once
 * only when the button is selected, and a new MoveImage first appears at the next enter or
 * release.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Obrabex.Library.Control
{
    /// <summary>
    /// 以背景图片显示正常、移入、按下状态的按钮
    /// </summary>
    public class ButtonExt : Button
    {
        /// <summary>
        /// 正常状态的图片
        /// </summary>
        private Image normalImage;
        /// <summary>
        /// 鼠标移入时的图片
        /// </summary>
        private Image moveImage;
        /// <summary>
        /// 鼠标按下或选中时的图片
        /// </summary>
        private Image downImage;
        /// <summary>
        /// 是否选中，选中时一直显示按下的图片
        /// </summary>
        private bool isSelect;

        [Browsable(true)]
        [Description("正常状态的图片")]
        public Image NormalImage
        {
            get { return normalImage; }
            set
            {
                normalImage = value;
                // Routed through ShowImage so that a selected button keeps its down image.
                ShowImage(normalImage);
            }
        }

        [Browsable(true)]
        [Description("鼠标移入时的图片")]
        public Image MoveImage
        {
            get { return moveImage; }
            set { moveImage = value; }
        }

        [Browsable(true)]
        [Description("鼠标按下或选中时的图片")]
        public Image DownImage
        {
            get { return downImage; }
            set
            {
                downImage = value;
                // The down image is the one on display while selected, so replacing it must
                // repaint; otherwise it is only stored for the next press.
                if (isSelect)
                    BackgroundImage = downImage;
            }
        }

        [Browsable(true)]
        [Description("是否选中，选中时一直显示按下的图片")]
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                // Clearing the selection always restores the normal image, even if the pointer is
                // over the button, until the next mouse event.
                BackgroundImage = isSelect ? downImage : normalImage;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ShowImage(moveImage);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ShowImage(normalImage);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            ShowImage(downImage);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // 松开时鼠标仍在按钮上
            ShowImage(moveImage);
        }

        /// <summary>
        /// 未选中时显示指定图片
        /// </summary>
        /// <param name="image"></param>
        private void ShowImage(Image image)
        {
            // While selected, every hover, press and leave is ignored.
            if (!isSelect)
                BackgroundImage = image;
        }
    }
}
