namespace BLEMeasure
{
    partial class BleDevice
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelCH = new System.Windows.Forms.Label();
            this.labelData = new System.Windows.Forms.Label();
            this.timerResult = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxBLE = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelDB = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBLE)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCH
            // 
            this.labelCH.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCH.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(29)))), ((int)(((byte)(80)))), ((int)(((byte)(162)))));
            this.tableLayoutPanel1.SetColumnSpan(this.labelCH, 2);
            this.labelCH.Font = new System.Drawing.Font("MS PGothic", 40F);
            this.labelCH.ForeColor = System.Drawing.Color.White;
            this.labelCH.Location = new System.Drawing.Point(13, 54);
            this.labelCH.Margin = new System.Windows.Forms.Padding(3);
            this.labelCH.Name = "labelCH";
            this.labelCH.Size = new System.Drawing.Size(186, 164);
            this.labelCH.TabIndex = 0;
            this.labelCH.Text = "Ch1\r\n設備設\r\n備設";
            // 
            // labelData
            // 
            this.labelData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelData.AutoSize = true;
            this.labelData.Font = new System.Drawing.Font("MS PGothic", 300F);
            this.labelData.ForeColor = System.Drawing.Color.Black;
            this.labelData.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.labelData.Location = new System.Drawing.Point(-76, -20);
            this.labelData.Margin = new System.Windows.Forms.Padding(0);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(1048, 400);
            this.labelData.TabIndex = 2;
            this.labelData.Text = "---.-";
            this.labelData.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.labelData.Click += new System.EventHandler(this.labelData_Click);
            // 
            // timerResult
            // 
            this.timerResult.Interval = 1000;
            this.timerResult.Tick += new System.EventHandler(this.timerResult_Tick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 184F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 868F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.Controls.Add(this.labelCH, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxBLE, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 4, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1264, 336);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // pictureBoxBLE
            // 
            this.pictureBoxBLE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxBLE.Image = global::BLEMeasure.Properties.Resources.BluetoothLogo;
            this.pictureBoxBLE.InitialImage = null;
            this.pictureBoxBLE.Location = new System.Drawing.Point(21, 224);
            this.pictureBoxBLE.Name = "pictureBoxBLE";
            this.pictureBoxBLE.Size = new System.Drawing.Size(44, 58);
            this.pictureBoxBLE.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxBLE.TabIndex = 1;
            this.pictureBoxBLE.TabStop = false;
            this.pictureBoxBLE.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelData);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(205, 3);
            this.panel1.Name = "panel1";
            this.tableLayoutPanel1.SetRowSpan(this.panel1, 4);
            this.panel1.Size = new System.Drawing.Size(862, 333);
            this.panel1.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labelDB);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(1073, 3);
            this.panel2.Name = "panel2";
            this.tableLayoutPanel1.SetRowSpan(this.panel2, 4);
            this.panel2.Size = new System.Drawing.Size(188, 333);
            this.panel2.TabIndex = 5;
            // 
            // labelDB
            // 
            this.labelDB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDB.AutoSize = true;
            this.labelDB.Font = new System.Drawing.Font("MS Gothic", 99.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDB.ForeColor = System.Drawing.Color.Black;
            this.labelDB.Location = new System.Drawing.Point(-3, 210);
            this.labelDB.Margin = new System.Windows.Forms.Padding(3, 0, 6, 0);
            this.labelDB.Name = "labelDB";
            this.labelDB.Size = new System.Drawing.Size(191, 133);
            this.labelDB.TabIndex = 3;
            this.labelDB.Text = "dB";
            // 
            // BleDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BleDevice";
            this.Size = new System.Drawing.Size(1264, 336);
            this.SizeChanged += new System.EventHandler(this.BleDevice_SizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBLE)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label labelCH;
        private System.Windows.Forms.PictureBox pictureBoxBLE;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.Timer timerResult;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelDB;
        private System.Windows.Forms.Panel panel2;
    }
}
