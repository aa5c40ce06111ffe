namespace ID5000_CONFIG
{
    partial class LiveView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
            this.button_Run = new System.Windows.Forms.Button();
            this.label_SerialNo = new System.Windows.Forms.Label();
            this.label_FirmwareVersion = new System.Windows.Forms.Label();
            this.label_PigDetected = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // zedGraphControl1
            // 
            this.zedGraphControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zedGraphControl1.Location = new System.Drawing.Point(12, 41);
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.zedGraphControl1.Size = new System.Drawing.Size(760, 408);
            this.zedGraphControl1.TabIndex = 0;
            // 
            // button_Run
            // 
            this.button_Run.Location = new System.Drawing.Point(12, 8);
            this.button_Run.Name = "button_Run";
            this.button_Run.Size = new System.Drawing.Size(75, 27);
            this.button_Run.TabIndex = 1;
            this.button_Run.Text = "Pause";
            this.button_Run.UseVisualStyleBackColor = true;
            this.button_Run.Click += new System.EventHandler(this.button_Run_Click);
            // 
            // label_SerialNo
            // 
            this.label_SerialNo.AutoSize = true;
            this.label_SerialNo.Location = new System.Drawing.Point(110, 15);
            this.label_SerialNo.Name = "label_SerialNo";
            this.label_SerialNo.TabIndex = 2;
            this.label_SerialNo.Text = "Serial No:";
            // 
            // label_FirmwareVersion
            // 
            this.label_FirmwareVersion.AutoSize = true;
            this.label_FirmwareVersion.Location = new System.Drawing.Point(260, 15);
            this.label_FirmwareVersion.Name = "label_FirmwareVersion";
            this.label_FirmwareVersion.TabIndex = 3;
            this.label_FirmwareVersion.Text = "FW Ver:";
            // 
            // label_PigDetected
            // 
            this.label_PigDetected.AutoSize = true;
            this.label_PigDetected.Location = new System.Drawing.Point(400, 15);
            this.label_PigDetected.Name = "label_PigDetected";
            this.label_PigDetected.TabIndex = 4;
            this.label_PigDetected.Text = "Pig Detected:";
            // 
            // LiveView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 461);
            this.Controls.Add(this.label_PigDetected);
            this.Controls.Add(this.label_FirmwareVersion);
            this.Controls.Add(this.label_SerialNo);
            this.Controls.Add(this.button_Run);
            this.Controls.Add(this.zedGraphControl1);
            this.Name = "LiveView";
            this.Text = "ID5001P Live View";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZedGraph.ZedGraphControl zedGraphControl1;
        private System.Windows.Forms.Button button_Run;
        private System.Windows.Forms.Label label_SerialNo;
        private System.Windows.Forms.Label label_FirmwareVersion;
        private System.Windows.Forms.Label label_PigDetected;
    }
}
