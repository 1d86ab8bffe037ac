/*
 * Checks that ProcessBarTool shows a blocks-style form on its own thread, that the form takes up
 * CurrentValue, and that IsStopProcess ends with the form disposed. OpenForms also serves
 * MainFrmTests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Shp2MDB.Tests
{
    public class ProcessBarToolTests
    {
        [Fact]
        public void ShowsTheValueGivenUntilStoppedAndTheProcessGoesOn()
        {
            ProcessBarTool processBar = new ProcessBarTool();
            processBar.IsRoundProcessBar = false;
            processBar.Update();
            ProcessBarForm form = OpenForms().OfType<ProcessBarForm>().Single();
            processBar.CurrentValue = 40;

            // Polled, because the form's thread copies CurrentValue only once every 50
            // milliseconds.
            Assert.True(SpinWait.SpinUntil(() => form.CurrentValue == 40, 10000));
            Assert.True(form.Visible);
            Assert.Equal(ProgressBarStyle.Blocks, form.Style);

            processBar.CurrentValue = 100;
            processBar.IsStopProcess = true;

            Assert.True(SpinWait.SpinUntil(() => form.IsDisposed, 10000));
        }

        /// <summary>
        /// The open forms of every thread, read under the lock that Mono takes to add and remove them.
        /// </summary>
        internal static List<Form> OpenForms()
        {
            lock (Application.OpenForms)
            {
                return Application.OpenForms.Cast<Form>().ToList();
            }
        }
    }
}
