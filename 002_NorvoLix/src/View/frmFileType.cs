using System;
using System.Windows.Forms;

namespace NorvoLix.View
{
    public partial class frmFileType : Form
    {
        /// <summary>
        /// Holds the chosen extension, such as "pdf", with no leading dot. It is only meaningful
        /// after the dialog returns OK.
        /// </summary>
        public string FileName = "";
        public frmFileType()
        {
            InitializeComponent();
            
        }

        private void btnsave_Click(object sender, EventArgs e)
        {
            // pdf is the fallback when no other button is checked. rbpdf is checked at design
            // time, so it is also what the dialog returns by default.
            FileName = "pdf";
            if (rbdoc.Checked)
                FileName = "doc";
            else if (rbppt.Checked)
                FileName = "ppt";
            else if (rbxls.Checked)
                FileName = "xls";
            else if (rbrtf.Checked)
                FileName = "rtf";
            else if (rbtxt.Checked)
                FileName = "txt";
            else if (rbjpg.Checked)
                FileName = "jpg";
            else if (rbpng.Checked)
                FileName = "png";
            else if (rbtif.Checked)
                FileName = "tif";
            else if (rbbmp.Checked)
                FileName = "bmp";
            else if (rbgif.Checked)
                FileName = "gif";
            else if (rbzip.Checked)
                FileName = "zip";
            else if (rbrar.Checked)
                FileName = "rar";
            else if (rbtar.Checked)
                FileName = "tar";
            else if (rbtgz.Checked)
                FileName = "tgz";
            else if (rbgz.Checked)
                FileName = "gz";
            else if (rbmp3.Checked)
                FileName = "mp3";
            else if (rbflv.Checked)
                FileName = "flv";
            else if (rbswf.Checked)
                FileName = "swf";
            // Setting DialogResult closes the modal dialog. Callers should read FileName only when
            // ShowDialog returns OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
