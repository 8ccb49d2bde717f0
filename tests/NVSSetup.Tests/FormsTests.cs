/*
 * Checks the trace roll box and the processing form on their own, with no add-on. Private members
 * are reached by reflection where no public member shows the state.
 */
using System.Reflection;
using System.Windows.Forms;
using MivoVex;
using Xunit;

namespace NVSSetup.Tests
{
    /// <summary>The trace roll box and the processing window, on their own.</summary>
    public class FormsTests
    {
        /// <summary>
        /// Binding flags for private instance members, used to reach OnMouseDown and the cms field.
        /// </summary>
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void RollBox_MadeWithALineCountOpensItsMenuOnARightClick()
        {
            using (Form form = new Form())
            {
                // The context menu has to be enabled for the right click to open it.
                CRollBox box = new CRollBox(600) { bContextMenuEnabled = true };
                form.Controls.Add(box);
                form.Show();
                // Calls the protected handler directly with a right-button event at (5, 5), with
                // no real mouse input.
                typeof(CRollBox).GetMethod("OnMouseDown", Instance).Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                ContextMenuStrip menu = (ContextMenuStrip)typeof(CRollBox).GetField("cms", Instance).GetValue(box);
                Assert.True(menu.Visible);
                menu.Close();
            }
        }

        [Fact]
        public void ProcessingForm_WithoutAnOwnerClosesOnCancel()
        {
            ProcessingForm form = new ProcessingForm(null, "NVS Setup");
            form.Show();
            LabelledButton cancel = Rig.Find<LabelledButton>(form, "Button4");
            cancel.Functionality = LabelledButton.BtnFunctionality.Cancel;
            cancel.Enabled = true;
            // Closing with Cancel active and no owner must dispose the form.
            form.Close();
            Assert.True(form.IsDisposed);
        }
    }
}
