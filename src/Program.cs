/*
 * Binds the ArcGIS Engine runtime before any ArcObjects are used, then runs MainFrm in the Windows
 * Forms message loop on this single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

using ESRI.ArcGIS;

namespace Shp2MDB
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            //先绑定ArcGIS Engine运行时，再使用ArcObjects
            RuntimeManager.Bind(ProductCode.Engine);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainFrm());
        }
    }
}
