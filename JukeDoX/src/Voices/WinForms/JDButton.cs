/*
 * Button subclass that holds a components container, which is disposed along with the button when
 * Dispose is called with disposing true.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydevex.Voices.WinForms
{
    public class JDButton : Button
    {
        private IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
        }

    }
}
