/*
 * Shows a fixed-size, top-most dialog that asks for a skipper name and a boat name and offers four
 * export buttons: Google Earth, GPX, TCReplay and Visual Sail. Each button's DialogResult starts
 * as No. Clicking one closes a modal showing with No, because Button.OnClick hands the button's
 * current value to the form before raising Click. Only then does the handler flip that button's
 * own DialogResult to Yes. A caller can therefore read the choice from whichever public button now
 * holds Yes, and the names from the public text boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;


using System.Resources;



namespace WindowsFormsApplication1
{
    public class Export_GPS_Data_Screen : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Button button_googleearth;
        public System.Windows.Forms.Button button_TCReplay;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Splitter splitter1;
        public System.Windows.Forms.TextBox textBox1;
        public System.Windows.Forms.TextBox textBox2;
        public System.Windows.Forms.Button button_vsail;
        public System.Windows.Forms.Button button_GPX;



        public Export_GPS_Data_Screen(string language)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Overrides the designer's Yes so that no button reads Yes until its own Click handler
            // has run.
            button_googleearth.DialogResult = DialogResult.No;
            button_TCReplay.DialogResult = DialogResult.No;
            button_vsail.DialogResult = DialogResult.No;
            button_GPX.DialogResult = DialogResult.No;
            // Only the exact value "Francais" selects French; any other value, null included,
            // keeps the English labels.
            if (language == "Francais")
            {
                label1.Text = "Nom du skipper";
                label2.Text = "Nom du bateau";
            }
            else
            {
                label1.Text = "Skipper name";
                label2.Text = "Boat name";
            }
        }

        private void Google(object sender, EventArgs e)
        {
            button_googleearth.DialogResult = DialogResult.Yes;
        }

        private void TCReplay(object sender, EventArgs e)
        {
            button_TCReplay.DialogResult = DialogResult.Yes;
        }

        private void Vsail(object sender, EventArgs e)
        {
            button_vsail.DialogResult = DialogResult.Yes;
        }

        private void GPX(object sender, EventArgs e)
        {
            button_GPX.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.button_googleearth = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button_TCReplay = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.button_vsail = new System.Windows.Forms.Button();
            this.button_GPX = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_googleearth
            // 
            this.button_googleearth.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_googleearth.Location = new System.Drawing.Point(239, 42);
            this.button_googleearth.Margin = new System.Windows.Forms.Padding(4);
            this.button_googleearth.Name = "button_googleearth";
            this.button_googleearth.Size = new System.Drawing.Size(115, 28);
            this.button_googleearth.TabIndex = 0;
            this.button_googleearth.Text = "Google Earth";
            this.button_googleearth.UseVisualStyleBackColor = true;
            this.button_googleearth.Click += new System.EventHandler(this.Google);
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(16, 117);
            this.textBox2.Margin = new System.Windows.Forms.Padding(4);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(165, 22);
            this.textBox2.TabIndex = 7;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(16, 48);
            this.textBox1.Margin = new System.Windows.Forms.Padding(4);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(165, 22);
            this.textBox1.TabIndex = 6;
            // 
            // button_TCReplay
            // 
            this.button_TCReplay.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_TCReplay.Location = new System.Drawing.Point(32, 166);
            this.button_TCReplay.Margin = new System.Windows.Forms.Padding(4);
            this.button_TCReplay.Name = "button_TCReplay";
            this.button_TCReplay.Size = new System.Drawing.Size(133, 28);
            this.button_TCReplay.TabIndex = 5;
            this.button_TCReplay.Text = "TCReplay";
            this.button_TCReplay.UseVisualStyleBackColor = true;
            this.button_TCReplay.Click += new System.EventHandler(this.TCReplay);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 20);
            this.label1.TabIndex = 8;
            this.label1.Text = "Skipper name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 94);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 20);
            this.label2.TabIndex = 9;
            this.label2.Text = "Boat name";
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.Info;
            this.splitter2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(199, 0);
            this.splitter2.Margin = new System.Windows.Forms.Padding(4);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(198, 223);
            this.splitter2.TabIndex = 10;
            this.splitter2.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.Info;
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Margin = new System.Windows.Forms.Padding(4);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(198, 223);
            this.splitter1.TabIndex = 11;
            this.splitter1.TabStop = false;
            // 
            // button_vsail
            // 
            this.button_vsail.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_vsail.Location = new System.Drawing.Point(239, 166);
            this.button_vsail.Margin = new System.Windows.Forms.Padding(4);
            this.button_vsail.Name = "button_vsail";
            this.button_vsail.Size = new System.Drawing.Size(115, 28);
            this.button_vsail.TabIndex = 12;
            this.button_vsail.Text = "Visual Sail";
            this.button_vsail.UseVisualStyleBackColor = true;
            this.button_vsail.Click += new System.EventHandler(this.Vsail);
            // 
            // button_GPX
            // 
            this.button_GPX.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_GPX.Location = new System.Drawing.Point(239, 104);
            this.button_GPX.Margin = new System.Windows.Forms.Padding(4);
            this.button_GPX.Name = "button_GPX";
            this.button_GPX.Size = new System.Drawing.Size(115, 28);
            this.button_GPX.TabIndex = 13;
            this.button_GPX.Text = "GPX";
            this.button_GPX.UseVisualStyleBackColor = true;
            this.button_GPX.Click += new System.EventHandler(this.GPX);
            // 
            // Export_GPS_Data_Screen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(397, 223);
            this.Controls.Add(this.button_GPX);
            this.Controls.Add(this.button_vsail);
            this.Controls.Add(this.button_googleearth);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button_TCReplay);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.splitter1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Export_GPS_Data_Screen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export GPS data";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
