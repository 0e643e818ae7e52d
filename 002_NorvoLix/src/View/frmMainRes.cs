using System;
using System.Windows.Forms;

namespace NorvoLix.View
{
    public partial class frmMainRes : Form
    {
        /// <summary>
        /// The main resource type and count entered; only meaningful after the dialog returns OK.
        /// </summary>
        public string type = "";
        public int count = 0;

        public frmMainRes()
        {
            InitializeComponent();
        }

        private void btnsave_Click(object sender, EventArgs e)
        {
            type = tbtype.Text.Trim();
            count = (int)nudcount.Value;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
