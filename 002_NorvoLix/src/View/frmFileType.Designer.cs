namespace NorvoLix.View
{
	partial class frmFileType
	{
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.btnsave = new System.Windows.Forms.Button();
            this.tbtype = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbtxt = new System.Windows.Forms.RadioButton();
            this.rbswf = new System.Windows.Forms.RadioButton();
            this.rbrtf = new System.Windows.Forms.RadioButton();
            this.rbrar = new System.Windows.Forms.RadioButton();
            this.rbgz = new System.Windows.Forms.RadioButton();
            this.rbtgz = new System.Windows.Forms.RadioButton();
            this.rbtar = new System.Windows.Forms.RadioButton();
            this.rbzip = new System.Windows.Forms.RadioButton();
            this.rbxls = new System.Windows.Forms.RadioButton();
            this.rbpng = new System.Windows.Forms.RadioButton();
            this.rbgif = new System.Windows.Forms.RadioButton();
            this.rbbmp = new System.Windows.Forms.RadioButton();
            this.rbflv = new System.Windows.Forms.RadioButton();
            this.rbtif = new System.Windows.Forms.RadioButton();
            this.rbmp3 = new System.Windows.Forms.RadioButton();
            this.rbdoc = new System.Windows.Forms.RadioButton();
            this.rbjpg = new System.Windows.Forms.RadioButton();
            this.rbppt = new System.Windows.Forms.RadioButton();
            this.rbpdf = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(371, 310);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(334, 24);
            this.label2.TabIndex = 14;
            this.label2.Text = "如果这里填写,则会忽略上面的";
            this.label2.Visible = false;
            // 
            // btnsave
            // 
            this.btnsave.Location = new System.Drawing.Point(253, 376);
            this.btnsave.Margin = new System.Windows.Forms.Padding(4);
            this.btnsave.Name = "btnsave";
            this.btnsave.Size = new System.Drawing.Size(244, 60);
            this.btnsave.TabIndex = 13;
            this.btnsave.Text = "好了";
            this.btnsave.UseVisualStyleBackColor = true;
            this.btnsave.Click += new System.EventHandler(this.btnsave_Click);
            // 
            // tbtype
            // 
            this.tbtype.Location = new System.Drawing.Point(151, 308);
            this.tbtype.Margin = new System.Windows.Forms.Padding(4);
            this.tbtype.Name = "tbtype";
            this.tbtype.Size = new System.Drawing.Size(208, 35);
            this.tbtype.TabIndex = 12;
            this.tbtype.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 312);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 24);
            this.label1.TabIndex = 11;
            this.label1.Text = "其他格式:";
            this.label1.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbtxt);
            this.groupBox1.Controls.Add(this.rbswf);
            this.groupBox1.Controls.Add(this.rbrtf);
            this.groupBox1.Controls.Add(this.rbrar);
            this.groupBox1.Controls.Add(this.rbgz);
            this.groupBox1.Controls.Add(this.rbtgz);
            this.groupBox1.Controls.Add(this.rbtar);
            this.groupBox1.Controls.Add(this.rbzip);
            this.groupBox1.Controls.Add(this.rbxls);
            this.groupBox1.Controls.Add(this.rbpng);
            this.groupBox1.Controls.Add(this.rbgif);
            this.groupBox1.Controls.Add(this.rbbmp);
            this.groupBox1.Controls.Add(this.rbflv);
            this.groupBox1.Controls.Add(this.rbtif);
            this.groupBox1.Controls.Add(this.rbmp3);
            this.groupBox1.Controls.Add(this.rbdoc);
            this.groupBox1.Controls.Add(this.rbjpg);
            this.groupBox1.Controls.Add(this.rbppt);
            this.groupBox1.Controls.Add(this.rbpdf);
            this.groupBox1.Location = new System.Drawing.Point(33, 40);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(748, 244);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择格式";
            // 
            // rbtxt
            // 
            this.rbtxt.AutoSize = true;
            this.rbtxt.Location = new System.Drawing.Point(562, 64);
            this.rbtxt.Margin = new System.Windows.Forms.Padding(4);
            this.rbtxt.Name = "rbtxt";
            this.rbtxt.Size = new System.Drawing.Size(77, 28);
            this.rbtxt.TabIndex = 14;
            this.rbtxt.Text = "txt";
            this.rbtxt.UseVisualStyleBackColor = true;
            // 
            // rbswf
            // 
            this.rbswf.AutoSize = true;
            this.rbswf.Location = new System.Drawing.Point(248, 188);
            this.rbswf.Margin = new System.Windows.Forms.Padding(4);
            this.rbswf.Name = "rbswf";
            this.rbswf.Size = new System.Drawing.Size(77, 28);
            this.rbswf.TabIndex = 13;
            this.rbswf.Text = "swf";
            this.rbswf.UseVisualStyleBackColor = true;
            // 
            // rbrtf
            // 
            this.rbrtf.AutoSize = true;
            this.rbrtf.Location = new System.Drawing.Point(448, 64);
            this.rbrtf.Margin = new System.Windows.Forms.Padding(4);
            this.rbrtf.Name = "rbrtf";
            this.rbrtf.Size = new System.Drawing.Size(77, 28);
            this.rbrtf.TabIndex = 12;
            this.rbrtf.Text = "rtf";
            this.rbrtf.UseVisualStyleBackColor = true;
            // 
            // rbrar
            // 
            this.rbrar.AutoSize = true;
            this.rbrar.Location = new System.Drawing.Point(136, 146);
            this.rbrar.Margin = new System.Windows.Forms.Padding(6);
            this.rbrar.Name = "rbrar";
            this.rbrar.Size = new System.Drawing.Size(77, 28);
            this.rbrar.TabIndex = 11;
            this.rbrar.TabStop = true;
            this.rbrar.Text = "rar";
            this.rbrar.UseVisualStyleBackColor = true;
            // 
            // rbgz
            // 
            this.rbgz.AutoSize = true;
            this.rbgz.Location = new System.Drawing.Point(448, 146);
            this.rbgz.Margin = new System.Windows.Forms.Padding(6);
            this.rbgz.Name = "rbgz";
            this.rbgz.Size = new System.Drawing.Size(65, 28);
            this.rbgz.TabIndex = 10;
            this.rbgz.TabStop = true;
            this.rbgz.Text = "gz";
            this.rbgz.UseVisualStyleBackColor = true;
            // 
            // rbtgz
            // 
            this.rbtgz.AutoSize = true;
            this.rbtgz.Location = new System.Drawing.Point(358, 146);
            this.rbtgz.Margin = new System.Windows.Forms.Padding(6);
            this.rbtgz.Name = "rbtgz";
            this.rbtgz.Size = new System.Drawing.Size(77, 28);
            this.rbtgz.TabIndex = 10;
            this.rbtgz.TabStop = true;
            this.rbtgz.Text = "tgz";
            this.rbtgz.UseVisualStyleBackColor = true;
            // 
            // rbtar
            // 
            this.rbtar.AutoSize = true;
            this.rbtar.Location = new System.Drawing.Point(248, 146);
            this.rbtar.Margin = new System.Windows.Forms.Padding(6);
            this.rbtar.Name = "rbtar";
            this.rbtar.Size = new System.Drawing.Size(77, 28);
            this.rbtar.TabIndex = 10;
            this.rbtar.TabStop = true;
            this.rbtar.Text = "tar";
            this.rbtar.UseVisualStyleBackColor = true;
            // 
            // rbzip
            // 
            this.rbzip.AutoSize = true;
            this.rbzip.Location = new System.Drawing.Point(32, 146);
            this.rbzip.Margin = new System.Windows.Forms.Padding(6);
            this.rbzip.Name = "rbzip";
            this.rbzip.Size = new System.Drawing.Size(77, 28);
            this.rbzip.TabIndex = 10;
            this.rbzip.TabStop = true;
            this.rbzip.Text = "zip";
            this.rbzip.UseVisualStyleBackColor = true;
            // 
            // rbxls
            // 
            this.rbxls.AutoSize = true;
            this.rbxls.Location = new System.Drawing.Point(358, 64);
            this.rbxls.Margin = new System.Windows.Forms.Padding(4);
            this.rbxls.Name = "rbxls";
            this.rbxls.Size = new System.Drawing.Size(77, 28);
            this.rbxls.TabIndex = 9;
            this.rbxls.Text = "xls";
            this.rbxls.UseVisualStyleBackColor = true;
            // 
            // rbpng
            // 
            this.rbpng.AutoSize = true;
            this.rbpng.Location = new System.Drawing.Point(136, 104);
            this.rbpng.Margin = new System.Windows.Forms.Padding(4);
            this.rbpng.Name = "rbpng";
            this.rbpng.Size = new System.Drawing.Size(77, 28);
            this.rbpng.TabIndex = 8;
            this.rbpng.Text = "png";
            this.rbpng.UseVisualStyleBackColor = true;
            // 
            // rbgif
            // 
            this.rbgif.AutoSize = true;
            this.rbgif.Location = new System.Drawing.Point(448, 104);
            this.rbgif.Margin = new System.Windows.Forms.Padding(4);
            this.rbgif.Name = "rbgif";
            this.rbgif.Size = new System.Drawing.Size(77, 28);
            this.rbgif.TabIndex = 7;
            this.rbgif.Text = "gif";
            this.rbgif.UseVisualStyleBackColor = true;
            // 
            // rbbmp
            // 
            this.rbbmp.AutoSize = true;
            this.rbbmp.Location = new System.Drawing.Point(358, 104);
            this.rbbmp.Margin = new System.Windows.Forms.Padding(4);
            this.rbbmp.Name = "rbbmp";
            this.rbbmp.Size = new System.Drawing.Size(77, 28);
            this.rbbmp.TabIndex = 7;
            this.rbbmp.Text = "bmp";
            this.rbbmp.UseVisualStyleBackColor = true;
            // 
            // rbflv
            // 
            this.rbflv.AutoSize = true;
            this.rbflv.Location = new System.Drawing.Point(136, 186);
            this.rbflv.Margin = new System.Windows.Forms.Padding(4);
            this.rbflv.Name = "rbflv";
            this.rbflv.Size = new System.Drawing.Size(77, 28);
            this.rbflv.TabIndex = 6;
            this.rbflv.Text = "flv";
            this.rbflv.UseVisualStyleBackColor = true;
            // 
            // rbtif
            // 
            this.rbtif.AutoSize = true;
            this.rbtif.Location = new System.Drawing.Point(248, 104);
            this.rbtif.Margin = new System.Windows.Forms.Padding(4);
            this.rbtif.Name = "rbtif";
            this.rbtif.Size = new System.Drawing.Size(77, 28);
            this.rbtif.TabIndex = 5;
            this.rbtif.Text = "tif";
            this.rbtif.UseVisualStyleBackColor = true;
            // 
            // rbmp3
            // 
            this.rbmp3.AutoSize = true;
            this.rbmp3.Location = new System.Drawing.Point(32, 186);
            this.rbmp3.Margin = new System.Windows.Forms.Padding(4);
            this.rbmp3.Name = "rbmp3";
            this.rbmp3.Size = new System.Drawing.Size(77, 28);
            this.rbmp3.TabIndex = 4;
            this.rbmp3.Text = "mp3";
            this.rbmp3.UseVisualStyleBackColor = true;
            // 
            // rbdoc
            // 
            this.rbdoc.AutoSize = true;
            this.rbdoc.Location = new System.Drawing.Point(136, 64);
            this.rbdoc.Margin = new System.Windows.Forms.Padding(4);
            this.rbdoc.Name = "rbdoc";
            this.rbdoc.Size = new System.Drawing.Size(77, 28);
            this.rbdoc.TabIndex = 3;
            this.rbdoc.Text = "doc";
            this.rbdoc.UseVisualStyleBackColor = true;
            // 
            // rbjpg
            // 
            this.rbjpg.AutoSize = true;
            this.rbjpg.Location = new System.Drawing.Point(32, 104);
            this.rbjpg.Margin = new System.Windows.Forms.Padding(4);
            this.rbjpg.Name = "rbjpg";
            this.rbjpg.Size = new System.Drawing.Size(77, 28);
            this.rbjpg.TabIndex = 2;
            this.rbjpg.Text = "jpg";
            this.rbjpg.UseVisualStyleBackColor = true;
            // 
            // rbppt
            // 
            this.rbppt.AutoSize = true;
            this.rbppt.Location = new System.Drawing.Point(248, 64);
            this.rbppt.Margin = new System.Windows.Forms.Padding(4);
            this.rbppt.Name = "rbppt";
            this.rbppt.Size = new System.Drawing.Size(77, 28);
            this.rbppt.TabIndex = 1;
            this.rbppt.Text = "ppt";
            this.rbppt.UseVisualStyleBackColor = true;
            // 
            // rbpdf
            // 
            this.rbpdf.AutoSize = true;
            this.rbpdf.Checked = true;
            this.rbpdf.Location = new System.Drawing.Point(32, 64);
            this.rbpdf.Margin = new System.Windows.Forms.Padding(4);
            this.rbpdf.Name = "rbpdf";
            this.rbpdf.Size = new System.Drawing.Size(77, 28);
            this.rbpdf.TabIndex = 0;
            this.rbpdf.TabStop = true;
            this.rbpdf.Text = "pdf";
            this.rbpdf.UseVisualStyleBackColor = true;
            // 
            // frmFileType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(816, 477);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnsave);
            this.Controls.Add(this.tbtype);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "frmFileType";
            this.Text = "frmFileType";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnsave;
		private System.Windows.Forms.TextBox tbtype;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rbtxt;
		private System.Windows.Forms.RadioButton rbswf;
		private System.Windows.Forms.RadioButton rbrtf;
		private System.Windows.Forms.RadioButton rbrar;
		private System.Windows.Forms.RadioButton rbgz;
		private System.Windows.Forms.RadioButton rbtgz;
		private System.Windows.Forms.RadioButton rbtar;
		private System.Windows.Forms.RadioButton rbzip;
		private System.Windows.Forms.RadioButton rbxls;
		private System.Windows.Forms.RadioButton rbpng;
		private System.Windows.Forms.RadioButton rbgif;
		private System.Windows.Forms.RadioButton rbbmp;
		private System.Windows.Forms.RadioButton rbflv;
		private System.Windows.Forms.RadioButton rbtif;
		private System.Windows.Forms.RadioButton rbmp3;
		private System.Windows.Forms.RadioButton rbdoc;
		private System.Windows.Forms.RadioButton rbjpg;
		private System.Windows.Forms.RadioButton rbppt;
		private System.Windows.Forms.RadioButton rbpdf;
	}
}
