namespace NorvoLix.View
{
	partial class frmMainRes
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbtype = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nudcount = new System.Windows.Forms.NumericUpDown();
            this.btnsave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudcount)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "资源类型:";
            // 
            // tbtype
            // 
            this.tbtype.Location = new System.Drawing.Point(151, 28);
            this.tbtype.Name = "tbtype";
            this.tbtype.Size = new System.Drawing.Size(208, 35);
            this.tbtype.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 24);
            this.label2.TabIndex = 2;
            this.label2.Text = "数量:";
            // 
            // nudcount
            // 
            this.nudcount.Location = new System.Drawing.Point(151, 88);
            this.nudcount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudcount.Name = "nudcount";
            this.nudcount.Size = new System.Drawing.Size(208, 35);
            this.nudcount.TabIndex = 3;
            // 
            // btnsave
            // 
            this.btnsave.Location = new System.Drawing.Point(115, 150);
            this.btnsave.Name = "btnsave";
            this.btnsave.Size = new System.Drawing.Size(160, 60);
            this.btnsave.TabIndex = 4;
            this.btnsave.Text = "好了";
            this.btnsave.UseVisualStyleBackColor = true;
            this.btnsave.Click += new System.EventHandler(this.btnsave_Click);
            // 
            // frmMainRes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 240);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbtype);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudcount);
            this.Controls.Add(this.btnsave);
            this.Name = "frmMainRes";
            this.Text = "主干资源";
            ((System.ComponentModel.ISupportInitialize)(this.nudcount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbtype;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudcount;
		private System.Windows.Forms.Button btnsave;
	}
}
