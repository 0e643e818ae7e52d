/*
 * A modal dialog that lets the user pick one file extension from a fixed set of radio buttons and
 * hands it back in the public FileType field. btnsave_Click maps the checked button to its
 * extension string and then sets DialogResult to OK.
 */
using System;
using System.Windows.Forms;

namespace NorvoLix.View
{
    public partial class frmFileType : Form
    {
        /// <summary>
        /// Stays "" until the button is clicked.
        /// </summary>
        public string FileType = "";
        public frmFileType()
        {
            InitializeComponent();
            
        }

        private void btnsave_Click(object sender, EventArgs e)
        {
            // pdf is set first as the fallback and is kept when no branch below matches. rbpdf has
            // no branch of its own, so pdf is reached this way.
            FileType = "pdf";
            // Radio buttons in one group box allow only one checked at a time, so the first
            // matching branch decides; the hidden tbtype box is not read here.
            if (rbdoc.Checked)
                FileType = "doc";
            else if (rbppt.Checked)
                FileType = "ppt";
            else if (rbxls.Checked)
                FileType = "xls";
            else if (rbrtf.Checked)
                FileType = "rtf";
            else if (rbtxt.Checked)
                FileType = "txt";
            else if (rbjpg.Checked)
                FileType = "jpg";
            else if (rbpng.Checked)
                FileType = "png";
            else if (rbtif.Checked)
                FileType = "tif";
            else if (rbbmp.Checked)
                FileType = "bmp";
            else if (rbgif.Checked)
                FileType = "gif";
            else if (rbzip.Checked)
                FileType = "zip";
            else if (rbrar.Checked)
                FileType = "rar";
            else if (rbtar.Checked)
                FileType = "tar";
            else if (rbtgz.Checked)
                FileType = "tgz";
            else if (rbgz.Checked)
                FileType = "gz";
            else if (rbmp3.Checked)
                FileType = "mp3";
            else if (rbflv.Checked)
                FileType = "flv";
            else if (rbswf.Checked)
                FileType = "swf";
            // Setting DialogResult closes the modal dialog. Callers should read FileType only when
            // ShowDialog returns OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
