/*
 * Shows a borderless notification window that slides up from the bottom-right corner of the
 * screen's working area, then slides back down and closes. StarPopup places the form at the
 * working area's bottom, shows it and starts one timer, and each tick moves the form by moveHeight
 * until it snaps to its resting place. StarDown, also reached from the close button, reverses the
 * same timer, and the downward move closes the form once it passes the bottom.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Obrabex.Library.Control
{
    /// <summary>
    /// 弹出小窗口的基窗体
    /// </summary>
    public class BasePopupFrm : Form
    {
        /// <summary>
        /// Holds timPopup, so disposing it in Dispose also disposes the timer.
        /// </summary>
        private IContainer components = null;
        private Panel pnlTitle;
        private Label lblTitle;
        private Timer timPopup;
        protected ButtonExt btnClose;

        /// <summary>
        /// 主面板标题
        /// </summary>
        private string title;
        /// <summary>
        /// 面板标题字体颜色
        /// </summary>
        private Color titleColor = Color.White;
        /// <summary>
        /// Has no default here; the constructor sets it through TitleBackColor so the panel colour
        /// follows.
        /// </summary>
        private Color titleBackColor;
        /// <summary>
        /// 标题栏背景图片
        /// </summary>
        private Image titleBackImg;
        /// <summary>
        /// 弹出回落时间（以毫秒为单位）
        /// </summary>
        private decimal popupTime = 2000;
        /// <summary>
        /// 是否是弹出，false为回落
        /// </summary>
        private bool isPopup = true;
        /// <summary>
        /// 每次刷新移动的高度
        /// </summary>
        public decimal moveHeight;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BasePopupFrm()
        {
            // Must run first, because the property setters below write straight into lblTitle and
            // pnlTitle.
            InitializeComponent();

            //对成员属性进行初始化
            Title = "示例科技";
            TitleBackColor = Color.FromArgb(95, 138, 210);
            TitleColor = Color.White;
            //设置窗体显示位置于右下角
            if (!DesignMode)
                SetLocation();

            //计算每刷新移动的高度
            moveHeight = Screen.GetWorkingArea(this).Height / (PopupTime / timPopup.Interval);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.pnlTitle = new Panel();
            this.btnClose = new ButtonExt();
            this.lblTitle = new Label();
            this.timPopup = new Timer(this.components);
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Location = new Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(300, 25);
            this.pnlTitle.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnClose.Dock = DockStyle.Right;
            this.btnClose.DownImage = null;
            this.btnClose.FlatAppearance.BorderColor = Color.Gray;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.IsSelect = false;
            this.btnClose.Location = new Point(270, 0);
            this.btnClose.MoveImage = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalImage = null;
            this.btnClose.Size = new Size(30, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.Location = new Point(6, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(53, 12);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "弹出标题";
            // 
            // timPopup
            // 
            this.timPopup.Tick += new EventHandler(this.timPopup_Tick);
            // 
            // BasePopupFrm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 200);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BasePopupFrm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "BasePopupFrm";
            this.Load += new EventHandler(this.BasePopupFrm_Load);
            this.pnlTitle.ResumeLayout(false);
            this.pnlTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        [Browsable(true)]
        [Description("弹出和回落时间(以毫秒为单位)")]
        public decimal PopupTime
        {
            get { return popupTime; }
            // moveHeight is worked out again from the new time, as in the constructor. With the
            // default Timer interval of 100 ms and a 2000 ms PopupTime, there are 20 ticks; a
            // 1040 px working area then gives 52 px per tick.
            set
            {
                popupTime = value;
                // A PopupTime of zero makes this decimal division throw DivideByZeroException. A
                // later change to timPopup.Interval is not reflected until PopupTime is set again.
                moveHeight = Screen.GetWorkingArea(this).Height / (popupTime / timPopup.Interval);
            }
        }

        [Browsable(true)]
        [Description("弹出框的标题")]
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                lblTitle.Text = title;
            }
        }

        [Browsable(true)]
        [Description("弹出框的标题字体颜色")]
        public Color TitleColor
        {
            get { return titleColor; }
            set
            {
                titleColor = value;
                lblTitle.ForeColor = titleColor;
            }
        }

        [Browsable(true)]
        [Description("标题栏的背景颜色")]
        public Color TitleBackColor
        {
            get { return titleBackColor; }
            set
            {
                titleBackColor = value;
                pnlTitle.BackColor = titleBackColor;
            }
        }

        [Browsable(true)]
        [Description("标题栏的背景图片")]
        public Image TitleBackImg
        {
            get { return titleBackImg; }
            set
            {
                titleBackImg = value;
                pnlTitle.BackgroundImage = titleBackImg;
            }
        }

        /// <summary>
        /// 窗体加载方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasePopupFrm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 弹出方法
        /// </summary>
        public void StarPopup()
        {
            if (!DesignMode)
            {
                //设置位置
                SetLocation();
                isPopup = true;
                //启动定时器
                Show();
                timPopup.Start();
            }
        }

        //回落方法
        public void StarDown()
        {
            if (!DesignMode)
            {
                // If a pop-up is still running, Start leaves the running timer going and the next
                // tick simply reverses direction.
                isPopup = false;
                timPopup.Start();
            }
        }

        /// <summary>
        /// 弹出，每次移动一定高度，待达到要求高度后停止
        /// </summary>
        private void PopupMethod()
        {
            // Moves up one step per tick until the next step would pass the resting position, then
            // snaps there and stops. With a 1040 px bottom, a 200 px form and 52 px steps, Y goes
            // 1040, 988, 936, 884. At 884 the next step would give 832, above 840, so Y snaps to
            // 840 after four ticks.
            if ((Location.Y - moveHeight) < (Screen.GetWorkingArea(this).Bottom - Height))
            {
                Location = new Point(Location.X, Screen.GetWorkingArea(this).Bottom - Height);
                timPopup.Stop();
            }
            else
                Location = new Point(Location.X, Location.Y - Convert.ToInt32(moveHeight));
        }

        /// <summary>
        /// 回落，每次移动一定高度，待达到底部时关闭
        /// </summary>
        private void DownMethod()
        {
            // Mirrors PopupMethod downward. From 840 with 52 px steps, Y goes 892, 944, 996, and
            // 996 + 52 would pass 1040, so the form is put 5 px below the bottom, the timer stops
            // and the form closes.
            if ((Location.Y + moveHeight) > Screen.GetWorkingArea(this).Bottom)
            {
                Location = new Point(Location.X, Screen.GetWorkingArea(this).Bottom + 5);
                timPopup.Stop();
                Close();
            }
            else
                Location = new Point(Location.X, Location.Y + Convert.ToInt32(moveHeight));
        }

        /// <summary>
        /// 设置窗体默认显示位置为屏幕右下角
        /// </summary>
        public void SetLocation()
        {
            // X lines the form's right edge up with the working area's right edge. Y is the
            // working area's bottom, so the form starts below the working area, ready to slide up.
            Location = new Point(Screen.GetWorkingArea(this).Right - Width,
                Screen.GetWorkingArea(this).Bottom);
        }

        private void timPopup_Tick(object sender, EventArgs e)
        {
            // One timer serves both moves, and isPopup, set by StarPopup or StarDown, chooses
            // which one runs.
            if (isPopup)
                PopupMethod();
            else
                DownMethod();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing goes through the slide-down, so the form closes only after DownMethod
            // reaches the bottom.
            StarDown();
        }
    }
}
