using System.Windows.Forms;
using System.IO;
using System;
namespace WindowsFormsApplication1
{
    public class Routes_screen: Form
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Routes_screen));
            this.New_route_button = new System.Windows.Forms.Button();
            this.delete_route = new System.Windows.Forms.Button();
            this.Routes_bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.read_route_from_device = new System.Windows.Forms.Button();
            this.save_route_on_device = new System.Windows.Forms.Button();
            this.Route_open_file = new System.Windows.Forms.Button();
            this.Route_save_file = new System.Windows.Forms.Button();
            this.textBoxRouteScreen = new System.Windows.Forms.TextBox();
            this.routes_mem_progressBar = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxArrow = new System.Windows.Forms.PictureBox();
            this.Route_read_WP = new System.Windows.Forms.Button();
            this.toolTipRoutes = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Routes_bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).BeginInit();
            this.SuspendLayout();
            // 
            // New_route_button
            // 
            this.New_route_button.BackColor = System.Drawing.Color.Cyan;
            this.New_route_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.New_route_button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.New_route_button.Location = new System.Drawing.Point(746, 2);
            this.New_route_button.Name = "New_route_button";
            this.New_route_button.Size = new System.Drawing.Size(85, 35);
            this.New_route_button.TabIndex = 25;
            this.New_route_button.Text = "Add route";
            this.New_route_button.UseVisualStyleBackColor = false;
            this.New_route_button.Click += new System.EventHandler(this.Button_Add_Route);
            // 
            // delete_route
            // 
            this.delete_route.BackColor = System.Drawing.Color.LightPink;
            this.delete_route.Cursor = System.Windows.Forms.Cursors.Default;
            this.delete_route.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.delete_route.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.delete_route.Location = new System.Drawing.Point(848, 2);
            this.delete_route.Name = "delete_route";
            this.delete_route.Size = new System.Drawing.Size(85, 35);
            this.delete_route.TabIndex = 26;
            this.delete_route.Text = "Delete route";
            this.delete_route.UseVisualStyleBackColor = false;
            this.delete_route.Click += new System.EventHandler(this.Button_Route_Delete);
            // 
            // read_route_from_device
            // 
            this.read_route_from_device.Cursor = System.Windows.Forms.Cursors.Default;
            this.read_route_from_device.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.read_route_from_device.Location = new System.Drawing.Point(255, 2);
            this.read_route_from_device.Name = "read_route_from_device";
            this.read_route_from_device.Size = new System.Drawing.Size(99, 35);
            this.read_route_from_device.TabIndex = 33;
            this.read_route_from_device.Text = "Read routes from the NS360 Pocket V2";
            this.read_route_from_device.UseVisualStyleBackColor = true;
            this.read_route_from_device.Click += new System.EventHandler(this.read_route_from_device_Click);
            // 
            // save_route_on_device
            // 
            this.save_route_on_device.Cursor = System.Windows.Forms.Cursors.Default;
            this.save_route_on_device.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.save_route_on_device.Location = new System.Drawing.Point(360, 2);
            this.save_route_on_device.Name = "save_route_on_device";
            this.save_route_on_device.Size = new System.Drawing.Size(92, 35);
            this.save_route_on_device.TabIndex = 34;
            this.save_route_on_device.Text = "Save routes on the NS360 Pocket V2";
            this.save_route_on_device.UseVisualStyleBackColor = true;
            this.save_route_on_device.Click += new System.EventHandler(this.Save_route_on_device_Click);
            // 
            // Route_open_file
            // 
            this.Route_open_file.Cursor = System.Windows.Forms.Cursors.Default;
            this.Route_open_file.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Route_open_file.Location = new System.Drawing.Point(458, 2);
            this.Route_open_file.Name = "Route_open_file";
            this.Route_open_file.Size = new System.Drawing.Size(92, 35);
            this.Route_open_file.TabIndex = 35;
            this.Route_open_file.Text = "Open file";
            this.Route_open_file.UseVisualStyleBackColor = true;
            this.Route_open_file.Click += new System.EventHandler(this.Route_open_file_Click);
            // 
            // Route_save_file
            // 
            this.Route_save_file.Cursor = System.Windows.Forms.Cursors.Default;
            this.Route_save_file.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Route_save_file.Location = new System.Drawing.Point(556, 2);
            this.Route_save_file.Name = "Route_save_file";
            this.Route_save_file.Size = new System.Drawing.Size(85, 35);
            this.Route_save_file.TabIndex = 36;
            this.Route_save_file.Text = "Save to file";
            this.Route_save_file.UseVisualStyleBackColor = true;
            this.Route_save_file.Click += new System.EventHandler(this.Route_save_file_Click);
            // 
            // textBoxRouteScreen
            // 
            this.textBoxRouteScreen.BackColor = System.Drawing.Color.Azure;
            this.textBoxRouteScreen.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxRouteScreen.Font = new System.Drawing.Font("Impact", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxRouteScreen.ForeColor = System.Drawing.Color.Black;
            this.textBoxRouteScreen.Location = new System.Drawing.Point(24, 654);
            this.textBoxRouteScreen.Name = "textBoxRouteScreen";
            this.textBoxRouteScreen.Size = new System.Drawing.Size(103, 36);
            this.textBoxRouteScreen.TabIndex = 37;
            this.textBoxRouteScreen.Text = "memory";
            // 
            // routes_mem_progressBar
            // 
            this.routes_mem_progressBar.Location = new System.Drawing.Point(142, 659);
            this.routes_mem_progressBar.Name = "routes_mem_progressBar";
            this.routes_mem_progressBar.Size = new System.Drawing.Size(850, 26);
            this.routes_mem_progressBar.Step = 1;
            this.routes_mem_progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.routes_mem_progressBar.TabIndex = 38;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer_route);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 644);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(997, 4);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 39;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(7, 43);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(997, 4);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 40;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(954, 70);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(68, 555);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 41;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBoxArrow
            // 
            this.pictureBoxArrow.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxArrow.Image")));
            this.pictureBoxArrow.Location = new System.Drawing.Point(179, 283);
            this.pictureBoxArrow.Name = "pictureBoxArrow";
            this.pictureBoxArrow.Size = new System.Drawing.Size(68, 84);
            this.pictureBoxArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxArrow.TabIndex = 42;
            this.pictureBoxArrow.TabStop = false;
            // 
            // Route_read_WP
            // 
            this.Route_read_WP.Cursor = System.Windows.Forms.Cursors.Default;
            this.Route_read_WP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Route_read_WP.Location = new System.Drawing.Point(35, 2);
            this.Route_read_WP.Name = "Route_read_WP";
            this.Route_read_WP.Size = new System.Drawing.Size(105, 35);
            this.Route_read_WP.TabIndex = 43;
            this.Route_read_WP.Text = "Read waypoints";
            this.Route_read_WP.UseVisualStyleBackColor = true;
            this.Route_read_WP.Click += new System.EventHandler(this.Route_read_WP_Click);
            // 
            // Routes_screen
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Azure;
            this.ClientSize = new System.Drawing.Size(1034, 692);
            this.Controls.Add(this.Route_read_WP);
            this.Controls.Add(this.pictureBoxArrow);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.routes_mem_progressBar);
            this.Controls.Add(this.textBoxRouteScreen);
            this.Controls.Add(this.Route_save_file);
            this.Controls.Add(this.Route_open_file);
            this.Controls.Add(this.save_route_on_device);
            this.Controls.Add(this.read_route_from_device);
            this.Controls.Add(this.delete_route);
            this.Controls.Add(this.New_route_button);
            this.Cursor = System.Windows.Forms.Cursors.No;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1050, 730);
            this.MinimumSize = new System.Drawing.Size(1050, 730);
            this.Name = "Routes_screen";
            this.Text = "Routes Manager";
            this.toolTipRoutes.SetToolTip(this, "drag drop");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Route_Screen_closing);
            this.Shown += new System.EventHandler(this.Route_screen_shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Route_Screen_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Route_Screen_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.Routes_bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button New_route_button;
        private System.Windows.Forms.Button delete_route;
        private System.Windows.Forms.BindingSource Routes_bindingSource;
        private System.Windows.Forms.BindingSource WPBindingSource_route;
        private System.Windows.Forms.DataGridViewTextBoxColumn wpnumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn wpNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.Button read_route_from_device;
        private System.Windows.Forms.Button save_route_on_device;
        private System.Windows.Forms.Button Route_open_file;
        private System.Windows.Forms.Button Route_save_file;
        private System.Windows.Forms.TextBox textBoxRouteScreen;
        private System.Windows.Forms.ProgressBar routes_mem_progressBar;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBoxArrow;
        private System.Windows.Forms.Button Route_read_WP;
        private System.Windows.Forms.ToolTip toolTipRoutes;
        
        #endregion

        private uint last_filter_index = 1;
        static private SplitContainer splitContainer1;
        static private DataGridView[] rtes = new DataGridView[21];
        const int ROUTE_Base_Adress = 1536;
        static private DataGridView WPdataGridView_Route;
        public static byte[] buffer_Route_Data_Received = new byte[512];
        private string Language;
        private BindingSource WP_bind;
        private string[] Route_KML_template = new string[] {
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
            "<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">",
            "<Document>",
            "<name>4 points.kml</name>",
            "<Style id=\"sh_ylw-pushpin\">",
            "<IconStyle>",
            "<scale>1.3</scale>",
            "<Icon>",
            "<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href>",
            "</Icon>",
            "<hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/>",
            "</IconStyle>",
            "<LineStyle>",
            "<color>ff0000ff</color>",
            "<width>2.5</width>",
            "</LineStyle>",
            "</Style>",
            "<StyleMap id=\"msn_ylw-pushpin\">",
            "<Pair>",
            "<key>normal</key>",
            "<styleUrl>#sn_ylw-pushpin</styleUrl>",
            "</Pair>",
            "<Pair>",
            "<key>highlight</key>",
            "<styleUrl>#sh_ylw-pushpin</styleUrl>",
            "</Pair>",
            "</StyleMap>",
            "<Style id=\"sn_ylw-pushpin\">",
            "<IconStyle>",
            "<scale>1.1</scale>",
            "<Icon>",
            "<href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href>",
            "</Icon>",
            "<hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/>",
            "</IconStyle>",
            "<LineStyle>",
            "<color>ff0000ff</color>",
            "<width>2.5</width>",
            "</LineStyle>",
            "</Style>",
            "<Placemark>",
            "<name>4 points</name>",
            "<description>Route 1</description>",
            "<styleUrl>#msn_ylw-pushpin</styleUrl>",
            "<LineString>",
            "<tessellate>1</tessellate>",
            "<coordinates>",
            "114.1313069406812,22.28635930454621,0 114.1292471235741,22.28444967382088,0 114.1293437776665,22.28295184468501,0 114.1259747804688,22.28168422348314,0 114.1263979865986,22.28531703157425,0",
            "</coordinates>",
            "</LineString>",
            "</Placemark>",
            "</Document>",
            "</kml>"
        };

        public Routes_screen(BindingSource bindsource,string language)
        {
            Language = language;
            WP_bind = bindsource;
            this.components = new System.ComponentModel.Container(); 
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Routes_screen));
            this.wpnumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wpNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WPBindingSource_route = new System.Windows.Forms.BindingSource(this.components);
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            WPdataGridView_Route = new System.Windows.Forms.DataGridView();
            
            ((System.ComponentModel.ISupportInitialize)(WPdataGridView_Route)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
            WPdataGridView_Route.AccessibleName = "WPdataGridView_Route";
            WPdataGridView_Route.AccessibleRole = System.Windows.Forms.AccessibleRole.Row;
            WPdataGridView_Route.AllowUserToAddRows = false;
            WPdataGridView_Route.AllowUserToDeleteRows = false;
            WPdataGridView_Route.AllowUserToResizeColumns = false;
            WPdataGridView_Route.AllowUserToResizeRows = false;
            dataGridViewCellStyle2.NullValue = null;
            WPdataGridView_Route.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            WPdataGridView_Route.AutoGenerateColumns = false;
            WPdataGridView_Route.BackgroundColor = System.Drawing.Color.FromArgb(232, 255, 255);
            WPdataGridView_Route.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            WPdataGridView_Route.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            WPdataGridView_Route.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            WPdataGridView_Route.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.wpnumberDataGridViewTextBoxColumn,
            this.wpNameDataGridViewTextBoxColumn});
            WPdataGridView_Route.Cursor = System.Windows.Forms.Cursors.Hand;
            WPdataGridView_Route.DataSource = this.WPBindingSource_route;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(232, 255, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            WPdataGridView_Route.DefaultCellStyle = dataGridViewCellStyle4;
            WPdataGridView_Route.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            WPdataGridView_Route.GridColor = System.Drawing.Color.MistyRose;
            WPdataGridView_Route.Location = new System.Drawing.Point(9, 3);
            WPdataGridView_Route.MultiSelect = false;
            WPdataGridView_Route.Name = "WPdataGridView_Route";
            WPdataGridView_Route.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            WPdataGridView_Route.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            WPdataGridView_Route.RowHeadersVisible = false;
            WPdataGridView_Route.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            WPdataGridView_Route.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            WPdataGridView_Route.Size = new System.Drawing.Size(158, 570);
            WPdataGridView_Route.TabIndex = 31;
            WPdataGridView_Route.VirtualMode = true;
            WPdataGridView_Route.MouseLeave += MouseLeave_WP;
            // 
            // wpnumberDataGridViewTextBoxColumn
            // 
            this.wpnumberDataGridViewTextBoxColumn.DataPropertyName = "Wp_number";
            this.wpnumberDataGridViewTextBoxColumn.HeaderText = "Index";
            this.wpnumberDataGridViewTextBoxColumn.Name = "wpnumberDataGridViewTextBoxColumn";
            this.wpnumberDataGridViewTextBoxColumn.ReadOnly = true;
            this.wpnumberDataGridViewTextBoxColumn.Width = 60;
            // 
            // wpNameDataGridViewTextBoxColumn
            // 
            this.wpNameDataGridViewTextBoxColumn.DataPropertyName = "Wp_Name";
            if(language=="Francais")
                this.wpNameDataGridViewTextBoxColumn.HeaderText = "Nom du Waypoint";
            else
            this.wpNameDataGridViewTextBoxColumn.HeaderText = "Waypoint name";
            this.wpNameDataGridViewTextBoxColumn.Name = "wpNameDataGridViewTextBoxColumn";
            this.wpNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.wpNameDataGridViewTextBoxColumn.Width = 78;
            // 
            // WPBindingSource_route
            // 
            this.WPBindingSource_route.DataSource = typeof(Lorvatra.Types.Waypoint);

            splitContainer1 = new System.Windows.Forms.SplitContainer();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.SuspendLayout();
            splitContainer1.Location = new System.Drawing.Point(3, 53);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(WPdataGridView_Route);
            splitContainer1.Panel2.AccessibleDescription = "";
            splitContainer1.Panel2.AccessibleName = "";
            splitContainer1.Panel2.AllowDrop = true;
            splitContainer1.Panel2.AutoScroll = true;
            splitContainer1.Panel2.BackColor = System.Drawing.Color.Azure;
            splitContainer1.Panel2.Cursor = System.Windows.Forms.Cursors.No;
            splitContainer1.Panel2.DragDrop += new System.Windows.Forms.DragEventHandler(DragDrop_Panel2);
            splitContainer1.Panel2.DragEnter += DragEnter_Panel2;
            splitContainer1.Size = new System.Drawing.Size(930, 584);
            splitContainer1.SplitterDistance = 250;
            splitContainer1.SplitterWidth = 1;
            splitContainer1.TabIndex = 32;

            this.Controls.Add(splitContainer1);
            splitContainer1.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);

            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(WPdataGridView_Route)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            InitializeComponent();

            int i;
            foreach(Lorvatra.Types.Waypoint element in bindsource)
            {
                WPBindingSource_route.Add(element);
            }
            WPdataGridView_Route.Refresh();
            i = 0;
            foreach (DataGridViewColumn element in Main.columns)
            {
                if(element!=null)
                {
                    int j = 0;
                    foreach(DataGridViewRow row in element.DataGridView.Rows)
                    {
                        string str = row.Cells[0].Value.ToString();
                        string str2="";
                        int ii=0;
                        int number=0;
                        while(str[ii]!=' ')
                        {
                            number*=10;
                            number+=(int)(str[ii]-48);
                            ii++;
                        }
                        str2 = (WPBindingSource_route[number] as Lorvatra.Types.Waypoint).Wp_number + " - " + (WPBindingSource_route[number] as Lorvatra.Types.Waypoint).Wp_Name;
                        if (str != str2)
                            Main.cells[i * 100 + j]=str2;
                       j++;
                    }
                    
                }
                i++;
            }
            
            
            
            int save_index;
            for (save_index = 0; Main.columns[save_index] != null; save_index++)
            {
                Add_new_route(save_index);
                for (int j = save_index * 100; Main.cells[j] != "" && j < 100 + save_index * 100; j++)
                {
                    rtes[save_index].Rows.Insert(j - 100 * save_index, new object[] {Main.cells[j]});

                }
            }

            splitContainer1.Panel2.Refresh();
            if (splitContainer1.Panel2.Controls.Count == 0)
                Add_new_route(0);

            



            pictureBoxArrow.BringToFront();

            if (language == "Francais")
            {
                read_route_from_device.Text = "Extraire routes du NS360 Pocket V2";
                save_route_on_device.Text = "Sauver routes sur NS360 Pocket V2";
                Route_open_file.Text = "Charger un fichier";
                Route_save_file.Text = "Sauver un fichier";
                New_route_button.Text = "Ajouter une route";
                delete_route.Text = "Supprimer une route";
                Route_read_WP.Text = "Extraire waypoints du NS360 Pocket V2";
            }
            else
            {
                read_route_from_device.Text = "Read routes from the NS360 Pocket V2";
                save_route_on_device.Text = "Save routes on the NS360 Pocket V2";
                Route_open_file.Text = "Open file";
                Route_save_file.Text = "Save file";
                New_route_button.Text = "Add route";
                delete_route.Text = "Delete route";
                Route_read_WP.Text = "Read waypoints from the NS360 Pocket V2";
            }
        }

        private void Button_Add_Route(object sender, EventArgs e)
        {
            int index = splitContainer1.Panel2.Controls.Count;
            if (index >= 20)
                return; //limit to 20 route number (0 to 19)

            Add_new_route(index);
        }

        private void Button_Route_Delete(object sender, EventArgs e)
        {
            int index = splitContainer1.Panel2.Controls.Count;
            if (index == 0)
                return;
            int i=0;
            int count = 0;
            while(rtes[i] != null)
            {
                if (rtes[i].DefaultCellStyle.BackColor.Name.ToString() == "LightPink")
                    count = i;
                i++;
            }
            if(count==0)
            {
                if(rtes[0].DefaultCellStyle.BackColor.Name.ToString()!="LightPink")
                    return;
            }    
            splitContainer1.Panel2.Controls.Clear();
            for (int j = count; j < index-1; j++)
            {
                rtes[j] = rtes[j + 1];
            }
            rtes[index - 1]=null;
            i=0;
            while(rtes[i] != null)
            {
                    rtes[i].Location = new System.Drawing.Point(120 * i, 20);
                    rtes[i].Columns[0].HeaderText="Route " +  (i+1);

                splitContainer1.Panel2.Controls.Add(rtes[i]);
                i++; 
            }
            splitContainer1.Panel2.Refresh();
        }

        public void Add_new_route(int route_number)
        {
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
     
            DataGridView dataGridView_Route = new DataGridView();
            DataGridViewTextBoxColumn column_Route = new DataGridViewTextBoxColumn();
            column_Route.HeaderText = "Route " + (route_number + 1);
            column_Route.Name = "Column_Route" + route_number;
            column_Route.ReadOnly = true;
            column_Route.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            column_Route.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            column_Route.Width = 97;
            dataGridView_Route.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            column_Route});

            dataGridView_Route.AllowDrop = true;
            dataGridView_Route.AllowUserToAddRows = false;
            dataGridView_Route.AllowUserToDeleteRows = true;
            dataGridView_Route.AllowUserToResizeColumns = false;
            dataGridView_Route.AllowUserToResizeRows = false;

            dataGridView_Route.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle();
            dataGridView_Route.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_Route.Cursor = System.Windows.Forms.Cursors.Hand;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridView_Route.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridView_Route.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            dataGridView_Route.GridColor = System.Drawing.Color.LightPink;
            dataGridView_Route.Location = new System.Drawing.Point(120 * route_number - splitContainer1.Panel2.HorizontalScroll.Value, 20);
            dataGridView_Route.MultiSelect = false;
            dataGridView_Route.Name = "dataGridView_Route_" + route_number;
            dataGridView_Route.ReadOnly = true;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridView_Route.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView_Route.RowHeadersVisible = false;
            dataGridView_Route.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGridView_Route.Size = new System.Drawing.Size(100, 540);
            dataGridView_Route.TabIndex = 24;
            dataGridView_Route.Tag = "taggridviewroute" + route_number;
            dataGridView_Route.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dataGridView_Route.DragDrop += DragDrop_gridroute;
            dataGridView_Route.DragEnter += DragEnter_gridroute;


            dataGridView_Route.MouseLeave += MouseLeave_gridroute;
            dataGridView_Route.MouseDown += MouseDown_gridroute;
            dataGridView_Route.Click += click_gridroute;
            dataGridView_Route.MouseEnter += MouseEnter_gridroute;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Azure;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGridView_Route.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dataGridView_Route.BackgroundColor = System.Drawing.Color.Azure;
            rtes[route_number]=new DataGridView();
            rtes[route_number] = dataGridView_Route;
            splitContainer1.Panel2.Controls.Add(dataGridView_Route);
            rtes[route_number].BackgroundColor = System.Drawing.Color.Cyan;
        }

        private void DragDrop_gridroute(object sender, DragEventArgs e)
        {
            string str = e.Data.GetData(DataFormats.Text) as string;
            
            if(str==null || str.Length<7 || str[0]!='1' || str[1]!='2' || str[2]!='3' || str[3]!='4' || str[4]!='5' || str[5]!='6')  // since the user can drop anything in the route grid from the outside, we need to make sure it is coming from one of the available datagridview
                return;                                                         // in use algrm is to check if it starts with 1,2,3,4,5,6
            
            // that way it's probably come from this app and wasn't dropped from the outside (for example it could be any txt line)

            str = str.Remove(0, 6);  // remove the marker

            bool from_route = false;
            if(str[0]=='f' && str[1]=='g' && str[2]=='r')
            {
                str = str.Remove(0, 3);
                from_route = true;   // so we know it's not the waypoint gridview data
            }       
            System.Drawing.Point point = splitContainer1.Panel2.PointToClient(Control.MousePosition); // destination grid
            DataGridView destination = sender as DataGridView;

            int destination_number = Check_sender_number(sender);           
            if (destination_number < 0)  // something wrong
                return;

            int row_height = 22; // number of pixels for each line (since all line have the same height, i.e. bug in the DataGridView)
            int route_row_index = (int)Math.Floor((double)((float)(point.Y-42 + destination.VerticalScrollingOffset) / row_height));
            if (route_row_index < 0)
                route_row_index = 0;

            if(!from_route)  // data comes from outside the route grid, have to add or insert waypoint number or waypoing name
            {
                if (route_row_index > rtes[destination_number].Rows.Count)
                    rtes[destination_number].Rows.Add(new object[] { str });
                else
                    rtes[destination_number].Rows.Insert(route_row_index, new object[] { str });


            }
            else  // from another route grid
            {
                int source_route_number = str[0] - 48;  // convert from ascii
                str = str.Remove(0, 1);
                if(str[0]!=' ')
                {
                    source_route_number = source_route_number * 10 + (str[0] - 48); // can be 2 digits
                    str = str.Remove(0, 1);
                }
                str=str.Remove(0,1);
                int row_index = str[0] - 48;
                str = str.Remove(0, 1);
                if(str!="")
                {
                    row_index = row_index * 10 + (str[0] - 48); // can be 2 digits
                }
                // we need to check for index out of bound, since the dragdrop cannot be cancelled

                if (source_route_number < 0 || row_index < 0)  // something wrong
                    return;

                if (rtes[source_route_number].Rows.Count == 0) //prevent rote source grid to be empty (bug otherwise, can't add(remove+add))
                    return;

                // firs get the data from source route grid 
                string str_fromgrid = rtes[source_route_number][0, row_index].Value.ToString(); // position has changed after dragdrop

                // then insert it in the destination grid
                if (route_row_index > rtes[destination_number].Rows.Count)
                    rtes[destination_number].Rows.Add(new object[] { str_fromgrid });
                else
                    rtes[destination_number].Rows.Insert(route_row_index, new object[] { str_fromgrid });

                // and remove it from the source grid, one row further on if it was inserted above it
                if (source_route_number == destination_number && route_row_index <= row_index)
                    row_index++;
                rtes[source_route_number].Rows.RemoveAt(row_index);
            }
        }

        private void DragEnter_gridroute(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
            click_gridroute(sender, e);
        }

        private void MouseLeave_gridroute(object sender, EventArgs e)
        {   
        }
        private void MouseEnter_gridroute(object sender, EventArgs e)
        {
            foreach (DataGridView element in rtes)
            {
                if (element != null)
                {
                    for (int c = 0; c < element.Columns.Count; c++)
                    {
                        for (int r = 0; r < element.Rows.Count; r++)
                        {
                            if (Language == "Francais")
                                element[c, r].ToolTipText = "Glisser-deposer pour retirer ou déplacer vers une autre route (appuyer et maintenir bouton gauche en déplacant la souris)";
                            else
                                element[c, r].ToolTipText = "Drag and drop to remove or move to another route number (keep left button pushed while moving the mouse)";
                        }
                    }
                }
            }
        }
        private void MouseDown_gridroute(object sender, MouseEventArgs e)
        {
            DataGridView source = sender as DataGridView;


            int source_route_number = Check_sender_number(sender);
            if (source_route_number < 0)  // something wrong
                return;


            System.Drawing.Point point = splitContainer1.Panel2.PointToClient(Control.MousePosition);

            float row_height = rtes[source_route_number].Rows.GetRowsHeight(DataGridViewElementStates.Displayed);
            row_height = 22;  // we need to compensate for a bug, where datagridview rows have auto sized, but retrieving the auto size return length of selected row only
            int route_row_index = (int)Math.Floor((double)((float)(point.Y - 42 + source.VerticalScrollingOffset) / row_height));

            if (route_row_index < rtes[source_route_number].RowCount)
            {
                int index_row = route_row_index;
                string str =  "123456" + "fgr" + source_route_number.ToString() + " " + index_row.ToString();

                this.DoDragDrop(str, DragDropEffects.All);
            }
        }
        private int Check_sender_number(object sender)
        {
            string sender_tag = (sender as DataGridView).Columns[0].HeaderText;  // get sender column name, it contains the gridview number, level 2 number will be 'Route 11' other level 1 route_1 to Route 10
            int sender_number = (int)sender_tag[6] - 48;  // convert ascii to number
            if (sender_tag.Length > 7)  // more that 9 level 1 grid, convert string to 2 digit number
            {
                sender_number *= 10;
                sender_number += sender_tag[7] - 48;
            }
            sender_number--;  // start gridview at index 1, but for our indexes we wwant to start at 0
            
            return sender_number;
        }
        private void click_gridroute(object sender, EventArgs e)
        {
            int sender_number = Check_sender_number(sender);
            if (sender_number < 0)
                return;

            DataGridViewCellStyle dataGridViewCellStyle;
            for (int i=0;rtes[i]!=null;i++)
            {
            rtes[i].BackgroundColor = System.Drawing.Color.Cyan;
                dataGridViewCellStyle = new DataGridViewCellStyle();
                dataGridViewCellStyle.BackColor= System.Drawing.Color.Azure;
                dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.Azure;
                dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
                dataGridViewCellStyle.Font = rtes[i].Font;
                rtes[i].DefaultCellStyle = dataGridViewCellStyle;
            }
            rtes[sender_number].BackgroundColor = System.Drawing.Color.LightPink;

                dataGridViewCellStyle = new DataGridViewCellStyle();
            dataGridViewCellStyle.BackColor = System.Drawing.Color.LightPink;
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.LightPink;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGridViewCellStyle.Font = rtes[sender_number].Font;
            rtes[sender_number].DefaultCellStyle = dataGridViewCellStyle;

            splitContainer1.Panel2.Refresh();            
        }        
        private void MouseLeave_WP(object sender, EventArgs e)
        {
            if (WPdataGridView_Route.Rows.Count == 0)  // prevent drag and drop on empty grid (bug otherwise)
                return;

            int index_row = WPdataGridView_Route.CurrentCell.RowIndex;

            string str = "123456" + index_row.ToString();

            str = str + " - " + WPdataGridView_Route[1, index_row].Value.ToString();

                

            this.DoDragDrop(str, DragDropEffects.Copy);
        }

        private void DragEnter_Panel2(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }
        private void DragDrop_Panel2(object sender, DragEventArgs e)
        {
            string str = e.Data.GetData(DataFormats.Text) as string;
            if (str == null)
                return;
            if (str.Length< 12) // minimum "123456fgr%d&d" lenght is 12
                return;
            if (str[0] != '1' || str[1] != '2' || str[2] != '3' || str[3] != '4' || str[4] != '5' || str[5] != '6') // in use algrm is to check if it starts with 1,2,3,4,5,6
                return;
            if (str[6] != 'f' || str[7] != 'g' || str[8] != 'r')
                return;
            

            str = str.Remove(0, 9);  // remove the marker ( minimum )

            int index_index = str.IndexOf(' ');  // position for the ' ' between row_index and route_number, ascii
            if (index_index == -1)
                return;
            int length= str.Length;

            int route_number = (int)(str[0] - 48);  // convert from ascii
            int index;

            if(index_index==2)  // route number has 2 digits
                {
                    route_number = 10 * route_number+ (int)(str[1] - 48);
                    index = (int)(str[3] - 48);
                    if(length==5) // => 2 digit
                        index = 10 * index + (int)(str[4] - 48);

                }
                else // route number is only 1 digit
                {
                    index = (int)(str[2] - 48);
                    if (length == 4) // => 2 digit
                        index = 10 * index + (int)(str[3] - 48);
                }

            // we need to check for index out of bound, since the dragdrop cannot be cancelled

            if(index< rtes[route_number].Rows.Count)
            rtes[route_number].Rows.RemoveAt(index);
        }

        private void Route_Screen_closing(object sender, FormClosingEventArgs e)
        {
            
            int num_of_routes = splitContainer1.Panel2.Controls.Count;
            for (int i = 0; i < num_of_routes; i++)   // copies route Data from Route Screen to Main screen
            {
                Main.columns[i] = rtes[i].Columns[0];
                Main.rows_collection[i] = rtes[i].Rows;
                              
            }
            for (int i = num_of_routes; i < Main.columns.Length; i++)   // deleted routes leave no slot behind
                Main.columns[i] = null;
            for (int i = 0; i < 10000; i++)
                Main.cells[i] = "";
            for (int j = 0; j < num_of_routes; j++)
            {
                int num_of_rows = rtes[j].Rows.Count;
                for (int i = 0; i < num_of_rows; i++)
                {
                    Main.cells[i + j * 100] = rtes[j][0, i].Value + "";
                }
            }
            Main.Routes_screen_is_displayed = false;
            WPdataGridView_Route = null;
        }

        private void Route_Screen_DragDrop(object sender, DragEventArgs e)
        {
            DragDrop_Panel2(sender, e);
        }

        private void Route_Screen_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        private void read_route_from_device_Click(object sender, EventArgs e)
        {
            if ((Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED) && (Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED))
            {
                int length;
                int ram_address;

                length = 17 + 2;  // O-2 for header, 3 for length and checksum
                ram_address = 0;

                Main.Stop_Timer3();
                byte[] array = new byte[length];
                array[0] = 0x26;                      // header
                array[1] = (byte)(length / 256);  // length msb
                array[2] = (byte)(length);           // length lsb
                array[3] = (byte)(ram_address / 256);  // msb ram_address
                array[4] = (byte)(ram_address);  // lsb ram_adress
                array[5] = 0xF2;                    // readmemory command byte
                array[6] = 0x00;                     // response
                array[7] = 0x0B;                     // Response Length (11)
                array[8] = 0x7F;                    // Response Mask
                array[9] = 0x09;  // // Source adress (PC), see the pdf - xlc RF Link
                array[10] = Main.CC2500_NS_DEVICE_ADDRESS;       // destination adress
                array[11] = 0xCD;                     // OP_CODE READ_MEMORY_ADRESS
                int data_base_address = ROUTE_Base_Adress;

                array[12] = (byte)(data_base_address >> 16);    // the Lorvatra.Types.doesn't support uint, so we use int despite of the value may be negative
                array[13] = (byte)(data_base_address >> 8);
                array[14] = (byte)(data_base_address);
                int num_bytes = 512;  // route grid memory start from 1536 to 2047 (512 bytes)
                array[15] = (byte)(num_bytes / 256);
                array[16] = (byte)(num_bytes % 256);
                ushort usCRC = 0xFFFF;
                for (byte i = 9; i <= 16; i++)    // only cells Radio PA 9 to 16 are included in the packet
                {
                    usCRC = Main.culCalcCRC(array[i], usCRC);
                }
                array[17] = (byte)(usCRC >> 8);      // need to send as High byte first
                array[18] = (byte)(usCRC);
                Main.COM_Port_Received_READ_MEMORY_ADRESS_FROM = false;
                Main.Sent_Read_Routes_Request = true;
                Main.Rx_Retry = 6;
                while (Main.Check_Retry_Counter() == false)
                {
                    Main.NSCOMport_DiscardInBuffer();
                    Main.NSCOMport_DiscardOutBuffer();
                    Main.COM_Port_Send(array, length);

                    if (Main.Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM(500))
                    {
                        //we have  the data
                        for (int i = 0; i < num_bytes; i++)
                            buffer_Route_Data_Received[i] = Main.RX_buffer[i + 5];
                        Main.NSCOMport_DiscardInBuffer();
                        Update_Routes();
                        break;
                    } // Check if we have received the packet from the device
                }// Tx retry  loop
                Main.Sent_Read_Routes_Request = false;
                Main.Start_Timer3();
            }            
        }

        public void Update_Routes() // update route screen with data from the NS360 Pocket V2
        {
            int num_of_routes = 0;
            int k;
            for (int i = 0;i<511;i++)  // find last index
            {
                if(buffer_Route_Data_Received[i] == 0xFF ||   // route with 0 waypoint => buffer_Route_Data_Received[1]=0xFF; no more data stored
                    buffer_Route_Data_Received[i + 1] == 0xFF || i == 511)  // end of data
                {
                    num_of_routes++;
                    break;
                }
                else if (buffer_Route_Data_Received[i] < 128 && buffer_Route_Data_Received[i + 1] >= 128)
                    num_of_routes++;
                else if (buffer_Route_Data_Received[i] >= 128 && buffer_Route_Data_Received[i + 1] < 128)
                    num_of_routes++;
            }

            splitContainer1.Panel2.Controls.Clear();
            for (int i = 0; i < 21; i++)
                rtes[i] = null;

            if(num_of_routes==0)
            {
                MessageBox.Show("No route stored");
                return;
            }

            int j = 0;
            for (int i = 0; i < num_of_routes; i++) 
            {
                Add_new_route(i);    // add a new route screen
                rtes[i].Location = new System.Drawing.Point(120 * i, 20);
                rtes[i].Columns[0].HeaderText = "Route " + (i + 1);

                splitContainer1.Panel2.Controls.Add(rtes[i]);
                bool new_route = false;
                while (new_route == false)  // route not completee
                {
                    byte temp_num = buffer_Route_Data_Received[j];
                    if (temp_num >= 128)  // end of route marker
                        temp_num -= 128;

                    if (j == 511 || buffer_Route_Data_Received[j]==0xFF) // end of data (no route)
                    {
                        i = num_of_routes;
                        break;
                    }
                    if (buffer_Route_Data_Received[j] < 128 && buffer_Route_Data_Received[j + 1] >= 128)
                        new_route = true;
                    else if (buffer_Route_Data_Received[j] >= 128 && buffer_Route_Data_Received[j + 1] < 128)
                        new_route = true;
                    
                    string waypoint_name;
                    waypoint_name = WPdataGridView_Route[1, (int)temp_num].Value.ToString();

                    string str = (int)temp_num + " - " + waypoint_name;
                    rtes[i].Rows.Add(new object[] {str});

                    j++;
                }
            }
            splitContainer1.Panel2.Refresh();

        }
        private void Save_route_on_device_Click(object sender, EventArgs e)
        {
            if ((Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED) && (Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED))
            {
                Main.Stop_Timer3();
                byte[] route_data_send = new byte[512];  // 512 bytes of data
                
                Main.Stop_Timer3();

                int destination_index = 0;
                int columns_count = splitContainer1.Panel2.Controls.Count;
                for (int i = 0; i < columns_count; i++)
                {
                    if ((splitContainer1.Panel2.Controls[i] as DataGridView).Rows.Count == 0)
                    {
                        splitContainer1.Panel2.Controls.Remove(splitContainer1.Panel2.Controls[i]);
                        columns_count--;
                        i--;
                    }
                    else
                    {
                        rtes[destination_index] = (DataGridView)splitContainer1.Panel2.Controls[i];     // empty destination
                        for (int j=0; j< (splitContainer1.Panel2.Controls[i] as DataGridView).Rows.Count; j++)
                        {
                            rtes[destination_index][0, j].Value = (splitContainer1.Panel2.Controls[i] as DataGridView)[0, j].Value;
                        }   
                        destination_index++;
                    }
                }

                columns_count = splitContainer1.Panel2.Controls.Count;
                splitContainer1.Panel2.Controls.Clear();
                for (int i = 0; i < columns_count; i++)  // fill destination and remove holes
                {
                    rtes[i].Location = new System.Drawing.Point(120 * i, 20);
                    rtes[i].Columns[0].HeaderText = "Route " + (i + 1);
                    splitContainer1.Panel2.Controls.Add(rtes[i]);
                }
                for (int i = columns_count; i < rtes.Length; i++)  // removed grids leave no slot behind
                    rtes[i] = null;

                splitContainer1.Panel2.Refresh();


                int index = 0;
                bool new_route = false;
                foreach (DataGridView grid in splitContainer1.Panel2.Controls)  // control is the Route grid
                {
                    int row_index = 0;
                    int rows_count = grid.Rows.Count;
                    if (rows_count != 0)
                    {
                        while (row_index < rows_count)
                        {
                            string temp = grid[0, row_index].Value.ToString();
                            byte waypoint_number = (byte)((int)temp[0] - 48);     // convert ascii
                            if (temp[1] != ' ')
                                waypoint_number = (byte)(waypoint_number * 10 + ((int)temp[1] - 48));     // could be 2 digits
                            route_data_send[index] = waypoint_number;

                            if (new_route)
                                route_data_send[index] += 128;
                            row_index++;
                            index++;
                        }
                        if (new_route == false)
                            new_route = true;
                        else
                            new_route = false;
                    }
                }
                for (; index < 512; index++)  // adding 255 at the end to detect end of data
                    route_data_send[index] = 255;

               Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                do
                {
                    Main.NSCOMport_DiscardInBuffer();
                    Main.NSCOMport_DiscardOutBuffer();
                    int length = 512;
                    Main.Send_Write_Memory_Adress(0x80600, route_data_send, length);      // Send command
                }
                while (Main.Check_Retry_Counter() == false && !Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(2000));          // wait for ACK
                Main.NSCOMport_DiscardInBuffer();

                Main.Start_Timer3();
            }
        }

        private void Route_open_file_Click(object sender, EventArgs e)
        {
            Stream myStream = null;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            if (last_filter_index == 0)
                last_filter_index = 1;
            else if (last_filter_index > 2)
                last_filter_index = 1;
            openFileDialog1.FilterIndex = (int)last_filter_index;  // get the last filter used by user
            openFileDialog1.Filter = "LORVATRA Route file (*.rte)|*.rte| Google Earth (*.kml)|*.kml";
            openFileDialog1.RestoreDirectory = true;


            Lorvatra.Types.Waypoint[] wp2 = new Lorvatra.Types.Waypoint[100];
            int num_of_routes = 0;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if ((myStream = openFileDialog1.OpenFile()) != null)
                    {
                        last_filter_index = (uint)openFileDialog1.FilterIndex;  // save the last filter used by user
                        StreamReader reader = new StreamReader(myStream);
                        if (openFileDialog1.FilterIndex == 1)   // rte
                        {
                            var buttons = MessageBoxButtons.OK;
                            if (Language == "Francais")
                                MessageBox.Show("Les données des routes sont indexées sur les Waypoint en cours", "Information", buttons);
                            else
                                MessageBox.Show("The route data are based on the current Waypoints", "Information", buttons);

                            string line;
                            for (int i = 0; i < 511; i++)  // 
                            {
                                buffer_Route_Data_Received[i] = 0xFF;
                            }
                            int count = 0;
                            while ((line = reader.ReadLine()) != null)
                            {
                                int number = 0;
                                for (int i = 0; i < line.Length; i++)
                                {
                                    number *= 10;
                                    number += (line[i] - 48);
                                }
                                if (count > 511)
                                    break;
                                buffer_Route_Data_Received[count] = (byte)number;

                                
                                count++;

                            }
                            reader.Close();
                            Update_Routes();
                        }
                        else   // kml
                        {
                            var buttons = MessageBoxButtons.YesNo;
                            DialogResult result;
                            if (Language == "Francais")
                                result = MessageBox.Show("Le format de fichier kml ne contient uniquement que les coordonnées des Waypoints (aucun nom): les waypoints decrivant les routes vont etre mis à jour avec le nom 'Wxx' par défaut. Continuer?", "Information", buttons);
                             else
                                result = MessageBox.Show("The kml format contains only the Waypoint coordinates (no waypoint name): they will be updated automatically with the default name 'Wxx'. Continue?", "Information", buttons);

                            if (result == DialogResult.No)
                            {
                                reader.Close();
                                return;
                            }

                            string str = reader.ReadToEnd();
                            reader.Close();
                            int index = 0;
                            if (str.IndexOf("<Placemark>", index) == -1)
                            {
                                if (Language == "Francais")
                                    MessageBox.Show("Aucune données");
                                else
                                    MessageBox.Show("No data");
                                return;
                            }

                            int waypoint_number = 0;
                            splitContainer1.Panel2.Controls.Clear();
                            for (int i = 0; i < 21; i++)
                            {
                                if (rtes[i] != null)
                                    rtes[i] = null;
                            }
                            WPBindingSource_route.Clear();

                            while (str.IndexOf("<Placemark>", index) != -1)
                            {
                                index = 1 + str.IndexOf("<Placemark>", index); // index after 1st found				   
                                if (str.IndexOf("</Placemark>", index) == -1)
                                {
                                    break;
                                }
                                // a placemark is a route number

                                Add_new_route(num_of_routes);    // add a new route screen
                                rtes[num_of_routes].Location = new System.Drawing.Point(120 * num_of_routes, 20);
                                rtes[num_of_routes].Columns[0].HeaderText = "Route " + (num_of_routes + 1);

                                splitContainer1.Panel2.Controls.Add(rtes[num_of_routes]);

                                str = str.Remove(0, index - 1);
                                // route title is called name, we don't use here
                                int idx = 1 + str.IndexOf("<coordinates>", 0);
                                str = str.Remove(0, idx - 1 + "<coordinates>".Length);
                                idx = str.IndexOf("</coordinates>", 0);

                                // coordinates includes lon,lat,alt, format = -18.456296328667644,27.543120762042698,0 -18.456418849641043,27.54322975809296,0 -18.45653437411734,27.54330320142385,0
                                int i2 = 0;

                                int mode = 0;
                                double longitude = 0.0f;
                                double latitude = 0.0f;
                                bool decimals = false;
                                int divide = 10;
                                int sign = 1;   // a '-' makes the number being read negative
                                while(i2<idx)
                                {
                                    switch (mode)
                                    {
                                        case 0:   // get integer part (degrees) of longitude
                                            if (str[i2] == '-')
                                                sign = -1;
                                            if (str[i2] == '.')
                                            {
                                                decimals = true;
                                                break;
                                            }
                                            if (str[i2] == ',')
                                            {
                                                longitude *= sign;
                                                sign = 1;
                                                decimals = false;
                                                mode = 1;
                                                divide = 10;
                                                break;
                                            }
                                            if (str[i2] >= '0' && str[i2] <= '9')
                                            {
                                                if(!decimals)
                                                {
                                                    longitude *= 10;
                                                    longitude += (str[i2] - 48);
                                                }
                                                else
                                                {
                                                    longitude += (float)(str[i2] - 48) / (float)divide;
                                                    divide *= 10;
                                                }
                                            }
                                            break;
                                        case 1:  // get integer part (degrees) of latitude
                                            if (str[i2] == '-')
                                                sign = -1;
                                            if (str[i2] == '.')
                                            {
                                                decimals = true;
                                                break;
                                            }
                                            if (str[i2] == ',')
                                            {
                                                latitude *= sign;
                                                sign = 1;
                                                decimals = false;
                                                mode = 2;
                                                Lorvatra.Types.Waypoint wpt = new Lorvatra.Types.Waypoint();
                                                wpt.Wp_number = (short)waypoint_number;
                                                wpt.Wp_Name = "W" + waypoint_number;
                                                wpt.Wp_Longitude = Wp_Convertfloatlongitudetostring((double)longitude);
                                                wpt.Wp_Latitude = Wp_Convertfloatlatitudetostring((double)latitude);
                                                wp2[waypoint_number] = wpt;
                                                WPBindingSource_route.Add(wpt);
                                                string waypoint_name;
                                                waypoint_name = WPdataGridView_Route[1, waypoint_number].Value.ToString();

                                                string str2 = waypoint_number + " - " + waypoint_name;
                                                rtes[num_of_routes].Rows.Add(new object[] { str2 });
                                                longitude = 0;
                                                latitude = 0;
                                                waypoint_number++;
                                                if (waypoint_number == 100)  // waypoint stored start from 0 to 99,  1 route will use all of them
                                                    goto exit_waypoint;
                                                break;
                                            }
                                            if (str[i2] >= '0' && str[i2] <= '9')
                                            {
                                                if (!decimals)
                                                {
                                                    latitude*=10;
                                                    latitude+=(str[i2]-48);
                                                }
                                                else
                                                {
                                                    latitude+=(float)(str[i2] - 48)/(float)divide;
                                                    divide*=10;
                                                }
                                            }
                                            break;
                                        case 2:  // get altitude, we don't keep it

                                            if (str[i2] == ' ')
                                            {
                                                decimals=false;
                                                divide = 10;
                                                mode = 0;
                                            }
                                            break;
                                    }
                                    i2++;

                                }




                                index = 0;

                                num_of_routes++;

                            }
                    exit_waypoint:

                        // complete Wp list with flushed wp 
                        for (int n = 0; n < 100; n++)
                        {
                            Lorvatra.Types.Waypoint element = new Lorvatra.Types.Waypoint();
                            if (wp2[n] == null)
                            {
                                element.Wp_number = (short)n;
                                wp2[n] = element;
                                WPBindingSource_route.Add(element);
                            }
                        }
                        WP_bind.Clear();
                        for(int n=0;n<100;n++)
                        {
                            WP_bind.Add(wp2[n]);
                        }
                        }


                        WPdataGridView_Route.Refresh();
                        
                        splitContainer1.Panel2.Refresh();
                        


                    }// if file exists
                }

                catch (Exception ex)
                {
                    if (myStream != null) myStream.Close();
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }// if open file dialog ok
        }

        private void Route_save_file_Click(object sender, EventArgs e)
        {
            if (splitContainer1.Panel2.Controls.Count == 0)
                return;

            bool isok = false;
            foreach (DataGridView grid in rtes)  // control is the Route grid
            {
                if(grid!=null)
                {
                    if (grid.Rows.Count >= 2)
                        isok = true;
                }
            }
            if (!isok)
                return;

            Stream myStream;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            if (last_filter_index == 0)
                last_filter_index = 1;
            if (last_filter_index > 2)
                last_filter_index = 1;
            saveFileDialog1.FilterIndex = (int)last_filter_index;  // get the last filter used by user
            
            saveFileDialog1.Filter = "LORVATRA Route file (*.rte)|*.rte| Google Earth (*.kml)|*.kml";
            if (Language == "Francais")
                saveFileDialog1.Title = "Sauvegarde des routes";
            else
                saveFileDialog1.Title = "Save your routes";
            saveFileDialog1.ShowDialog();

            if (saveFileDialog1.FileName != "")
            {
                if ((myStream = saveFileDialog1.OpenFile()) != null)
                {
                    int placemaker_name = 1;  //  route 1


                    last_filter_index = (uint)saveFileDialog1.FilterIndex;  // save the last filter used by user
                    if (saveFileDialog1.FilterIndex == 1)    // rte
                    {
                        using (StreamWriter writer = new StreamWriter(myStream))
                        {
                            int index = 0;
                            bool new_route = false;
                            foreach (DataGridView grid in splitContainer1.Panel2.Controls)  // control is the Route grid
                            {
                                int row_index = 0;
                                int rows_count = grid.Rows.Count;
                                if (rows_count != 0)
                                {
                                    while (row_index < rows_count)
                                    {
                                        string temp = grid[0, row_index].Value.ToString();
                                        byte waypoint_number = (byte)((int)temp[0] - 48);     // convert ascii
                                        if (temp[1] != ' ')
                                            waypoint_number = (byte)(waypoint_number * 10 + ((int)temp[1] - 48));     // could be 2 digits
                                        if (new_route)
                                            waypoint_number += 128;

                                        writer.WriteLine(waypoint_number);
                                        row_index++;
                                        index++;
                                    }
                                    if (new_route == false)
                                        new_route = true;
                                    else
                                        new_route = false;
                                }
                            }

                            writer.Close();
                        }
                    }
                    else   // kml
                    {
                        
                        using (StreamWriter writer = new StreamWriter(myStream))
                        {
                            for (int i = 0; i <= 2; i++)
                            {
                                writer.WriteLine(Route_KML_template[i]);
                            }
                            writer.WriteLine("<name>" + System.Security.SecurityElement.Escape(saveFileDialog1.FileName) + "</name>");
                            for (int i = 4; i <= 39; i++)
                            {
                                writer.WriteLine(Route_KML_template[i]);
                            }


                            foreach (DataGridView grid in rtes)  // control is the Route grid
                            {
                                if(grid!=null)
                                {
                                    if (grid.Rows.Count >= 1)
                                    {
                                        writer.WriteLine(Route_KML_template[40]);
                                        writer.WriteLine("<name>Route " + placemaker_name + "</name>");
                                        writer.WriteLine("<description>Route " + placemaker_name + "</description>");
                                        for (int i = 43; i <= 46; i++)
                                        {
                                            writer.WriteLine(Route_KML_template[i]);
                                        }
                                        placemaker_name++;
                                        if (grid.Rows.Count != 0)
                                        {
                                            string lng_lat_alt = "";
                                            foreach (DataGridViewRow row in grid.Rows)  // cellstring is the Route string that we need to convert for target output file
                                            {
                                                string temp = row.Cells[0].Value.ToString();
                                                int waypoint_number = (int)temp[0] - 48;     // convert ascii
                                                if (temp[1] != ' ')
                                                {
                                                    waypoint_number = waypoint_number * 10 + (int)temp[1] - 48;    // could be 2 digits
                                                    if (temp[2] != ' ')
                                                        waypoint_number = waypoint_number * 10 + (int)temp[2] - 48;    // or 3 digits
                                                }
                                                Lorvatra.Types.Waypoints dest = WP_bind.DataSource as Lorvatra.Types.Waypoints;
                                                double? lat = Main.Wp_Convertlatitudetodegdecimal(dest[waypoint_number].Wp_Latitude);
                                                double? lng = Main.Wp_Convertlongitudetodegdecimal(dest[waypoint_number].Wp_Longitude);

                                                //max 6 decimals
                                                lng_lat_alt += Main.Wp_Convertlongitudetodegdecimal(dest[waypoint_number].Wp_Longitude);
                                                if (lng == Math.Truncate((double)lng))
                                                    lng_lat_alt += ".000000";
                                                lng_lat_alt += "," + Main.Wp_Convertlatitudetodegdecimal(dest[waypoint_number].Wp_Latitude);
                                                if (lat == Math.Truncate((double)lat))
                                                    lng_lat_alt += ".000000";
                                                lng_lat_alt += ",0 ";
                                            }


                                            writer.WriteLine(lng_lat_alt);

                                        }
                                        for (int i = 48; i <= 50; i++)
                                        {
                                            writer.WriteLine(Route_KML_template[i]);
                                        }
                                    }
                                }
                            }

                            for (int i = 51; i <= 52; i++)
                            {
                                writer.WriteLine(Route_KML_template[i]);
                            }
                            writer.Close();
                        }
                    }
                }
            }
        }

        public bool Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(int time)  // wait for COM port received anything funciton
        {
            DateTime StartTime;
            StartTime = System.DateTime.Now;
            StartTime = StartTime.AddMilliseconds(time);
            while (Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM == false)
            {
                if (System.DateTime.Now.CompareTo(StartTime) >= 0)
                    return false;
                Application.DoEvents();
            }
            return true;
        }

        private void timer_route(object sender, EventArgs e)
        {
            int count = 0;
            foreach(DataGridView grid in splitContainer1.Panel2.Controls)
            {
                count += grid.Rows.Count;
            }
            if (count >= 512)
                count = 512;
            routes_mem_progressBar.Value = count*100/512;
            
        }

        private void Route_read_WP_Click(object sender, EventArgs e)
        {
            if ((Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED) && (Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED))
            {
                int length;
                int ram_address;
 
                length = 17 + 2;  // O-2 for header, 3 for length and checksum
                ram_address = 0;

                Main.Stop_Timer3();
                byte[] array = new byte[length];
                array[0] = 0x26;                      // header
                array[1] = (byte)(length / 256);  // length msb
                array[2] = (byte)(length);           // length lsb
                array[3] = (byte)(ram_address / 256);  // msb ram_address
                array[4] = (byte)(ram_address);  // lsb ram_adress
                array[5] = 0xF2;                    // readmemory command byte
                array[6] = 0x00;                     // response
                array[7] = 0x0B;                     // Response Length (11)
                array[8] = 0x7F;                    // Response Mask
                array[9] = 0x09;  // // Source adress (PC), see the pdf - xlc RF Link
                array[10] = Main.CC2500_NS_DEVICE_ADDRESS;       // destination adress
                array[11] = 0xCD;                     // OP_CODE READ_MEMORY_ADRESS
                int data_base_address = 0x1000;

                array[12] = (byte)(data_base_address >> 16);    // the Lorvatra.Types.doesn't support uint, so we use int despite of the value may be negative
                array[13] = (byte)(data_base_address >> 8);
                array[14] = (byte)(data_base_address);
                int num_bytes = 1200;  // waypoint memory starts from 4096 (0x1000), 100 waypoints of 12 bytes
                array[15] = (byte)(num_bytes / 256);
                array[16] = (byte)(num_bytes % 256);
                ushort usCRC = 0xFFFF;
                for (byte i = 9; i <= 16; i++)    // only cells Radio PA 9 to 16 are included in the packet
                {
                    usCRC = Main.culCalcCRC(array[i], usCRC);
                }
                array[17] = (byte)(usCRC >> 8);      // need to send as High byte first
                array[18] = (byte)(usCRC);
                
                Main.COM_Port_Received_READ_MEMORY_ADRESS_FROM = false;

                Main.Rx_Retry = 6;
                while (Main.Check_Retry_Counter() == false)
                {
                    Main.NSCOMport_DiscardInBuffer();
                    Main.NSCOMport_DiscardOutBuffer();
                    Main.COM_Port_Send(array, length);

                    if (Main.Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM(500))
                    {
                        //we have  the data
                        for (int i = 0; i < num_bytes; i++)
                            Main.buffer_WP_Data_Received[i] = Main.RX_buffer[i + 4];

                        Main.NSCOMport_DiscardInBuffer();
                        Route_Update_WP();
                        break;
                    } // Check if we have received the packet from the device
                }// Tx retry  loop

                Main.Start_Timer3();
            }
        }

        private void Route_Update_WP()  // wp data from NS360
        {

            WPBindingSource_route.Clear();
            WP_bind.Clear();
            for (short wp = 0; wp < 100; wp++)
            {
                Lorvatra.Types.Waypoint element = new Lorvatra.Types.Waypoint();
                element.Wp_number = wp;
                WPBindingSource_route.Add(element);
                WP_bind.Add(element);
            }

            for (int i = 0; i < 100; i++)
            {
                double lat = buffer_WP_Data_Received_retreive_lat_long(i * 12);
                double lg = buffer_WP_Data_Received_retreive_lat_long(i * 12 + 4);
                string wp_name = buffer_WP_Data_Received_retreive_WPname(i * 12 + 8);
                Lorvatra.Types.Waypoint element = WPBindingSource_route[i] as Lorvatra.Types.Waypoint;
                element.Wp_Name = wp_name;
                
                element.Wp_Longitude = Wp_Convertfloatlongitudetostring(lg);
                element.Wp_Latitude = Wp_Convertfloatlatitudetostring(lat);
            }

            WPdataGridView_Route.Refresh();
        }
        public string Wp_Convertfloatlatitudetostring(double value)
        {
            string returnstr = "";
            if (value < 0)
            {

                returnstr += "S";
                value = Math.Abs(value);
            }
            else
                returnstr += "N";
            // convert into degree
            double temp = (double)Math.Truncate((double)value);
            returnstr = returnstr + temp + "°";
            value -= temp;
            value *= 100;
            // minutes
            value = Math.Round(value, 3);  // max 3 decimals
            if (value == (double)Math.Truncate((double)value))
                returnstr += value + ".000'";
            else
                returnstr += value + "'";



            return returnstr;
        }

        public string Wp_Convertfloatlongitudetostring(double value)
        {
            string returnstr = "";
            if (value < 0)
            {
                if (Language == "Francais")
                    returnstr += "O";
                else
                    returnstr += "W";
                value = Math.Abs(value);
            }
            else
                returnstr += "E";

            // convert into degree
            double temp = (double)Math.Truncate((double)value);
            returnstr = returnstr + temp + "°";
            value -= temp;
            value *= 100;
            // minutes
            value = Math.Round(value, 3);
            if (value == (double)Math.Truncate((double)value))
                returnstr += value + ".000'";
            else
                returnstr += value + "'";

            return returnstr;
        }

        private float buffer_WP_Data_Received_retreive_lat_long(int num)
        {

            return (float)((((Main.buffer_WP_Data_Received[num + 3] << 24 | Main.buffer_WP_Data_Received[num + 2] << 16) |
                            (Main.buffer_WP_Data_Received[num + 1] << 8) | Main.buffer_WP_Data_Received[num])) / 10000000.0);
        }

        private string buffer_WP_Data_Received_retreive_WPname(int num)
        {
            string returnstr = "";
            for (int i = 0; i < 3; i++)
            {
                char ch;
                ch = (char)Main.buffer_WP_Data_Received[num + i];
                if (ch >= 32 && ch <= 122)
                    returnstr += ch;
            }
            return returnstr;
        }

        private void Route_screen_shown(object sender, EventArgs e)
        {
            for(int j=0;j<WPdataGridView_Route.Columns.Count;j++)
            {
                for (int i = 0; i < WPdataGridView_Route.Rows.Count; i++)
                {
                    if (Language == "Francais")
                        WPdataGridView_Route[j, i].ToolTipText = "Glisser-deposer vers la route désirée (appuyer et maintenir le bouton gauche en déplacant la souris)";
                    else
                        WPdataGridView_Route[j, i].ToolTipText = "Drag and drop to the desired route number (keep left button pushed while moving the mouse)";
                }
            }
        }
    }
}
