/*
 * Builds a demo form with a progress bar, a list box and three buttons: one opens a BasePopupFrm,
 * and the other two start a FormMask over the list or over the whole form and then call Work. Work
 * runs ten steps on a background thread. Each progress bar update is marshalled onto the UI thread
 * through main.Invoke, while FormMask.ShowMsg is called straight from the worker. After the last
 * step, FormMask.EndLoading is invoked on the UI thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Obrabex.Library.Control.Example
{
    /// <summary>
    /// 示例程序：弹出窗口、等待遮罩与进度条一起使用
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Form main = new Form { Text = "Obrabex.Library.Control", ClientSize = new Size(420, 230) };
            MyProgressBar bar = new MyProgressBar { Location = new Point(20, 20), Size = new Size(380, 20), BackColor = Color.White, ForeColor = Color.SteelBlue };
            ListBox work = new ListBox { Location = new Point(110, 70), Size = new Size(200, 80) };
            work.Items.AddRange(new object[] { "The list under a local mask", "stays visible and usable." });
            Button popup = new Button { Text = "Popup", Location = new Point(20, 180), Size = new Size(110, 30) };
            Button local = new Button { Text = "Mask the list", Location = new Point(155, 180), Size = new Size(110, 30) };
            Button whole = new Button { Text = "Mask the form", Location = new Point(290, 180), Size = new Size(110, 30) };
            popup.Click += (sender, e) => new BasePopupFrm { Title = "A popup from the example" }.StarPopup();
            // StartMask runs on the UI thread before the worker starts, so the mask already exists
            // when the first ShowMsg arrives.
            local.Click += (sender, e) => { FormMask.StartMask(main, work); Work(main, bar); };
            whole.Click += (sender, e) => { FormMask.StartMask(main); Work(main, bar); };
            main.Controls.AddRange(new System.Windows.Forms.Control[] { bar, work, popup, local, whole });
            Application.Run(main);
        }

        /// <summary>
        /// 在工作线程中推进进度条并在遮罩上显示消息，完成后结束遮罩
        /// </summary>
        private static void Work(Form main, MyProgressBar bar)
        {
            // A background thread does not keep the process alive if the form is closed mid-run.
            new Thread(() =>
            {
                for (int step = 1; step <= 10; step++)
                {
                    Thread.Sleep(300);
                    // Controls may only be set on the thread that created them, so the value goes
                    // through Invoke; step 3 sets Value to 30, and step 10 sets it to 100.
                    main.Invoke(new Action(() => bar.Value = step * 10));
                    FormMask.ShowMsg("Step " + step + " of 10");
                }
                // Runs once all ten steps are done, roughly three seconds (10 × 300 ms) after the
                // click.
                main.Invoke(new Action(FormMask.EndLoading));
            }) { IsBackground = true }.Start();
        }
    }
}
