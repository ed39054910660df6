/*
 * A user control that shows one channel's measured value in large digits, with a two-line channel
 * caption, a dB unit label and a connection icon. Callers pick one of three layouts: x720Set and
 * x1200Set fix absolute pixel sizes, while x43Set switches to percentage rows and columns and sets
 * is43, so BleDevice_SizeChanged keeps the table at a 784:236 aspect ratio, centred, and rescales
 * fonts from that base. Values arrive as strings through recvResult, which marshals onto the UI
 * thread and turns the digits red above the threshold set by setAlarm. The caption is ch plus
 * name, and the CH and bleName setters keep the two in step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BLEMeasure
{
    public partial class BleDevice : UserControl
    {
        /// <summary>
        /// Rolling store of up to ten float readings; result averages what was stored since the
        /// last read and then empties the store.
        /// </summary>
        private DataSave dataSave = new DataSave();
        private string name = "設備１";

        /// <summary>
        /// Caption name shown under the channel prefix; labelCH.Text is rebuilt as ch + name, so
        /// the prefix set through CH is kept. For ch "Ch1\r\n" and value "Pump", the label reads
        /// Ch1 on one line and Pump on the next.
        /// </summary>
        public string bleName 
        { 
            get { return name; }
            set 
            {   if (this.IsHandleCreated)
                {
                    // Once the handle exists, the update runs through Invoke so it happens on the
                    // UI thread that owns labelCH; Invoke blocks the caller until the update
                    // completes.
                    this.Invoke(new Action(() =>
                    {
                        // An empty name is stored as a single space, so name is never empty after
                        // this setter.
                        if (value == "")
                        {
                            name = " ";
                            labelCH.Text = ch + " ";
                        }
                        else
                        {
                            labelCH.Text = ch + value;
                            name = value;
                        }
                    }));
                }
                else
                {
                    // Before the handle exists there is no UI thread to marshal to, so the same
                    // update runs directly.
                    if (value == "")
                    {
                        name = " ";
                        labelCH.Text = ch + " ";
                    }
                    else
                    {
                        labelCH.Text = ch + value;
                        name = value;
                    }
                }
            }
        }
        /// <summary>
        /// Alarm threshold used by recvResult; only a reading strictly above it turns the digits
        /// red, so exactly 60.0 stays black.
        /// </summary>
        private float fAlarm = 60.0f;
        /// <summary>
        /// Channel prefix including its line break; the CH setter keeps only the first five
        /// characters of its value here.
        /// </summary>
        private string ch = "Ch1\r\n";
        /// <summary>
        /// Static, so every BleDevice shares one value and the most recently constructed control
        /// sets it.
        /// </summary>
        private static float fFontSize;
        /// <summary>
        /// True after x43Set and false after x720Set or x1200Set; BleDevice_SizeChanged rescales
        /// only while it is true.
        /// </summary>
        private bool is43;
        private bool isBind;
         
        public BleDevice()
        {
            InitializeComponent();
            // InitializeComponent must run first, because labelCH is null until it is created
            // there.
            fFontSize = this.labelCH.Font.Size;

        }
        
        
        // Object Size 720
        public void x720Set()
        {
            // Fixed pixel layout for a 1264x336 control; clearing is43 stops BleDevice_SizeChanged
            // from rescaling, so these sizes stay as set.
            is43 = false;
                this.Size = new Size(1264, 336);
                this.tableLayoutPanel1.Dock = DockStyle.Fill;

                tableLayoutPanel1.ColumnStyles[0].SizeType = SizeType.Absolute;
                tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Absolute;
                tableLayoutPanel1.ColumnStyles[2].SizeType = SizeType.Absolute;
                tableLayoutPanel1.ColumnStyles[3].SizeType = SizeType.Absolute;
                tableLayoutPanel1.ColumnStyles[0].Width = 10;
                tableLayoutPanel1.ColumnStyles[1].Width = 8;
                tableLayoutPanel1.ColumnStyles[2].Width = 184;
                tableLayoutPanel1.ColumnStyles[3].Width = 868;
                tableLayoutPanel1.ColumnStyles[4].Width = 48;
                tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
                tableLayoutPanel1.RowStyles[1].SizeType = SizeType.Absolute;
                tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Absolute;
                tableLayoutPanel1.RowStyles[0].Height = 51;
                tableLayoutPanel1.RowStyles[1].Height = 170;
                tableLayoutPanel1.RowStyles[2].Height = 64;
                // The last row auto-sizes and takes whatever the three absolute rows above it
                // leave.
                tableLayoutPanel1.RowStyles[3].SizeType = SizeType.AutoSize;
                tableLayoutPanel1.RowStyles[3].Height = 0;
                //
                panel1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panel1.Location = new Point(205, 3);
                this.panel1.Size = new System.Drawing.Size(862, 333);
                this.panel2.Location = new Point(1073, 3);
                this.panel2.Size = new System.Drawing.Size(188, 333);
                this.labelCH.Font = new System.Drawing.Font(PFont.MSPG, 40);
                this.labelCH.Location = new System.Drawing.Point(13, 54);
                this.labelCH.Size = new System.Drawing.Size(186, 113);
                this.labelData.Font = new System.Drawing.Font(PFont.MSPG, 300);    
                this.labelData.Location = new System.Drawing.Point(-76, -20);
                this.labelData.ForeColor = System.Drawing.Color.Black;
                this.pictureBoxBLE.Location = new System.Drawing.Point(21, 173);
                this.pictureBoxBLE.Size = new System.Drawing.Size(44, 58);
                this.labelDB.Font = new System.Drawing.Font(PFont.MSG, 100);
                this.labelDB.Location = new System.Drawing.Point(-3, 210);
                this.labelDB.ForeColor = System.Drawing.Color.Black;
        }
        /// <summary>
        /// Same fixed layout scheme as x720Set, but for a 1584x536 control with larger cells and
        /// fonts.
        /// </summary>
        public void x1200Set()
        {
            is43 = false;
                this.Size = new Size(1584, 536);
                this.tableLayoutPanel1.Dock = DockStyle.Fill;

                tableLayoutPanel1.ColumnStyles[0].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.ColumnStyles[2].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.ColumnStyles[3].SizeType = SizeType.Absolute;
                tableLayoutPanel1.ColumnStyles[0].Width = 12;
                 tableLayoutPanel1.ColumnStyles[1].Width = 10;
                 tableLayoutPanel1.ColumnStyles[2].Width = 230;
                 tableLayoutPanel1.ColumnStyles[3].Width = 1087;
                // Unlike x720Set, the last column auto-sizes here instead of keeping an absolute
                // width.
                tableLayoutPanel1.ColumnStyles[4].SizeType = SizeType.AutoSize;
            tableLayoutPanel1.ColumnStyles[4].Width = 0;
                tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.RowStyles[1].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Absolute;
                 tableLayoutPanel1.RowStyles[0].Height = 65;
                 tableLayoutPanel1.RowStyles[1].Height = 212;
                 tableLayoutPanel1.RowStyles[2].Height = 102;
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.AutoSize;
            tableLayoutPanel1.RowStyles[3].Height = 0;
                //
                this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panel1.Location = new Point(255, 3);
                this.panel1.Size = new System.Drawing.Size(1081, 530);
                this.panel2.Location = new Point(1342, 3);
                this.panel2.Size = new System.Drawing.Size(361, 530);
                this.labelCH.Font = new System.Drawing.Font(PFont.MSPG, 51);
                this.labelCH.Location = new System.Drawing.Point(15, 127);
                this.labelCH.Size = new System.Drawing.Size(234, 140);
                this.labelData.Font = new System.Drawing.Font(PFont.MSPG, 375);
                this.labelData.Location = new System.Drawing.Point(-96, 75);
                this.labelData.ForeColor = System.Drawing.Color.Black;
                this.pictureBoxBLE.Location = new System.Drawing.Point(25, 273);
                this.pictureBoxBLE.Size = new System.Drawing.Size(87, 96);
                this.labelDB.Font = new System.Drawing.Font(PFont.MSG, 150);
                this.labelDB.Location = new System.Drawing.Point(-24, 333);
                this.labelDB.ForeColor = System.Drawing.Color.Black;
        }
        public void x43Set()
        {
            // is43 is set before the resize, so the SizeChanged event raised by setting Size
            // already takes the proportional path.
            is43 = true;
            this.Size = new Size(784, 236);
            // 中身のレイアウトは table layout へ移管
            tableLayoutPanel1.Anchor = AnchorStyles.None;
            tableLayoutSizeChange();
            // Colum/Row SizeType 
            tableLayoutPanel1.ColumnStyles[0].SizeType = SizeType.Percent;
            tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Percent;
            tableLayoutPanel1.ColumnStyles[2].SizeType = SizeType.Percent;
            tableLayoutPanel1.ColumnStyles[3].SizeType = SizeType.Percent;
            tableLayoutPanel1.ColumnStyles[4].SizeType = SizeType.Percent;
            tableLayoutPanel1.RowStyles[0].SizeType = SizeType.Percent;
            tableLayoutPanel1.RowStyles[1].SizeType = SizeType.Percent;
            tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Percent;
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Percent;
            tableLayoutPanel1.ColumnStyles[0].Width = 1;
            tableLayoutPanel1.ColumnStyles[1].Width = 1;
            tableLayoutPanel1.ColumnStyles[2].Width = 13;
            tableLayoutPanel1.ColumnStyles[3].Width = 71;
            tableLayoutPanel1.ColumnStyles[4].Width = 14;
            tableLayoutPanel1.RowStyles[0].Height = 15;
            tableLayoutPanel1.RowStyles[1].Height = 40;
            tableLayoutPanel1.RowStyles[2].Height = 25;
            tableLayoutPanel1.RowStyles[3].Height = 20;

            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(110, 3);
            panel1.Size = new Size(513, 230);
            panel2.Location = new Point(29, 3);
            panel2.Size = new Size(152, 230);

            // 無理やり大きさを指定
            labelCH.Font = new Font(PFont.MSPG, 21);
            labelCH.Location = new Point(11, 62);
            labelCH.Size = new System.Drawing.Size(93, 53);

            // These are the base values at scale 1; BleDevice_SizeChanged multiplies 190, -50, 10,
            // 75, -13 and 143 by its scale factor.
            labelData.Font = new Font(PFont.MSPG, 190);
            labelData.Location = new Point(-50, 10);
            labelData.ForeColor = Color.Black;

            // Resets the table to the 784x236 base size that the scale factors in
            // BleDevice_SizeChanged are measured against.
            tableLayoutPanel1.Size = new System.Drawing.Size(784, 236);

            pictureBoxBLE.Location = new Point(19, 121);
            pictureBoxBLE.Size = new Size(44, 53);

            labelDB.Font = new Font(PFont.MSG, 75);
            labelDB.Location = new Point(-13, 143);
            labelDB.ForeColor = Color.Black;
        }

        /// <summary>
        /// Only stores the threshold; digits already on screen keep their colour until the next
        /// recvResult call.
        /// </summary>
        public void setAlarm(float data)
        {
            fAlarm = data;
        }

        /// <summary>
        /// Write-only. The value must be at least five characters long, since its first five
        /// characters are taken as the channel prefix.
        /// </summary>
        public string CH //chの入力
        {   set {
                // An exact bare prefix resets the name to a single space, matching how bleName
                // stores an empty name.
                if ((value == "Ch1\r\n") || (value == "Ch2\r\n"))  {
                    ch = value.Substring(0, 5);
                    labelCH.Text = ch + " ";
                    name = " ";
                }
                else
                {
                    // Any other value is shown as given and then split: "Ch2\r\nPump" gives ch
                    // "Ch2\r\n" and name "Pump".
                    labelCH.Text = value;
                    ch = value.Substring(0, 5);
                    name = value.Substring(5, value.Length - 5);
                }
            }
        }

        /// <summary>
        /// Accepts either the placeholder "---.-", which is shown as is in black, or a number,
        /// which is parsed and compared with fAlarm.
        /// </summary>
        public void recvResult(string data)
        {
            if (data == "---.-")
            {
                this.Invoke(new Action(() =>
                {
                    labelData.Text = data;
                    labelData.ForeColor = Color.Black;
                }));
            }
            else
            {
                // float.Parse uses the current culture and runs on the calling thread, so a
                // non-numeric string throws here before the UI is touched.
                float reading = float.Parse(data);
                this.Invoke(new Action(() =>
                {
                    // Formats with at least one integer digit and one decimal, then left-pads with
                    // en spaces (U+2002) to five characters so the digits line up like the
                    // placeholder: 7 becomes two en spaces plus "7.0", and 65 becomes one en space
                    // plus "65.0".
                    labelData.Text = string.Format("{0:##0.0}", reading).PadLeft(5, '\u2002');
                    if (reading > fAlarm)
                    {
                        labelData.ForeColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        labelData.ForeColor = System.Drawing.Color.Black;
                    }
                }
                ));
            }
        }

        /// <summary>
        /// Connection flag; the stored value always changes, but the Bluetooth icon is shown or
        /// hidden only once the handle exists.
        /// </summary>
        public bool IsBind    // 接続中外側
        {
            get { return isBind;}
            set
            {
                isBind = value;
                if(this.IsHandleCreated)
                {
                    this.Invoke(new Action(() =>
                    {
                        pictureBoxBLE.Visible = value;
                    }
                ));
                }
            }
        }

        /// <summary>
        /// Stops on its first tick, so each Start yields a single callback one Interval (1000 ms
        /// from the designer) later.
        /// </summary>
        private void timerResult_Tick(object sender, EventArgs e)
        {
            timerResult.Stop();
        }

        private void labelData_Paint(object sender, PaintEventArgs e)
        {
        }

        private void labelCH_Paint(object sender, PaintEventArgs e)
        {
        }

        private void labelDB_Paint(object sender, PaintEventArgs e)
        {
        }

        private void labelData_Click(object sender, EventArgs e)
        {

        }

        private void BleDevice_SizeChanged(object sender, EventArgs e)
        {
            // Only the proportional layout reacts to resizing; the fixed layouts keep the sizes
            // their set methods gave.
            if (is43)
            {
                // table layout の位置調整（画面中央に配置して、正方形 or 正方形でない平面形に整形する）
                tableLayoutSizeChange();        // テーブルの配置調整
                // Keeps the icon at the 44:58 width-to-height ratio of its base size; for example,
                // a height of 116 gives a width of 88.
                pictureBoxBLE.Width = pictureBoxBLE.Height * 44 / 58;       // BLE logo サイズ調整
                LabelCHRefresh();
                // Scale factor against the 784x236 base size. Taking the smaller ratio keeps the
                // text inside both dimensions. For example, a 1568x472 table gives scale = 2, so
                // labelData uses size 380 at (-100, 20).
                float w = tableLayoutPanel1.Width / 784f;
                float h = tableLayoutPanel1.Height / 236f;
                float scale = Math.Min(h, w);

                // A new Font is created on every resize, so ReplaceFont disposes the previous one.
                ReplaceFont(labelData, new Font(PFont.MSPG, 190 * scale));
                labelData.Location = new Point((int)(-50 * scale), (int)(10 * scale));

                ReplaceFont(labelDB, new Font(PFont.MSG, 75 * scale));
                labelDB.Location = new Point((int)(-13 * scale), (int)(143 * scale));

            }
        }

        /// <summary>
        /// Fits the largest 784:236 rectangle into the control and centres it. A 1000x236 control
        /// gives w = 784, which is not wider than 1000, so the table is 784x236 at (108, 0). A
        /// 784x500 control gives w = 1661, which exceeds 784, so the table is 784x236 at (0, 132).
        /// </summary>
        private void tableLayoutSizeChange()
        {
            // Integer arithmetic, so the multiplication comes before the division to avoid
            // truncating early.
            int w = this.Height * 784 / 236;        // 元の Size が 784 / 236 から求める
            int h = this.Width * 236 / 784;         // 元の Size が 784 / 236 から求める

            if (w > this.Width)
            {
                tableLayoutPanel1.Height = h;
                tableLayoutPanel1.Width = this.Width;
            }
            else
            {
                tableLayoutPanel1.Width = w;
                tableLayoutPanel1.Height = this.Height;
            }
            tableLayoutPanel1.Location = new Point((this.Width - tableLayoutPanel1.Width) / 2, (this.Height - tableLayoutPanel1.Height) / 2);
        }

        /// <summary>
        /// Resizes the caption font so that a fixed three-line sample string, not the current text,
        /// fits the label's bounds; the caption size therefore does not depend on the name's
        /// length.
        /// </summary>
        private void LabelCHRefresh()
        {
            // An empty caption leaves the font unchanged.
            if (labelCH.Text.Length == 0) {
                return;
            }

            float fs;
            // The using block disposes the Graphics from CreateGraphics right after measuring.
            using (Graphics graphics = labelCH.CreateGraphics())
            {
                // For example, bounds of 186x113 and a sample measuring 200x150 at size 40 give
                // ratios 0.93 and 0.753; the smaller one wins, so fs = 40 * 0.753 * 0.98 ≈ 29.5.
                fs = NewFontSizeData(graphics, labelCH.Bounds.Size, labelCH.Font, "Ch1\r\n設備設\r\n設備");
            }
            ReplaceFont(labelCH, new Font(PFont.MSPG, fs));
        }

        /// <summary>
        /// Gives the label the new font and disposes the one it replaces. The Font setter keeps
        /// the old object when the new one is equal, and then the old one stays.
        /// </summary>
        private static void ReplaceFont(Label label, Font font)
        {
            Font old = label.Font;
            label.Font = font;
            if (label.Font != old) old.Dispose();
        }

        /// <summary>
        /// Returns only the fit ratio, the smaller of the width and height ratios, not a point
        /// size; it must be multiplied by font.Size to give one.
        /// </summary>
        public static float NewFontSize(Graphics graphics, Size size, Font font, string str)
        {
            SizeF sf = graphics.MeasureString(str, font);
            float w = size.Width / sf.Width;
            float h = size.Height / sf.Height;

            return Math.Min(h, w);
        }

        /// <summary>
        /// Same fit as NewFontSizeData, but scaled to 70% of the size that would just fit.
        /// </summary>
        public static float NewFontSizedb(Graphics graphics, Size size, Font font, string str)
        {
            SizeF sf = graphics.MeasureString(str, font);
            float w = size.Width / sf.Width;
            float h = size.Height / sf.Height;

            float s = Math.Min(h, w);
            return font.Size * s * 0.7f;
        }
        /// <summary>
        /// Point size at which str fits size with 2% to spare: font.Size times the smaller of the
        /// width and height ratios, times 0.98.
        /// </summary>
        public static float NewFontSizeData(Graphics graphics, Size size, Font font, string str)
        {
            SizeF sf = graphics.MeasureString(str, font);
            float w = size.Width / sf.Width;
            float h = size.Height / sf.Height;

            float s = Math.Min(h, w);
            return font.Size * s * 0.98f;
        }

        /// <summary>
        /// Buffer of ten readings, written by dataInput and read and emptied through result; the
        /// lock on the array keeps a write from interleaving with the averaging.
        /// </summary>
        private class DataSave
        {
            float[] data = new float[10];
            private int dataCnt = 0;
            private int dataNum = 0;
            private float dataOld = 0;

            public void dataInput(float dataInput)
            {
                lock (data) {
                    // Writes at dataCnt and wraps it with % 10, so after ten inputs the oldest
                    // slot is overwritten; dataNum stops at 10.
                    data[dataCnt] = dataInput;
                    dataCnt = ++dataCnt % 10;
                    if (dataNum < 10) dataNum++;
                }
            }
            public float result
            {
                get { return calResult(); }
            }
            /// <summary>
            /// Averages the readings since the last call; for example, inputs 1, 2 and 3 give 2. A
            /// call with no new inputs returns the previous average again, or 0 before any input.
            /// </summary>
            private float calResult()
            {
                // 20200210 dataNum が 0 になることがあった。
                if ( dataNum == 0 ) {
                    return dataOld;
                }
                lock (data) {
                    int computeDataNum = dataNum;
                    // Resetting both counters starts the next window at slot 0, so slots 0 to
                    // dataNum-1 hold exactly the new readings when they are averaged. After twelve
                    // inputs, slots 0 and 1 hold the eleventh and twelfth, and all ten slots give
                    // the average of the last ten.
                    dataNum = 0;
                    dataCnt = 0;
                    float sum = 0;
                    for (int i = 0; i < computeDataNum ; i++)
                    {
                        sum += data[i];
                    }
                    dataOld = sum/ computeDataNum;
                    return dataOld;
                }
            }
        }
    }
}
