namespace WibukeyCPL
{
    partial class LauncherForm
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
            this.displayKeySettingsButton = new System.Windows.Forms.Button();
            this.createRemoteContextFileButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // displayKeySettingsButton
            // 
            this.displayKeySettingsButton.Location = new System.Drawing.Point(79, 62);
            this.displayKeySettingsButton.Name = "displayKeySettingsButton";
            this.displayKeySettingsButton.Size = new System.Drawing.Size(124, 59);
            this.displayKeySettingsButton.TabIndex = 0;
            this.displayKeySettingsButton.Text = "Display Key Settings";
            this.displayKeySettingsButton.UseVisualStyleBackColor = true;
            this.displayKeySettingsButton.Click += new System.EventHandler(this.displayKeySettingsButton_Click);
            // 
            // createRemoteContextFileButton
            // 
            this.createRemoteContextFileButton.Location = new System.Drawing.Point(79, 150);
            this.createRemoteContextFileButton.Name = "createRemoteContextFileButton";
            this.createRemoteContextFileButton.Size = new System.Drawing.Size(124, 59);
            this.createRemoteContextFileButton.TabIndex = 1;
            this.createRemoteContextFileButton.Text = "Create Remote Context File";
            this.createRemoteContextFileButton.UseVisualStyleBackColor = true;
            this.createRemoteContextFileButton.Click += new System.EventHandler(this.createRemoteContextFileButton_Click);
            // 
            // LauncherForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.createRemoteContextFileButton);
            this.Controls.Add(this.displayKeySettingsButton);
            this.Name = "LauncherForm";
            this.Text = "Software Key Settings";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button displayKeySettingsButton;
        private System.Windows.Forms.Button createRemoteContextFileButton;
    }
}
