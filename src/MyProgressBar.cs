using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Obrabex.Library.Control
{
    /// <summary>
    /// 自定义ProgressBar控件
    /// 以屏蔽自带底色的绘制
    /// </summary>
    public class MyProgressBar : ProgressBar
    {
        /// <summary>
        /// 构造函数
        /// 使Paint事件可用
        /// 并减少闪烁
        /// </summary>
        public MyProgressBar()
        {
            //添加控件样式
            SetStyle(ControlStyles.UserPaint, true);
            //忽略背景擦除以减少闪烁
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// 重写控件绘制事件
        /// 演示如何自定义绘制ProgressBar控件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Parent must be set, because the bar is first cleared to the parent's colour so
            // nothing outside the rounded shape shows.
            Graphics g = e.Graphics;
            //从根本上屏蔽掉控件自绘制
            //使用此语句，Style将不起作用
            //当然，如果你非要重绘ProgressBar的外观（比如说外观像一条虚线），就别加该句
            g.Clear(Parent.BackColor);

            //绘画质量
            g.CompositingQuality = CompositingQuality.HighQuality;

            //画笔质量
            g.SmoothingMode = SmoothingMode.HighQuality;

            SolidBrush brush = null;
            //高度
            int height =Height-4>0?Height-4:Height/2 ;
            //创建路径
            GraphicsPath p = DrawRoundRect(1, 1, Width - 2, height, height);
            //绘制背景
            brush = new SolidBrush(BackColor);
            g.FillPath(brush, p);
            brush.Dispose();
            p.Dispose();

            //绘制真正进度的长度，-2是为了让前端那条细线显示出来，现在看起来是直排，是因为高度太低了，如果高度高点看起来就不直了
            int progressWidth = (int)(Width * ((double)(Value - Minimum) / (Maximum - Minimum))) - 4;
            //小于等于0，就不绘制了，不然会报异常
            if (progressWidth > 2)
            {
                // The fill's right edge never comes closer to its left than one round end, so at
                // low progress the fill is a circle. For example, with Width 200, Value 50 and
                // Maximum 100, progressWidth is 96 and the fill path is 94.
                GraphicsPath p1 = DrawRoundRect(1, 1, Math.Max(progressWidth - 2, height + 1), height, height);
                brush = new SolidBrush(ForeColor);//进度条的颜色
                e.Graphics.FillPath(brush, p1);
                brush.Dispose();
                p1.Dispose();
            }
        }

        /// <summary>
        /// 绘画全部为圆角的矩形
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static GraphicsPath DrawRoundRect(int x, int y, int width, int height, int radius)
        {
            // The "radius" value is used as each corner arc's bounding size, so passing the bar
            // height gives semicircular ends. For example, Height 20 gives height 16 and 16 px
            // arcs. width and height act as the right and bottom coordinates, not sizes measured
            // from x and y.
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.AddArc(width - radius, y, radius, radius, 270, 90);
            gp.AddArc(width - radius, height - radius, radius, radius, 0, 90);
            gp.AddArc(x, height - radius, radius, radius, 90, 90);
            gp.CloseAllFigures();
            return gp;
        }

        /// <summary>
        /// 绘制左边圆角矩形
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static GraphicsPath DrawLeftRoundRect(int x, int y, int width, int height, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(x, y, radius, radius, 180, 90);
            // Here the straight right edge sits at x + width, so this path treats width as a size.
            gp.AddLine(width + x, y, width + x, height + y);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.CloseAllFigures();
            return gp;
        }
    }
}
