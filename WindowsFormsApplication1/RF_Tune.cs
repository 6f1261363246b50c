/*
 * Shows a bilingual dialog that asks the user to place the USB dongle and the device about 20 cm
 * apart, then offers Start, Reset and Cancel. Every button's DialogResult starts as No, so a click
 * closes a modal showing with No, since Button.OnClick passes that value to the form first. Only
 * then does the handler set the clicked button's own DialogResult to Yes, for the caller to
 * inspect through the public buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;
using System.Linq;


using System.Resources;



namespace WindowsFormsApplication1
{
    public class RF_Tune : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Button button_RF_Start;
        public System.Windows.Forms.Button button_RF_Reset;
        public System.Windows.Forms.Button button_RF_Cancel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        public RF_Tune(string language)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Pressing Escape clicks button_RF_Cancel through CancelButton, so it too ends with
            // Cancel holding Yes; closing from the title bar leaves all three buttons at No.
            button_RF_Start.DialogResult = DialogResult.No;
            button_RF_Reset.DialogResult = DialogResult.No;
            button_RF_Cancel.DialogResult = DialogResult.No;
            // Only the exact value "Francais" selects French; anything else, null included, gets
            // English. Both branches overwrite the designer text of all three labels and all three
            // buttons.
            if (language == "Francais")
            {
                label4.Text = "Placer le dongle USB et le NS360 Pocket V2 environ 20cm l'un de l'autre puis choisir";
                label1.Text = "       \'Commencer\' pour lancer la procédure de calibrage automatique       ";
                label2.Text = "Choisir 'Reset' pour revenir à la valeur d'usine";
                button_RF_Start.Text = "Commencer";
                button_RF_Reset.Text = "Reset";
                button_RF_Cancel.Text = "Annuler";
            }
            else
            {
                label4.Text = "       Place the USB dongle and the NS360 Pocket V2 20cm apart from each other      ";
                label1.Text = "          then choose start to launch the frequency auto calibration       ";
                label2.Text = "Choose reset to restore the factory default value";
                button_RF_Start.Text = "Start";
                button_RF_Reset.Text = "Reset";
                button_RF_Cancel.Text = "Cancel";
            }
        }

        private void RF_Start(object sender, EventArgs e)
        {
            button_RF_Start.DialogResult = DialogResult.Yes;
        }

        private void RF_Reset(object sender, EventArgs e)
        {
            button_RF_Reset.DialogResult = DialogResult.Yes;
        }

         private void RF_Cancel(object sender, EventArgs e)
        {
            button_RF_Cancel.DialogResult = DialogResult.Yes;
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RF_Tune));
            this.button_RF_Start = new System.Windows.Forms.Button();
            this.button_RF_Reset = new System.Windows.Forms.Button();
            this.button_RF_Cancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_RF_Start
            // 
            this.button_RF_Start.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_RF_Start.Location = new System.Drawing.Point(71, 157);
            this.button_RF_Start.Name = "button_RF_Start";
            this.button_RF_Start.Size = new System.Drawing.Size(86, 50);
            this.button_RF_Start.TabIndex = 13;
            this.button_RF_Start.Text = "Start";
            this.button_RF_Start.UseVisualStyleBackColor = true;
            this.button_RF_Start.Click += new System.EventHandler(this.RF_Start);
            // 
            // button_RF_Reset
            // 
            this.button_RF_Reset.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_RF_Reset.Location = new System.Drawing.Point(195, 157);
            this.button_RF_Reset.Name = "button_RF_Reset";
            this.button_RF_Reset.Size = new System.Drawing.Size(86, 50);
            this.button_RF_Reset.TabIndex = 14;
            this.button_RF_Reset.Text = "Reset frequency to factory default";
            this.button_RF_Reset.UseVisualStyleBackColor = true;
            this.button_RF_Reset.Click += new System.EventHandler(this.RF_Reset);
            // 
            // button_RF_Cancel
            // 
            this.button_RF_Cancel.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button_RF_Cancel.Location = new System.Drawing.Point(319, 157);
            this.button_RF_Cancel.Name = "button_RF_Cancel";
            this.button_RF_Cancel.Size = new System.Drawing.Size(86, 50);
            this.button_RF_Cancel.TabIndex = 15;
            this.button_RF_Cancel.Text = "Cancel";
            this.button_RF_Cancel.UseVisualStyleBackColor = true;
            this.button_RF_Cancel.Click += new System.EventHandler(this.RF_Cancel);
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(15, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(447, 16);
            this.label4.TabIndex = 16;
            this.label4.Text = "Placer le dongle USB et le NS360 Pocket V2 environ 20cm l\'un de l\'autre puis chois" +
    "ir";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(447, 16);
            this.label1.TabIndex = 17;
            this.label1.Text = "Placer le dongle USB et le NS360 Pocket V2 environ 20cm l\'un de l\'autre puis chois" +
    "ir";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(106, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(264, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "Choose reset to restore factory default value";
            // 
            // RF_Tune
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.button_RF_Cancel;
            this.ClientSize = new System.Drawing.Size(476, 247);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button_RF_Cancel);
            this.Controls.Add(this.button_RF_Reset);
            this.Controls.Add(this.button_RF_Start);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RF_Tune";
            this.Text = "RF auto tune";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
