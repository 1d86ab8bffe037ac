// Stand-in for ArcGIS Engine (ESRI.ArcGIS.Controls): the licence control, which never gets a licence.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESRI.ArcGIS.Controls
{
    public class AxLicenseControl : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Asks for the ArcGIS Engine licence when the form that holds the control is shown. There is
        /// no licence to be had here, so it says so and ends the process.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            MessageBox.Show("No ArcGIS Engine licence is available. The application will close.", "LicenseControl");
            Environment.Exit(1);
        }
    }
}
