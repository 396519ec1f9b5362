/*
 * Lays a semi-transparent black window over a form's client area while work runs, either over the
 * whole area or with a hole around one control. Each StartMask overload replaces any earlier mask
 * held in the static formMask and subscribes ShowText to uiHandler. It also hooks the owner's
 * SizeChanged and Move so that form_SizeChanged keeps the mask's size, place and visibility in
 * step. ShowMsg passes text to ShowText on the mask's thread, and EndLoading closes and drops the
 * mask.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Obrabex.Library.Control
{
    /// <summary>
    /// 等待窗口
    /// </summary>
    public class FormMask : Form
    {
        /// <summary>
        /// 委托定义，主要用于线程间方法调用
        /// </summary>
        /// <param name="msg"></param>
        public delegate void UiHandler(string msg);
        /// <summary>
        /// 静态委托声明
        /// </summary>
        public static UiHandler uiHandler;
        /// <summary>
        /// The control left uncovered by the mask; it is null for a whole-form mask.
        /// </summary>
        private System.Windows.Forms.Control showCtr;
        /// <summary>
        /// Top-left of the uncovered control in the form's client coordinates, which match the
        /// mask's own; ShowText places the label from it.
        /// </summary>
        private Point masklocation;

        /// <summary>
        /// The single current mask, which every static method works on; it is null when no mask is
        /// shown.
        /// </summary>
        private static FormMask formMask;

        private IContainer components = null;
        private PictureBox pbLoading;
        private Label labelMsg;

        public FormMask()
        {
            this.SetStyle(
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer,
                true);
            this.InitializeComponent();
            Opacity = 0.7;
            base.ShowInTaskbar = false;//使loading窗体不在任务栏显示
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
            this.pbLoading = new PictureBox();
            this.labelMsg = new Label();
            ((ISupportInitialize)(this.pbLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // pbLoading
            // 
            this.pbLoading.BackColor = Color.Transparent;
            this.pbLoading.Location = new Point(108, 89);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new Size(60, 60);
            this.pbLoading.TabIndex = 0;
            this.pbLoading.TabStop = false;
            // 
            // labelMsg
            // 
            this.labelMsg.AutoSize = true;
            this.labelMsg.BackColor = Color.Transparent;
            this.labelMsg.ForeColor = Color.FromArgb(204, 204, 204);
            this.labelMsg.Location = new Point(113, 167);
            this.labelMsg.Name = "labelMsg";
            this.labelMsg.Size = new Size(0, 12);
            this.labelMsg.TabIndex = 1;
            // 
            // FormMask
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(272, 309);
            this.ControlBox = false;
            this.Controls.Add(this.labelMsg);
            this.Controls.Add(this.pbLoading);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Location = new Point(0, -600);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMask";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "FormLoading";
            this.TransparencyKey = Color.Transparent;
            ((ISupportInitialize)(this.pbLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 开启等待状态,用于局部等待
        /// </summary>
        /// <param name="form"></param>
        /// <param name="ctl"></param>
        public static void StartMask(Form form, System.Windows.Forms.Control ctl)
        {
            // Only one mask exists at a time, so an earlier one is closed and disposed before the
            // new one is made.
            if (formMask != null)
            {
                EndLoading();
            }
            formMask = new FormMask();
            // Removing before adding keeps exactly one ShowText subscription, however often
            // StartMask runs.
            uiHandler -= new UiHandler(ShowText);
            uiHandler += new FormMask.UiHandler(FormMask.ShowText);
            formMask.BringToFront();
            formMask.Size = form.ClientSize;
            formMask.showCtr = ctl;
            AdjustLocation(form, ctl);
            formMask.Show(form);
            // Each handler is removed before it is added, so repeated calls leave one. The
            // handlers stay hooked after EndLoading, which is why form_SizeChanged checks formMask
            // for null.
            form.SizeChanged -= new EventHandler(form_SizeChanged);
            form.SizeChanged += new EventHandler(form_SizeChanged);
            form.Move -= new EventHandler(form_SizeChanged);
            form.Move += new EventHandler(form_SizeChanged);
        }
        /// <summary>
        /// 用于不局部等待
        /// </summary>
        /// <param name="form"></param>
        public static void StartMask(Form form)
        {
            if (formMask != null)
            {
                EndLoading();
            }
            formMask = new FormMask();
            uiHandler -= new UiHandler(ShowText);
            uiHandler += new FormMask.UiHandler(FormMask.ShowText);
            formMask.Size = form.ClientSize;
            AdjustLocation(form, null);
            formMask.Show(form);
            formMask.BringToFront();
            form.SizeChanged -= new EventHandler(form_SizeChanged);
            form.SizeChanged += new EventHandler(form_SizeChanged);
            form.Move -= new EventHandler(form_SizeChanged);
            form.Move += new EventHandler(form_SizeChanged);
        }

        private static void form_SizeChanged(object sender, EventArgs e)
        {
            if (formMask == null)
                return;
            Form form = sender as Form;
            // Follows the owner's visibility, so a mask hidden by Escape shows again on the next
            // resize or move of a visible form.
            formMask.Visible = form.Visible;
            formMask.Size = form.ClientSize;
            AdjustLocation(form, formMask.showCtr);
        }

        /// <summary>
        /// 窗口上显示文字
        /// </summary>
        /// <param name="text"></param>
        public static void ShowMsg(string text)
        {
            // Invoke runs ShowText on the mask's UI thread and waits for it, so worker threads can
            // call this. With no mask, the text is dropped.
            if (formMask != null)
                formMask.Invoke(uiHandler, text);
        }

        /// <summary>
        /// 终止等待
        /// </summary>
        public static void EndLoading()
        {
            if (formMask != null)
            {
                // Set to null after disposing so that ShowMsg, form_SizeChanged and the next
                // StartMask all see that no mask exists.
                formMask.Close();
                formMask.Dispose();
                formMask = null;
            }
        }

        #region private method

        /// <summary>
        /// 调整mask位置
        /// </summary>
        /// <param name="form"></param>
        /// <param name="ctl"></param>
        private static void AdjustLocation(Form form, System.Windows.Forms.Control ctl)
        {
            if (formMask != null)
            {
                formMask.Location = form.PointToScreen(new Point(0, 0));
                if (ctl != null)
                {
                    // Converts the control's place from its parent's coordinates to screen
                    // coordinates, then to the form's client coordinates. For example, a control
                    // at (10, 20) in a panel at (50, 40) gives (60, 60).
                    Rectangle rect = new Rectangle(form.PointToClient(ctl.Parent.PointToScreen(ctl.Location)), ctl.Size);
                    // The region starts from the current ClientRectangle, so each resize rebuilds
                    // it at the new size. Excluding the control's rectangle leaves that area
                    // outside the window, so the control shows through.
                    Region region = new Region(formMask.ClientRectangle);

                    formMask.masklocation = new Point(rect.X, rect.Y);
                    region.Exclude(rect);
                    formMask.Region = region;
                }
            }
        }

        /// <summary>
        /// 当显示的文字长过空白区域文字当到达4个像素时，文字将隐藏
        /// </summary>
        /// <param name="msg"></param>
        private static void ShowText(string msg)
        {
            if (formMask != null)
            {
                formMask.labelMsg.Text = msg;
                // A whole-form mask has no control: the label keeps its place under pbLoading.
                if (formMask.showCtr == null)
                    return;
                int width = 0;
                int height = 0;
                // Centres the label on the hole when it fits, and when it is wider, moves it left
                // by half the overflow. For a 120 px label, an 80 px control and X 60, x is 60 -
                // 20 = 40; with X 10, which is not more than 20, the label starts at the control's
                // left edge, 10.
                if (formMask.labelMsg.Width > formMask.showCtr.Width)
                {
                    width = (formMask.labelMsg.Width - formMask.showCtr.Width) / 2;
                    if (formMask.masklocation.X > width)
                    {
                        width = formMask.masklocation.X - width;
                    }
                    else
                        width = formMask.masklocation.X;
                }
                else
                    width = formMask.masklocation.X + (formMask.showCtr.Width - formMask.labelMsg.Width) / 2;

                // Puts the label 5 px above the hole when there is room, else 5 px below it. With
                // Y 60 and a 12 px label, 60 > 17, so y is 43.
                if (formMask.masklocation.Y > formMask.labelMsg.Height + 5)
                {
                    height = formMask.masklocation.Y - formMask.labelMsg.Height - 5;
                }
                else
                    height = formMask.masklocation.Y + formMask.showCtr.Height + 5;


                formMask.labelMsg.Location = new Point(width, height);
            }

        }

        /// <summary>
        /// 当等待窗体在最前端时，ESC将隐藏等待窗体
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Hides the mask rather than closing it, so formMask stays set and EndLoading is still
            // needed.
            if ((keyData == Keys.Escape) && (formMask != null))
            {
                formMask.Visible = false;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion


    }
}
