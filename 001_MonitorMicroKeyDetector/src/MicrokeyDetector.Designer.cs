namespace MonitorMicroKeyDetector
{
    using System.Windows.Forms;
    using System.Drawing;
    using MonitorMicroKeyDetector.Helper;
    using MonitorMicroKeyDetector.Device;
    partial class MicrokeyDetector
    {
        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextBox1;
        private MonitorDetector monitorDetector;
        private DeviceCoordinator devCoordinator;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(18, 21);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.richTextBox1.Size = new System.Drawing.Size(377, 356);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // MicrokeyDetector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.Controls.Add(this.richTextBox1);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MicrokeyDetector";
            this.ShowInTaskbar = false;
            this.Text = "MicrokeyDetector";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WinDetector_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
