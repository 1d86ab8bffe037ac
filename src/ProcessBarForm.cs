/*
 * Wraps a progress bar and two labels in a small tool window; its properties read and write the
 * bar's value, maximum and style directly. UpdateProcess shows the message with a computed
 * percentage and pumps pending window messages. UpdateInfo shows the message together with the
 * caller's own InforProcess text. Both read the message last given to InforMessage.
 */
using System;
using System.Windows.Forms;

namespace Shp2MDB
{
    /// <summary>
    /// 进度条基类，这里定义进度条窗体上的控件及其操作
    /// 定义进度条的基本属性和方法
    /// </summary>
    public partial class ProcessBarForm : Form
    {
        /// <summary>
        /// 进度条的标题
        /// </summary>
        public string Title { get { return mTitle; } set { mTitle = value; this.Text = mTitle; } }
        private string mTitle = "进度条";

        /// <summary>
        /// 信息窗体所要显示的信息
        /// </summary>
        public string InforMessage { set { mInforMessage = value; } }
        private string mInforMessage;

        /// <summary>
        /// 信息窗体上所要显示的时间信息
        /// </summary>
        public string InforProcess { get; set; }

        /// <summary>
        /// 进度条的当前进度（0表示还没有开始，100表示完成）
        /// </summary>
        public int CurrentValue
        {
            get
            {
                return prgressBar.Value;
            }
            set
            {
                // Setting a value outside the bar's Minimum to Maximum range throws
                // ArgumentOutOfRangeException. Update repaints the bar at once instead of waiting
                // for the message loop.
                prgressBar.Value = value;
                prgressBar.Update();//更新进度条
            }
        }

        /// <summary>
        /// 进度条的最大进度（通常为100）
        /// </summary>
        public int MaxValue
        {
            get
            {
                return prgressBar.Maximum;
            }
            set
            {
                prgressBar.Maximum = value;
            }
        }

        /// <summary>
        /// 进度条的显示方式
        /// </summary>
        public ProgressBarStyle Style
        {
            get
            {
                return prgressBar.Style;
            }
            set
            {
                prgressBar.Style = value;
            }
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public ProcessBarForm()
        {
            InitializeComponent();
        }
        #endregion

        #region 更新进度条的信息
        /// <summary>
        /// 更新进度条的信息（同时显示文字和进度条）
        /// </summary>
        public void UpdateProcess()
        {
            this.labInfo.Text = mInforMessage;
            // A zero Maximum returns here, after the message label is set, so the division below
            // never divides by zero.
            if (this.prgressBar.Maximum == 0) return;
            // Example: with Value 3 and Maximum 8, the integer division 300 / 8 gives 37, so the
            // label reads 37%.
            this.lblInforTime.Text = "当前进度约为：" + Math.Round((double)(this.prgressBar.Value * 100 / this.prgressBar.Maximum), 6) + "%";
            // DoEvents lets the window repaint while the caller's loop keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();//刷新界面，显示出来
        }

        public void UpdateInfo()
        {
            this.labInfo.Text = mInforMessage;
            this.lblInforTime.Text = InforProcess;
        }

        private void ProcessBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing this window in any way ends the whole process with exit code 0.
            System.Environment.Exit(0);
        }

        private void ProcessBarForm_Load(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
