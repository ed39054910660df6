using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BLEMeasure
{
    public enum BlueState
    {
        isReconnect,    //再接続中
        isLinked,       //接続済
        isClose,        //切断
    }

    public delegate Task<bool> sendCmd(string cmd);

    /// <summary>
    /// 一チャンネルの設定パネル
    /// </summary>
    public partial class PanelSet : UserControl
    {
        public event sendCmd SendCMD;
        public event EventHandler EquipClose;

        public PanelSet()
        {
            InitializeComponent();
        }

        // UIスレッドで実行
        private void OnUI(Action action)
        {
            if (this.IsHandleCreated)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>設備名</summary>
        public string InfoInit
        {
            get
            {
                string name = null;
                OnUI(() => name = textBoxName.Text);
                return name;
            }
            set { OnUI(() => textBoxName.Text = value); }
        }

        /// <summary>状態表示（設備名に続く）</summary>
        public string Info
        {
            set { OnUI(() => labelInfo.Text = textBoxName.Text + value); }
        }

        /// <summary>接続中：送信・切断ボタン有効</summary>
        public bool IsLink
        {
            set
            {
                OnUI(() =>
                {
                    buttonSend.Enabled = value;
                    buttonClose.Enabled = value;
                });
            }
        }

        public void StateChanged(BlueState blueState, object info)
        {
            IsLink = blueState == BlueState.isLinked;
        }

        /// <summary>受信ログに一行追加</summary>
        public void DataRecv(string data)
        {
            OnUI(() => textBoxLog.AppendText(data + Environment.NewLine));
        }

        public void Clear()
        {
            OnUI(() => textBoxLog.Clear());
        }

        private async void buttonSend_Click(object sender, EventArgs e)
        {
            if (SendCMD != null && !await SendCMD(textBoxCmd.Text))
            {
                DataRecv("送信に失敗しました： " + textBoxCmd.Text);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            EquipClose?.Invoke(this, EventArgs.Empty);
        }
    }
}
