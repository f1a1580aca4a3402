namespace Bootloader
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.label_message = new System.Windows.Forms.Label();
            this.cb_PortSelected = new System.Windows.Forms.ComboBox();
            this.label_Status = new System.Windows.Forms.Label();
            this.btn_portOpen = new System.Windows.Forms.Button();
            this.progressBarBootload = new System.Windows.Forms.ProgressBar();
            this.btn_Exit = new System.Windows.Forms.Button();
            this.btn_PortsUpdate = new System.Windows.Forms.Button();
            this.gpBox_ComPort = new System.Windows.Forms.GroupBox();
            this.gpBox_Progress = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gpBox_ComPort.SuspendLayout();
            this.gpBox_Progress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label_message
            // 
            this.label_message.AutoSize = true;
            this.label_message.Location = new System.Drawing.Point(98, 322);
            this.label_message.Name = "label_message";
            this.label_message.Size = new System.Drawing.Size(190, 13);
            this.label_message.TabIndex = 5;
            this.label_message.Text = "Copyright © 2012 Torvetra Hobbies Ltd.";
            // 
            // cb_PortSelected
            // 
            this.cb_PortSelected.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_PortSelected.FormattingEnabled = true;
            this.cb_PortSelected.Location = new System.Drawing.Point(11, 19);
            this.cb_PortSelected.Name = "cb_PortSelected";
            this.cb_PortSelected.Size = new System.Drawing.Size(99, 21);
            this.cb_PortSelected.TabIndex = 4;
            // 
            // label_Status
            // 
            this.label_Status.AutoSize = true;
            this.label_Status.Location = new System.Drawing.Point(21, 161);
            this.label_Status.MaximumSize = new System.Drawing.Size(150, 0);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new System.Drawing.Size(101, 13);
            this.label_Status.TabIndex = 12;
            this.label_Status.Text = "Select the Com Port";
            // 
            // btn_portOpen
            // 
            this.btn_portOpen.Location = new System.Drawing.Point(22, 239);
            this.btn_portOpen.Name = "btn_portOpen";
            this.btn_portOpen.Size = new System.Drawing.Size(99, 25);
            this.btn_portOpen.TabIndex = 10;
            this.btn_portOpen.Text = "Update Proceed";
            this.btn_portOpen.UseVisualStyleBackColor = true;
            this.btn_portOpen.Click += new System.EventHandler(this.btn_portOpen_Click);
            // 
            // progressBarBootload
            // 
            this.progressBarBootload.Location = new System.Drawing.Point(0, 28);
            this.progressBarBootload.Name = "progressBarBootload";
            this.progressBarBootload.Size = new System.Drawing.Size(275, 10);
            this.progressBarBootload.TabIndex = 6;
            // 
            // btn_Exit
            // 
            this.btn_Exit.Location = new System.Drawing.Point(187, 242);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new System.Drawing.Size(100, 22);
            this.btn_Exit.TabIndex = 9;
            this.btn_Exit.Text = "Exit";
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new System.EventHandler(this.btn_Exit_Click);
            // 
            // btn_PortsUpdate
            // 
            this.btn_PortsUpdate.Location = new System.Drawing.Point(66, 88);
            this.btn_PortsUpdate.Name = "btn_PortsUpdate";
            this.btn_PortsUpdate.Size = new System.Drawing.Size(75, 23);
            this.btn_PortsUpdate.TabIndex = 19;
            this.btn_PortsUpdate.Text = "Refresh";
            this.btn_PortsUpdate.UseVisualStyleBackColor = true;
            this.btn_PortsUpdate.Click += new System.EventHandler(this.btn_PortsUpdate_Click);
            // 
            // gpBox_ComPort
            // 
            this.gpBox_ComPort.Controls.Add(this.cb_PortSelected);
            this.gpBox_ComPort.Location = new System.Drawing.Point(12, 115);
            this.gpBox_ComPort.Name = "gpBox_ComPort";
            this.gpBox_ComPort.Size = new System.Drawing.Size(129, 43);
            this.gpBox_ComPort.TabIndex = 11;
            this.gpBox_ComPort.TabStop = false;
            this.gpBox_ComPort.Text = "Com Port Select";
            // 
            // gpBox_Progress
            // 
            this.gpBox_Progress.Controls.Add(this.progressBarBootload);
            this.gpBox_Progress.Location = new System.Drawing.Point(12, 270);
            this.gpBox_Progress.Name = "gpBox_Progress";
            this.gpBox_Progress.Size = new System.Drawing.Size(275, 49);
            this.gpBox_Progress.TabIndex = 16;
            this.gpBox_Progress.TabStop = false;
            this.gpBox_Progress.Text = "Progress";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Bootloader.Properties.Resources.torvetra_digital_3482;
            this.pictureBox2.Location = new System.Drawing.Point(175, 13);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(113, 79);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Bootloader.Properties.Resources.R8144_1_;
            this.pictureBox1.Location = new System.Drawing.Point(175, 91);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(113, 143);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(19, 13);
            this.label1.MaximumSize = new System.Drawing.Size(150, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 66);
            this.label1.TabIndex = 18;
            this.label1.Text = "eLink Controller\nFirmware Update\nVersion: 1.07";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 344);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.btn_PortsUpdate);
            this.Controls.Add(this.btn_portOpen);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.gpBox_Progress);
            this.Controls.Add(this.label_Status);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_message);
            this.Controls.Add(this.gpBox_ComPort);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(1024, 1106);
            this.MinimumSize = new System.Drawing.Size(300, 316);
            this.Name = "MainForm";
            this.Text = "Torvetra DCC e-Link ver 1.07";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.gpBox_ComPort.ResumeLayout(false);
            this.gpBox_Progress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox cb_PortSelected;
        private System.Windows.Forms.Label label_message;
        private System.Windows.Forms.ProgressBar progressBarBootload;
        private System.Windows.Forms.Button btn_Exit;
        private System.Windows.Forms.Button btn_PortsUpdate;
        private System.Windows.Forms.Button btn_portOpen;
        private System.Windows.Forms.Label label_Status;
        private System.Windows.Forms.GroupBox gpBox_ComPort;
        private System.Windows.Forms.GroupBox gpBox_Progress;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
    }
}
