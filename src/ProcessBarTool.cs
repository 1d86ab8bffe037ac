using System.Threading;
using System.Windows.Forms;

namespace Shp2MDB
{
    /// <summary>
    /// 进度条工具，在单独的线程上显示ProcessBarForm并实时更新进度
    /// </summary>
    public class ProcessBarTool
    {
        /// <summary>
        /// true表示滚动的进度条，false表示采用真实进度条的方式
        /// </summary>
        public bool IsRoundProcessBar { get; set; }

        /// <summary>
        /// 进度条的当前进度（0到100）
        /// </summary>
        public int CurrentValue { get; set; }

        /// <summary>
        /// 为真时释放进度条窗体
        /// </summary>
        public bool IsStopProcess { get; set; }

        private readonly ManualResetEvent mShown = new ManualResetEvent(false);

        /// <summary>
        /// 开始实时更新进度条：窗体在它自己的线程上显示，直到IsStopProcess为真；窗体显示后才返回
        /// </summary>
        public void Update()
        {
            Thread thread = new Thread(ShowProcess);
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            mShown.WaitOne();
        }

        private void ShowProcess()
        {
            ProcessBarForm pProcessBarForm = new ProcessBarForm();
            pProcessBarForm.Style = IsRoundProcessBar ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            pProcessBarForm.Show();
            mShown.Set();
            while (!IsStopProcess)
            {
                pProcessBarForm.CurrentValue = CurrentValue;
                pProcessBarForm.UpdateProcess();
                Thread.Sleep(50);
            }
            // Dispose, not Close: FormClosing ends the whole process, which is meant for a user who
            // closes the window, and the next line of the list must still be converted.
            pProcessBarForm.Dispose();
        }
    }
}
