namespace GarteBex
{
    partial class CFormInfo
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を破棄しない場合は、false です。</param>
        protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナサポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで修正しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.labMsg = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer( this.components );
			this.timer2 = new System.Windows.Forms.Timer( this.components );
			this.SuspendLayout();
			// 
			// labMsg
			// 
			this.labMsg.AutoSize = true;
			this.labMsg.Font = new System.Drawing.Font( "MS UI Gothic", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 128 ) ) );
			this.labMsg.Location = new System.Drawing.Point( 25, 28 );
			this.labMsg.Name = "labMsg";
			this.labMsg.Size = new System.Drawing.Size( 97, 19 );
			this.labMsg.TabIndex = 0;
			this.labMsg.Text = "#Message";
			// 
			// timer1
			// 
			this.timer1.Interval = 20;
			this.timer1.Tick += new System.EventHandler( this.timer1_Tick );
			// 
			// timer2
			// 
			this.timer2.Interval = 2000;
			this.timer2.Tick += new System.EventHandler( this.timer2_Tick );
			// 
			// CFormInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ), ( (int)( ( (byte)( 128 ) ) ) ) );
			this.ClientSize = new System.Drawing.Size( 575, 78 );
			this.Controls.Add( this.labMsg );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "CFormInfo";
			this.Opacity = 0.1D;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CFormInfo";
			this.TopMost = true;
			this.Load += new System.EventHandler( this.CFormInfo_Load );
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label labMsg;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
    }
}
