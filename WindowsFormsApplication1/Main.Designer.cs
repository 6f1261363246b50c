using Lorvatra.Types;
using System;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;

namespace WindowsFormsApplication1
{
    partial class Main
    {
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ProgressBar progressBarWP;
        private System.Windows.Forms.BindingSource WPBindingSource;
        private System.Windows.Forms.ComboBox comboBoxWPspeed;
        private System.Windows.Forms.ComboBox comboBoxRoute;
        private System.Windows.Forms.ComboBox comboBoxBarGraph;
        private System.Windows.Forms.ComboBox comboBoxSLDExit;
        private System.Windows.Forms.ComboBox comboBoxTIMExit;
        private System.Windows.Forms.ComboBox comboBoxSLDOffset;
        private System.Windows.Forms.ComboBox comboBoxDevOffset;
        private System.Windows.Forms.ComboBox comboBoxMagVar;
        private System.Windows.Forms.ComboBox comboBoxWPheading;
        private System.Windows.Forms.ComboBox comboBoxWPdistance;
        private System.Windows.Forms.ComboBox comboBoxCalib;
        private System.Windows.Forms.ComboBox comboBoxLoggerGPS;
        private System.Windows.Forms.ComboBox comboBoxLoggerGPScondition;
        private System.Windows.Forms.ComboBox comboBoxMAGGPS_Head;
        private System.Windows.Forms.ProgressBar progressBarSetup;
        private System.Windows.Forms.Button button_RF_Tune;
        private System.Windows.Forms.ComboBox comboBoxWPDiffheading;
        private System.Windows.Forms.ComboBox comboBoxlabelTIMactivateSLD;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.Timer timer250ms;
        private System.Windows.Forms.TabPage tabPageWaypoints;
        private System.Windows.Forms.TabPage tabPageGPS;
        private System.Windows.Forms.TabPage tabPageSetup;
        private System.Windows.Forms.TabPage tabPageUpgrade;
        private System.Windows.Forms.TabPage tabPageAbout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelUSB_connectivity;
        private System.Windows.Forms.PictureBox pictureBoxantenna;
        private System.Windows.Forms.PictureBox pictureBoxRFsignal;
        private System.Windows.Forms.PictureBox pictureBoxdeviceID;
        private System.Windows.Forms.BindingNavigator WPbindingNavigator;
        private System.Windows.Forms.ToolStripButton bindingNavigatorAddNewItem;
        private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorDeleteItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripLabel bindingNavigatorPositionItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
        private System.Windows.Forms.DataGridView WPdataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.Button WP_readfromdevice_button;
        private System.Windows.Forms.Button WP_save_to_device_button;
        private System.Windows.Forms.Button WP_erase_WP_from_device_button;
        private System.Windows.Forms.Button buttonRoutes;
        private System.Windows.Forms.Button buttonEraseRoute;
        private System.Windows.Forms.Button WP_openfile_button;
        private System.Windows.Forms.Button WP_savetofile_button;
        private System.Windows.Forms.Button WP_print_button;
        private System.Windows.Forms.PrintDialog printDialogwp;
        private System.Windows.Forms.Button GPS_readdevice_button;
        private System.Windows.Forms.Button GPS_erasedevice_button;
        private System.Windows.Forms.Button GPS_openfile_button;
        private System.Windows.Forms.Button GPS_savetofile_button;
        private System.Windows.Forms.Button GPS_print_button;
        private System.Windows.Forms.Button GPS_exportgoogle_button;
        private System.Windows.Forms.Label Timezone_label;
        private System.Windows.Forms.ComboBox timezonecomboBox;
        private System.Windows.Forms.Label Altitude_label;
        private System.Windows.Forms.ComboBox altitudecomboBox;
        private System.Windows.Forms.Label Distance_label;
        private System.Windows.Forms.ComboBox distancecomboBox;
        private System.Windows.Forms.ProgressBar progressBarGPS;
        private System.Windows.Forms.TextBox textBoxGPS;
        private System.Windows.Forms.Label labelMAGVAR;
        private System.Windows.Forms.Label labelDEVOffset;
        private System.Windows.Forms.Label labelSLD;
        private System.Windows.Forms.Label labelTIMExit;
        private System.Windows.Forms.Label labelSLDExit;
        private System.Windows.Forms.Label labelTIMactivateSLD;
        private System.Windows.Forms.Label labelRoute;
        private System.Windows.Forms.Label labelBarGraph;
        private System.Windows.Forms.Label labelCalib;
        private System.Windows.Forms.Label labelLoggerGPS;
        private System.Windows.Forms.Label labelMAGGPS_Head;
        private System.Windows.Forms.GroupBox groupBoxWP;
        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.Label labelDiffHeading;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Label labelDistance;
        private System.Windows.Forms.Button buttonsetuploadfromdevice;
        private System.Windows.Forms.Button buttonsetupsavetodevice;
        private System.Windows.Forms.Label Device_upgrade_label1;
        private System.Windows.Forms.Label Device_upgrade_label2;
        private System.Windows.Forms.Label Device_upgrade_label3;
        private System.Windows.Forms.Label Device_upgrade_label4;
        private System.Windows.Forms.ComboBox comboBoxNMEA;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.LinkLabel linkLabel1;

        private static System.IO.Ports.SerialPort NSCOMport;
        private int previous_num_data_COMport;
        private int previous_header_received;
        private string Dongle_Firmware_version;
        private string Dongle_BL_version;
        private string NS_Device_ID;
        private string NS_Device_Boot_Loader_ID;
        private string NS_Device_Serial_Number;
        private UInt32 CRC_Received_NS_Device;
        private UInt32 CRC_Received_dongle;
        private volatile bool COM_Port_Received_Dongle_CRC_RQ;
        private volatile bool COM_Port_Received_NS360RC_PAGE_ERASE_RQ;
        private volatile bool COM_Port_Received_NS_Device_CRC_RQ;
        private volatile bool SEND_ID;
        private volatile bool PAIRING_REQUEST_REPLIED;
        private int PAIRING_REQUEST_Retry;
        private int BlueTooth_Retrial_CNT;
        private int COM_available_array_size;
        private int index_COM_available_array_size;
        private bool PORT_ALREADY_OPEN;
        private bool Updating_WP_List;
        private volatile bool exit_GUI;

        private const int FLASH_DATA_WP_START_ADDR = 0x1000;   // Waypoints, read address (sector 258 less 0x80000)
        private const int NS360RC_CRC_CHECK_RQ = 100;
        private const int NS_GET_ID = 0x21;
        private const int NS360RC_GET_SERIAL_NUMBER_RQ = 0x22;
        private const int NS360RC_PAGE_ERASE_RQ = 0x25;
        private const int READ_MEMORY_ADRESS_FROM = 0xCD;
        private const int WRITE_MEMORY_ADRESS_FROM = 0xCC;
        private const int GET_SOFT_DONGLE_BOOT_LOADER_VERSION = 0x1C;
        private const int SEND_NOW_TO_CC2500 = 0xF2;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer250ms = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.WPBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageWaypoints = new System.Windows.Forms.TabPage();
            this.tabPageGPS = new System.Windows.Forms.TabPage();
            this.tabPageSetup = new System.Windows.Forms.TabPage();
            this.tabPageUpgrade = new System.Windows.Forms.TabPage();
            this.tabPageAbout = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.labelUSB_connectivity = new System.Windows.Forms.Label();
            this.pictureBoxantenna = new System.Windows.Forms.PictureBox();
            this.pictureBoxRFsignal = new System.Windows.Forms.PictureBox();
            this.pictureBoxdeviceID = new System.Windows.Forms.PictureBox();
            this.WPbindingNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.WPdataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WP_readfromdevice_button = new System.Windows.Forms.Button();
            this.WP_save_to_device_button = new System.Windows.Forms.Button();
            this.WP_erase_WP_from_device_button = new System.Windows.Forms.Button();
            this.buttonRoutes = new System.Windows.Forms.Button();
            this.buttonEraseRoute = new System.Windows.Forms.Button();
            this.WP_openfile_button = new System.Windows.Forms.Button();
            this.WP_savetofile_button = new System.Windows.Forms.Button();
            this.WP_print_button = new System.Windows.Forms.Button();
            this.progressBarWP = new System.Windows.Forms.ProgressBar();
            this.printDialogwp = new System.Windows.Forms.PrintDialog();
            this.GPS_readdevice_button = new System.Windows.Forms.Button();
            this.GPS_erasedevice_button = new System.Windows.Forms.Button();
            this.GPS_openfile_button = new System.Windows.Forms.Button();
            this.GPS_savetofile_button = new System.Windows.Forms.Button();
            this.GPS_print_button = new System.Windows.Forms.Button();
            this.GPS_exportgoogle_button = new System.Windows.Forms.Button();
            this.Timezone_label = new System.Windows.Forms.Label();
            this.timezonecomboBox = new System.Windows.Forms.ComboBox();
            this.Altitude_label = new System.Windows.Forms.Label();
            this.altitudecomboBox = new System.Windows.Forms.ComboBox();
            this.Distance_label = new System.Windows.Forms.Label();
            this.distancecomboBox = new System.Windows.Forms.ComboBox();
            this.progressBarGPS = new System.Windows.Forms.ProgressBar();
            this.textBoxGPS = new System.Windows.Forms.TextBox();
            this.labelMAGVAR = new System.Windows.Forms.Label();
            this.comboBoxMagVar = new System.Windows.Forms.ComboBox();
            this.labelDEVOffset = new System.Windows.Forms.Label();
            this.comboBoxDevOffset = new System.Windows.Forms.ComboBox();
            this.labelSLD = new System.Windows.Forms.Label();
            this.comboBoxSLDOffset = new System.Windows.Forms.ComboBox();
            this.labelTIMExit = new System.Windows.Forms.Label();
            this.comboBoxTIMExit = new System.Windows.Forms.ComboBox();
            this.labelSLDExit = new System.Windows.Forms.Label();
            this.comboBoxSLDExit = new System.Windows.Forms.ComboBox();
            this.labelTIMactivateSLD = new System.Windows.Forms.Label();
            this.comboBoxlabelTIMactivateSLD = new System.Windows.Forms.ComboBox();
            this.labelRoute = new System.Windows.Forms.Label();
            this.comboBoxRoute = new System.Windows.Forms.ComboBox();
            this.labelBarGraph = new System.Windows.Forms.Label();
            this.comboBoxBarGraph = new System.Windows.Forms.ComboBox();
            this.labelCalib = new System.Windows.Forms.Label();
            this.comboBoxCalib = new System.Windows.Forms.ComboBox();
            this.labelLoggerGPS = new System.Windows.Forms.Label();
            this.comboBoxLoggerGPS = new System.Windows.Forms.ComboBox();
            this.comboBoxLoggerGPScondition = new System.Windows.Forms.ComboBox();
            this.labelMAGGPS_Head = new System.Windows.Forms.Label();
            this.comboBoxMAGGPS_Head = new System.Windows.Forms.ComboBox();
            this.groupBoxWP = new System.Windows.Forms.GroupBox();
            this.labelHeading = new System.Windows.Forms.Label();
            this.comboBoxWPheading = new System.Windows.Forms.ComboBox();
            this.labelDiffHeading = new System.Windows.Forms.Label();
            this.comboBoxWPDiffheading = new System.Windows.Forms.ComboBox();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.comboBoxWPspeed = new System.Windows.Forms.ComboBox();
            this.labelDistance = new System.Windows.Forms.Label();
            this.comboBoxWPdistance = new System.Windows.Forms.ComboBox();
            this.buttonsetuploadfromdevice = new System.Windows.Forms.Button();
            this.buttonsetupsavetodevice = new System.Windows.Forms.Button();
            this.button_RF_Tune = new System.Windows.Forms.Button();
            this.progressBarSetup = new System.Windows.Forms.ProgressBar();
            this.Device_upgrade_label1 = new System.Windows.Forms.Label();
            this.Device_upgrade_label2 = new System.Windows.Forms.Label();
            this.comboBoxNMEA = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.Device_upgrade_label3 = new System.Windows.Forms.Label();
            this.Device_upgrade_label4 = new System.Windows.Forms.Label();
            this.button13 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.WPBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WPbindingNavigator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WPdataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.helpToolStripMenuItem });
            this.menuStrip1.Name = "menuStrip1";
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "Online manual";
            // 
            // timer250ms
            // 
            this.timer250ms.Enabled = true;
            this.timer250ms.Interval = 250;
            this.timer250ms.Tick += new System.EventHandler(this.timer_250ms_event);
            // 
            // WPBindingSource
            // 
            this.WPBindingSource.DataSource = typeof(Lorvatra.Types.Waypoint);
            this.WPBindingSource.CurrentItemChanged += new System.EventHandler(this.WPBindingSource_CurrentItemChanged);
            this.WPBindingSource.DataError += new System.Windows.Forms.BindingManagerDataErrorEventHandler(this.WPBindingSource_DataError);
            // 
            // connection state
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(560, 32);
            this.label1.Name = "label1";
            this.label1.Text = "Bluetooth";
            this.pictureBoxantenna.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxantenna.Location = new System.Drawing.Point(625, 28);
            this.pictureBoxantenna.Name = "pictureBoxantenna";
            this.pictureBoxantenna.Size = new System.Drawing.Size(24, 24);
            this.labelUSB_connectivity.AutoSize = true;
            this.labelUSB_connectivity.Location = new System.Drawing.Point(660, 32);
            this.labelUSB_connectivity.Name = "labelUSB_connectivity";
            this.labelUSB_connectivity.Text = "Disconnected";
            this.pictureBoxRFsignal.Location = new System.Drawing.Point(770, 28);
            this.pictureBoxRFsignal.Name = "pictureBoxRFsignal";
            this.pictureBoxRFsignal.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxdeviceID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxdeviceID.Location = new System.Drawing.Point(810, 28);
            this.pictureBoxdeviceID.Name = "pictureBoxdeviceID";
            this.pictureBoxdeviceID.Size = new System.Drawing.Size(60, 24);
            this.pictureBoxdeviceID.Visible = false;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageWaypoints);
            this.tabControl.Controls.Add(this.tabPageGPS);
            this.tabControl.Controls.Add(this.tabPageSetup);
            this.tabControl.Controls.Add(this.tabPageUpgrade);
            this.tabControl.Controls.Add(this.tabPageAbout);
            this.tabControl.Location = new System.Drawing.Point(0, 58);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(884, 560);
            // 
            // tabPageWaypoints
            // 
            this.tabPageWaypoints.Controls.Add(this.WPdataGridView);
            this.tabPageWaypoints.Controls.Add(this.WPbindingNavigator);
            this.tabPageWaypoints.Controls.Add(this.WP_readfromdevice_button);
            this.tabPageWaypoints.Controls.Add(this.WP_save_to_device_button);
            this.tabPageWaypoints.Controls.Add(this.WP_erase_WP_from_device_button);
            this.tabPageWaypoints.Controls.Add(this.buttonRoutes);
            this.tabPageWaypoints.Controls.Add(this.buttonEraseRoute);
            this.tabPageWaypoints.Controls.Add(this.WP_openfile_button);
            this.tabPageWaypoints.Controls.Add(this.WP_savetofile_button);
            this.tabPageWaypoints.Controls.Add(this.WP_print_button);
            this.tabPageWaypoints.Controls.Add(this.progressBarWP);
            this.tabPageWaypoints.Name = "tabPageWaypoints";
            this.tabPageWaypoints.Text = "Waypoints";
            // 
            // WPbindingNavigator
            // 
            this.WPbindingNavigator.BindingSource = this.WPBindingSource;
            this.WPbindingNavigator.CountItem = this.bindingNavigatorCountItem;
            this.WPbindingNavigator.DeleteItem = this.bindingNavigatorDeleteItem;
            this.WPbindingNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem});
            this.WPbindingNavigator.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.WPbindingNavigator.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.WPbindingNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.WPbindingNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.WPbindingNavigator.Name = "WPbindingNavigator";
            this.WPbindingNavigator.PositionItem = this.bindingNavigatorPositionItem;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            this.bindingNavigatorAddNewItem.Text = "+";
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNew);
            this.bindingNavigatorAddNewItem.Click += new System.EventHandler(this.bindingNavigatorAddNewItem_Click);
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            this.bindingNavigatorCountItem.Text = "/ {0}";
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            this.bindingNavigatorDeleteItem.Text = "X";
            this.bindingNavigatorDeleteItem.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            this.bindingNavigatorMoveFirstItem.Text = "|<";
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            this.bindingNavigatorMovePreviousItem.Text = "<";
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            this.bindingNavigatorPositionItem.Size = new System.Drawing.Size(50, 23);
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            this.bindingNavigatorMoveNextItem.Text = ">";
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            this.bindingNavigatorMoveLastItem.Text = ">|";
            // 
            // WPdataGridView
            // 
            this.WPdataGridView.AllowUserToAddRows = false;
            this.WPdataGridView.AllowUserToDeleteRows = false;
            this.WPdataGridView.AutoGenerateColumns = false;
            this.WPdataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8});
            this.WPdataGridView.DataSource = this.WPBindingSource;
            this.WPdataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.WPBindingSource_CurrentItemChanged);
            this.WPdataGridView.Location = new System.Drawing.Point(6, 32);
            this.WPdataGridView.Name = "WPdataGridView";
            this.WPdataGridView.Size = new System.Drawing.Size(520, 490);
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Wp_number";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 110;
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Wp_Name";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Width = 110;
            this.dataGridViewTextBoxColumn7.DataPropertyName = "Wp_Longitude";
            this.dataGridViewTextBoxColumn7.HeaderText = "Longitude";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 125;
            this.dataGridViewTextBoxColumn8.DataPropertyName = "Wp_Latitude";
            this.dataGridViewTextBoxColumn8.HeaderText = "Latitude";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 125;
            // 
            // waypoint buttons
            // 
            this.WP_readfromdevice_button.Location = new System.Drawing.Point(540, 32);
            this.WP_readfromdevice_button.Name = "WP_readfromdevice_button";
            this.WP_readfromdevice_button.Size = new System.Drawing.Size(330, 35);
            this.WP_readfromdevice_button.Click += new System.EventHandler(this.Button_ReadWPfromdevice);
            this.WP_save_to_device_button.Location = new System.Drawing.Point(540, 72);
            this.WP_save_to_device_button.Name = "WP_save_to_device_button";
            this.WP_save_to_device_button.Size = new System.Drawing.Size(330, 35);
            this.WP_save_to_device_button.Click += new System.EventHandler(this.Button_SaveWPtodevice);
            this.WP_erase_WP_from_device_button.Location = new System.Drawing.Point(540, 112);
            this.WP_erase_WP_from_device_button.Name = "WP_erase_WP_from_device_button";
            this.WP_erase_WP_from_device_button.Size = new System.Drawing.Size(330, 35);
            this.WP_erase_WP_from_device_button.Click += new System.EventHandler(this.Button_Erase_WP);
            this.buttonRoutes.Location = new System.Drawing.Point(540, 162);
            this.buttonRoutes.Name = "buttonRoutes";
            this.buttonRoutes.Size = new System.Drawing.Size(160, 35);
            this.buttonRoutes.Text = "Routes";
            this.buttonRoutes.Click += new System.EventHandler(this.Routes_Button_click);
            this.buttonEraseRoute.Location = new System.Drawing.Point(710, 162);
            this.buttonEraseRoute.Name = "buttonEraseRoute";
            this.buttonEraseRoute.Size = new System.Drawing.Size(160, 35);
            this.buttonEraseRoute.Text = "Erase routes";
            this.buttonEraseRoute.Click += new System.EventHandler(this.Button_Erase_Route);
            this.WP_openfile_button.Location = new System.Drawing.Point(540, 212);
            this.WP_openfile_button.Name = "WP_openfile_button";
            this.WP_openfile_button.Size = new System.Drawing.Size(330, 35);
            this.WP_openfile_button.Click += new System.EventHandler(this.buttonWPopenfile);
            this.WP_savetofile_button.Location = new System.Drawing.Point(540, 252);
            this.WP_savetofile_button.Name = "WP_savetofile_button";
            this.WP_savetofile_button.Size = new System.Drawing.Size(330, 35);
            this.WP_savetofile_button.Click += new System.EventHandler(this.buttonWPsavetofile);
            this.WP_print_button.Location = new System.Drawing.Point(540, 292);
            this.WP_print_button.Name = "WP_print_button";
            this.WP_print_button.Size = new System.Drawing.Size(330, 35);
            this.WP_print_button.Click += new System.EventHandler(this.Print_waypoints);
            this.progressBarWP.Location = new System.Drawing.Point(540, 342);
            this.progressBarWP.Name = "progressBarWP";
            this.progressBarWP.Size = new System.Drawing.Size(330, 20);
            this.progressBarWP.Visible = false;
            // 
            // tabPageGPS
            // 
            this.tabPageGPS.Controls.Add(this.GPS_readdevice_button);
            this.tabPageGPS.Controls.Add(this.GPS_erasedevice_button);
            this.tabPageGPS.Controls.Add(this.GPS_openfile_button);
            this.tabPageGPS.Controls.Add(this.GPS_savetofile_button);
            this.tabPageGPS.Controls.Add(this.GPS_print_button);
            this.tabPageGPS.Controls.Add(this.GPS_exportgoogle_button);
            this.tabPageGPS.Controls.Add(this.Timezone_label);
            this.tabPageGPS.Controls.Add(this.timezonecomboBox);
            this.tabPageGPS.Controls.Add(this.Altitude_label);
            this.tabPageGPS.Controls.Add(this.altitudecomboBox);
            this.tabPageGPS.Controls.Add(this.Distance_label);
            this.tabPageGPS.Controls.Add(this.distancecomboBox);
            this.tabPageGPS.Controls.Add(this.progressBarGPS);
            this.tabPageGPS.Controls.Add(this.textBoxGPS);
            this.tabPageGPS.Name = "tabPageGPS";
            this.tabPageGPS.Text = "GPS Data";
            this.GPS_readdevice_button.Location = new System.Drawing.Point(6, 6);
            this.GPS_readdevice_button.Name = "GPS_readdevice_button";
            this.GPS_readdevice_button.Size = new System.Drawing.Size(280, 35);
            this.GPS_erasedevice_button.Location = new System.Drawing.Point(292, 6);
            this.GPS_erasedevice_button.Name = "GPS_erasedevice_button";
            this.GPS_erasedevice_button.Size = new System.Drawing.Size(280, 35);
            this.GPS_openfile_button.Location = new System.Drawing.Point(578, 6);
            this.GPS_openfile_button.Name = "GPS_openfile_button";
            this.GPS_openfile_button.Size = new System.Drawing.Size(140, 35);
            this.GPS_openfile_button.Click += new System.EventHandler(this.buttonGPSopenfile);
            this.GPS_savetofile_button.Location = new System.Drawing.Point(724, 6);
            this.GPS_savetofile_button.Name = "GPS_savetofile_button";
            this.GPS_savetofile_button.Size = new System.Drawing.Size(140, 35);
            this.GPS_savetofile_button.Click += new System.EventHandler(this.buttongpssavetofile);
            this.GPS_print_button.Location = new System.Drawing.Point(6, 47);
            this.GPS_print_button.Name = "GPS_print_button";
            this.GPS_print_button.Size = new System.Drawing.Size(120, 30);
            this.GPS_exportgoogle_button.Location = new System.Drawing.Point(132, 47);
            this.GPS_exportgoogle_button.Name = "GPS_exportgoogle_button";
            this.GPS_exportgoogle_button.Size = new System.Drawing.Size(120, 30);
            this.GPS_exportgoogle_button.Click += new System.EventHandler(this.GPS_Export);
            this.Timezone_label.AutoSize = true;
            this.Timezone_label.Location = new System.Drawing.Point(290, 54);
            this.Timezone_label.Name = "Timezone_label";
            this.timezonecomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            for (int i = -24; i <= 28; i++)
            {
                this.timezonecomboBox.Items.Add((i < 0 ? "-" : "+") + (System.Math.Abs(i) / 2) + "h" + (i % 2 == 0 ? "00" : "30"));
            }
            this.timezonecomboBox.Location = new System.Drawing.Point(385, 50);
            this.timezonecomboBox.Name = "timezonecomboBox";
            this.timezonecomboBox.Size = new System.Drawing.Size(75, 21);
            this.timezonecomboBox.SelectedIndexChanged += new System.EventHandler(this.timezonecomboBox_SelectedIndexChanged);
            this.Altitude_label.AutoSize = true;
            this.Altitude_label.Location = new System.Drawing.Point(475, 54);
            this.Altitude_label.Name = "Altitude_label";
            this.altitudecomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.altitudecomboBox.Items.AddRange(this.item_altitude_english);
            this.altitudecomboBox.Location = new System.Drawing.Point(535, 50);
            this.altitudecomboBox.Name = "altitudecomboBox";
            this.altitudecomboBox.Size = new System.Drawing.Size(90, 21);
            this.altitudecomboBox.SelectedIndexChanged += new System.EventHandler(this.AltitudecomboBox_SelectedIndexChanged);
            this.Distance_label.AutoSize = true;
            this.Distance_label.Location = new System.Drawing.Point(640, 54);
            this.Distance_label.Name = "Distance_label";
            this.distancecomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.distancecomboBox.Items.AddRange(this.item_distance_english);
            this.distancecomboBox.Location = new System.Drawing.Point(705, 50);
            this.distancecomboBox.Name = "distancecomboBox";
            this.distancecomboBox.Size = new System.Drawing.Size(130, 21);
            this.distancecomboBox.SelectedIndexChanged += new System.EventHandler(this.DistancecomboBox_SelectedValueChanged);
            this.progressBarGPS.Location = new System.Drawing.Point(6, 82);
            this.progressBarGPS.Name = "progressBarGPS";
            this.progressBarGPS.Size = new System.Drawing.Size(858, 10);
            this.progressBarGPS.Visible = false;
            this.textBoxGPS.Location = new System.Drawing.Point(6, 96);
            this.textBoxGPS.Multiline = true;
            this.textBoxGPS.Name = "textBoxGPS";
            this.textBoxGPS.ReadOnly = true;
            this.textBoxGPS.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxGPS.Size = new System.Drawing.Size(858, 430);
            this.textBoxGPS.WordWrap = false;
            // 
            // tabPageSetup
            // 
            this.tabPageSetup.Controls.Add(this.labelMAGVAR);
            this.tabPageSetup.Controls.Add(this.comboBoxMagVar);
            this.tabPageSetup.Controls.Add(this.labelDEVOffset);
            this.tabPageSetup.Controls.Add(this.comboBoxDevOffset);
            this.tabPageSetup.Controls.Add(this.labelSLD);
            this.tabPageSetup.Controls.Add(this.comboBoxSLDOffset);
            this.tabPageSetup.Controls.Add(this.labelTIMExit);
            this.tabPageSetup.Controls.Add(this.comboBoxTIMExit);
            this.tabPageSetup.Controls.Add(this.labelSLDExit);
            this.tabPageSetup.Controls.Add(this.comboBoxSLDExit);
            this.tabPageSetup.Controls.Add(this.labelTIMactivateSLD);
            this.tabPageSetup.Controls.Add(this.comboBoxlabelTIMactivateSLD);
            this.tabPageSetup.Controls.Add(this.labelRoute);
            this.tabPageSetup.Controls.Add(this.comboBoxRoute);
            this.tabPageSetup.Controls.Add(this.labelBarGraph);
            this.tabPageSetup.Controls.Add(this.comboBoxBarGraph);
            this.tabPageSetup.Controls.Add(this.labelCalib);
            this.tabPageSetup.Controls.Add(this.comboBoxCalib);
            this.tabPageSetup.Controls.Add(this.labelLoggerGPS);
            this.tabPageSetup.Controls.Add(this.comboBoxLoggerGPS);
            this.tabPageSetup.Controls.Add(this.comboBoxLoggerGPScondition);
            this.tabPageSetup.Controls.Add(this.labelMAGGPS_Head);
            this.tabPageSetup.Controls.Add(this.comboBoxMAGGPS_Head);
            this.tabPageSetup.Controls.Add(this.groupBoxWP);
            this.tabPageSetup.Controls.Add(this.buttonsetuploadfromdevice);
            this.tabPageSetup.Controls.Add(this.buttonsetupsavetodevice);
            this.tabPageSetup.Controls.Add(this.button_RF_Tune);
            this.tabPageSetup.Controls.Add(this.progressBarSetup);
            this.tabPageSetup.Name = "tabPageSetup";
            this.tabPageSetup.Text = "NS360 Pocket V2 Setup";
            System.Windows.Forms.Label[] setup_labels = { this.labelMAGVAR, this.labelDEVOffset, this.labelSLD, this.labelTIMExit, this.labelSLDExit, this.labelTIMactivateSLD, this.labelRoute, this.labelBarGraph, this.labelCalib, this.labelLoggerGPS, null, this.labelMAGGPS_Head };
            System.Windows.Forms.ComboBox[] setup_boxes = { this.comboBoxMagVar, this.comboBoxDevOffset, this.comboBoxSLDOffset, this.comboBoxTIMExit, this.comboBoxSLDExit, this.comboBoxlabelTIMactivateSLD, this.comboBoxRoute, this.comboBoxBarGraph, this.comboBoxCalib, this.comboBoxLoggerGPS, this.comboBoxLoggerGPScondition, this.comboBoxMAGGPS_Head };
            for (int i = 0; i < setup_boxes.Length; i++)
            {
                if (setup_labels[i] != null)
                {
                    setup_labels[i].AutoSize = true;
                    setup_labels[i].Location = new System.Drawing.Point(6, 14 + 32 * i);
                }
                setup_boxes[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                setup_boxes[i].Location = new System.Drawing.Point(300, 10 + 32 * i);
                setup_boxes[i].Size = new System.Drawing.Size(300, 21);
            }
            this.comboBoxlabelTIMactivateSLD.Items.AddRange(new object[] { "Disabled", "Enabled" });
            this.comboBoxCalib.Items.AddRange(new object[] { "Default LORVATRA calibration", "Launch user calibration at next power on" });
            this.groupBoxWP.Controls.Add(this.labelHeading);
            this.groupBoxWP.Controls.Add(this.comboBoxWPheading);
            this.groupBoxWP.Controls.Add(this.labelDiffHeading);
            this.groupBoxWP.Controls.Add(this.comboBoxWPDiffheading);
            this.groupBoxWP.Controls.Add(this.labelSpeed);
            this.groupBoxWP.Controls.Add(this.comboBoxWPspeed);
            this.groupBoxWP.Controls.Add(this.labelDistance);
            this.groupBoxWP.Controls.Add(this.comboBoxWPdistance);
            this.groupBoxWP.Location = new System.Drawing.Point(620, 6);
            this.groupBoxWP.Name = "groupBoxWP";
            this.groupBoxWP.Size = new System.Drawing.Size(250, 160);
            System.Windows.Forms.Label[] wp_labels = { this.labelHeading, this.labelDiffHeading, this.labelSpeed, this.labelDistance };
            System.Windows.Forms.ComboBox[] wp_boxes = { this.comboBoxWPheading, this.comboBoxWPDiffheading, this.comboBoxWPspeed, this.comboBoxWPdistance };
            for (int i = 0; i < wp_boxes.Length; i++)
            {
                wp_labels[i].AutoSize = true;
                wp_labels[i].Location = new System.Drawing.Point(8, 28 + 32 * i);
                wp_boxes[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                wp_boxes[i].Location = new System.Drawing.Point(120, 24 + 32 * i);
                wp_boxes[i].Size = new System.Drawing.Size(110, 21);
            }
            this.buttonsetuploadfromdevice.Location = new System.Drawing.Point(6, 400);
            this.buttonsetuploadfromdevice.Name = "buttonsetuploadfromdevice";
            this.buttonsetuploadfromdevice.Size = new System.Drawing.Size(290, 35);
            this.buttonsetuploadfromdevice.Click += new System.EventHandler(this.setuploadfromdevice);
            this.buttonsetupsavetodevice.Location = new System.Drawing.Point(310, 400);
            this.buttonsetupsavetodevice.Name = "buttonsetupsavetodevice";
            this.buttonsetupsavetodevice.Size = new System.Drawing.Size(290, 35);
            this.buttonsetupsavetodevice.Click += new System.EventHandler(this.setupsavetodevice);
            this.button_RF_Tune.Location = new System.Drawing.Point(620, 400);
            this.button_RF_Tune.Name = "button_RF_Tune";
            this.button_RF_Tune.Size = new System.Drawing.Size(250, 35);
            this.button_RF_Tune.Text = "RF tune";
            this.button_RF_Tune.Visible = false;
            this.button_RF_Tune.Click += new System.EventHandler(this.Click_RF);
            this.progressBarSetup.Location = new System.Drawing.Point(6, 450);
            this.progressBarSetup.Name = "progressBarSetup";
            this.progressBarSetup.Size = new System.Drawing.Size(864, 20);
            this.progressBarSetup.Visible = false;
            // 
            // tabPageUpgrade
            // 
            this.tabPageUpgrade.Controls.Add(this.Device_upgrade_label1);
            this.tabPageUpgrade.Controls.Add(this.Device_upgrade_label2);
            this.tabPageUpgrade.Controls.Add(this.comboBoxNMEA);
            this.tabPageUpgrade.Controls.Add(this.button1);
            this.tabPageUpgrade.Controls.Add(this.Device_upgrade_label3);
            this.tabPageUpgrade.Controls.Add(this.Device_upgrade_label4);
            this.tabPageUpgrade.Controls.Add(this.button13);
            this.tabPageUpgrade.Name = "tabPageUpgrade";
            this.tabPageUpgrade.Text = "Device upgrade";
            this.Device_upgrade_label1.AutoSize = true;
            this.Device_upgrade_label1.Location = new System.Drawing.Point(6, 14);
            this.Device_upgrade_label1.Name = "Device_upgrade_label1";
            this.Device_upgrade_label2.AutoSize = true;
            this.Device_upgrade_label2.Location = new System.Drawing.Point(220, 14);
            this.Device_upgrade_label2.Name = "Device_upgrade_label2";
            this.Device_upgrade_label2.Text = "Disconnected";
            this.comboBoxNMEA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            for (int i = 1; i <= 16; i++)
            {
                this.comboBoxNMEA.Items.Add("NMEA " + i);
            }
            this.comboBoxNMEA.Location = new System.Drawing.Point(420, 10);
            this.comboBoxNMEA.Name = "comboBoxNMEA";
            this.comboBoxNMEA.Size = new System.Drawing.Size(100, 21);
            this.button1.Location = new System.Drawing.Point(6, 44);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(350, 35);
            this.Device_upgrade_label3.AutoSize = true;
            this.Device_upgrade_label3.Location = new System.Drawing.Point(6, 110);
            this.Device_upgrade_label3.Name = "Device_upgrade_label3";
            this.Device_upgrade_label4.AutoSize = true;
            this.Device_upgrade_label4.Location = new System.Drawing.Point(220, 110);
            this.Device_upgrade_label4.Name = "Device_upgrade_label4";
            this.Device_upgrade_label4.Text = "Disconnected";
            this.button13.Location = new System.Drawing.Point(6, 140);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(350, 35);
            // 
            // tabPageAbout
            // 
            this.tabPageAbout.Controls.Add(this.label5);
            this.tabPageAbout.Controls.Add(this.label6);
            this.tabPageAbout.Controls.Add(this.button2);
            this.tabPageAbout.Controls.Add(this.linkLabel1);
            this.tabPageAbout.Name = "tabPageAbout";
            this.tabPageAbout.Text = "About & registration";
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 14);
            this.label5.Name = "label5";
            this.label5.Text = "LORVATRA wireless manager for the NS360 Pocket V2";
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 14);
            this.label6.Name = "label6";
            this.label6.Text = "Gestionnaire sans fil LORVATRA du NS360 Pocket V2";
            this.button2.Location = new System.Drawing.Point(6, 50);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(300, 35);
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(6, 100);
            this.linkLabel1.Name = "linkLabel1";
            // 
            // Main
            // 
            this.ClientSize = new System.Drawing.Size(884, 620);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBoxantenna);
            this.Controls.Add(this.labelUSB_connectivity);
            this.Controls.Add(this.pictureBoxRFsignal);
            this.Controls.Add(this.pictureBoxdeviceID);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.Text = "LORVATRA Wireless Manager";
            this.Load += new System.EventHandler(this.Startup);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Close_application);
            ((System.ComponentModel.ISupportInitialize)(this.WPBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WPbindingNavigator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WPdataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        private bool PAIRING_RF_TUNE;
        private const int EEPROM_WRITE_WP_START_ADDR = 258 * 2048;       // Waypoints start address, sector 258
        private const int EEPROM_ADD_Route_WP_Threshold = 132;           // 0x84
        private const int EEPROM_ADD_WAYPOINT_TIME_DISP_SPEED = 135;
        private const int EEPROM_ADD_MAG_GPS_HEADING = 150;
        private int RSSI_Level;
        private const int FrequencySynthControl0 = 0x0C;

        private void Button_SaveWPtodevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                int Number_Of_WP = this.WPBindingSource.Count;
                int x;
                int y;

                byte[] temp = new byte[1500];

                Stop_Timer3();

                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                for (x = 0; x < Number_Of_WP && x < 100; x++)
                {
                    double? lon;
                    double? lat;
                    lat = Wp_Convertlatitudetodegdecimal((this.WPBindingSource[x] as Waypoint).Wp_Latitude) * 10;
                    lon = Wp_Convertlongitudetodegdecimal((this.WPBindingSource[x] as Waypoint).Wp_Longitude) * 10;
                    if (lat == null) lat = 0;
                    if (lon == null) lon = 0;
                    temp[12 * x + 0] = (byte)(int)(lat * 1000000);
                    temp[12 * x + 1] = (byte)((int)(lat * 1000000) >> 8);
                    temp[12 * x + 2] = (byte)((int)(lat * 1000000) >> 16);
                    temp[12 * x + 3] = (byte)((int)(lat * 1000000) >> 24);
                    temp[12 * x + 4] = (byte)(int)(lon * 1000000);
                    temp[12 * x + 5] = (byte)((int)(lon * 1000000) >> 8);
                    temp[12 * x + 6] = (byte)((int)(lon * 1000000) >> 16);
                    temp[12 * x + 7] = (byte)((int)(lon * 1000000) >> 24);
                    for (y = 0; y < ((this.WPBindingSource[x] as Waypoint).Wp_Name.Length) && (y < 3); y++)
                        temp[8 + y + 12 * x] += (byte)(((this.WPBindingSource[x] as Waypoint).Wp_Name.ToCharArray())[y]);
                }
                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                } while ((Check_Retry_Counter() == false) && (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false));
                progressBarWP.Visible = false;
                NSCOMport_DiscardInBuffer();
                Start_Timer3();
            }
        }

        private void Button_Erase_WP(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                if (param_user.language == "Francais")
                    result = MessageBox.Show("Etes vous sûr?", "Confirmation effacement des Waypoints", buttons);
                else
                    result = MessageBox.Show("Are you sure?", "Waypoints data erase confirmation", buttons);
                if (result == DialogResult.No) return;

                Stop_Timer3();
                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                byte[] temp = new byte[1200];
                for (int i = 0; i < 1200; i++) temp[i] = 0;
                for (int i = 8; i < 1200; i += 12) temp[i] = 45;
                for (int i = 9; i < 1200; i += 12) temp[i] = 45;
                for (int i = 10; i < 1200; i += 12) temp[i] = 45;
                for (int i = 11; i < 1200; i += 12) temp[i] = 45;
                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                    if (Check_Retry_Counter() == false)
                    {
                        if (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false) continue;
                        NSCOMport_DiscardOutBuffer();
                        progressBarWP.Value = 100;
                        Wait_ms(200);
                    }
                    break;
                } while (true);
                progressBarWP.Visible = false;
                NSCOMport_DiscardInBuffer();
                Start_Timer3();
            }
        }

        private void Routes_Button_click(System.Object sender, System.EventArgs e)
        {
            if (WPBindingSource.Count == 100)
            {
                if (Routes_screen_is_displayed == false)
                {
                    Routes_screen Routes1 = new Routes_screen(WPBindingSource, param_user.language);
                    Routes_screen Routes = new Routes_screen(WPBindingSource, param_user.language);
                    Routes_screen_is_displayed = true;
                    Routes.ShowDialog();
                }
            }
            else
            {
                if (param_user.language == "Francais")
                    MessageBox.Show("Charger les Waypoints");
                else
                    MessageBox.Show("Load Waypoints first");
            }
        }

        private void Button_Erase_Route(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                if (param_user.language == "Francais")
                    result = MessageBox.Show("Etes vous sûr?", "Confirmation effacement des Waypoints", buttons);
                else
                    result = MessageBox.Show("Are you sure?", "Waypoints data erase confirmation", buttons);
                if (result == DialogResult.No) return;

                Stop_Timer3();
                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                byte[] temp = new byte[1200];
                for (int i = 0; i < 1200; i++) temp[i] = 0;
                for (int i = 8; i < 1200; i += 12) temp[i] = 78;//"N"
                for (int i = 9; i < 1200; i += 12) temp[i] = 101;//"e"
                for (int i = 10; i < 1200; i += 12) temp[i] = 119;//"w"
                Main.Rx_Retry = 6;
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                } while ((Check_Retry_Counter() == false) && (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false));
                NSCOMport_DiscardInBuffer();
                NSCOMport_DiscardOutBuffer();
                progressBarWP.Value = 100;
                Wait_ms(200);
                progressBarWP.Visible = false;
                Start_Timer3();
            }
        }

        private void setupsavetodevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                Stop_Timer3();
                progressBarSetup.Value = 0;
                progressBarSetup.Visible = true;

                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;

                byte[] temp = new byte[19];
                if (this.comboBoxRoute.SelectedIndex == 0) { temp[0] = 50; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 1) { temp[0] = 100; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 2) { temp[0] = 150; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 3) { temp[0] = 200; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 4) { temp[0] = 250; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 5) { temp[0] = 44; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 6) { temp[0] = 94; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 7) { temp[0] = 144; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 8) { temp[0] = 194; temp[1] = 1; }
                else { temp[0] = 244; temp[1] = 1; }

                temp[2] = Convert.ToByte(this.comboBoxWPheading.SelectedIndex);
                temp[3] = Convert.ToByte(this.comboBoxWPspeed.SelectedIndex);
                temp[4] = Convert.ToByte(this.comboBoxWPdistance.SelectedIndex);

                if (this.comboBoxCalib.SelectedIndex == 2)
                {
                    temp[5] = 2;
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result;
                    if (param_user.language == "Francais")
                    {
                        result = MessageBox.Show("Le calibrage manuel du compas doit avoir été préalablement fait. Continuer?", "Confirmation", buttons);
                    }
                    else
                    {
                        result = MessageBox.Show("The manual calibration of the compass must have been previously done. Continue?", "Confirmation", buttons);
                    }
                    if (result == DialogResult.No)
                    {
                        progressBarSetup.Visible = false;
                        Start_Timer3();
                        return;
                    }
                }
                else if (this.comboBoxCalib.SelectedIndex == 1) temp[5] = 1;
                else temp[5] = 0;


                temp[6] = Convert.ToByte(this.comboBoxWPDiffheading.SelectedIndex);
                temp[7] = Convert.ToByte(this.comboBoxLoggerGPS.SelectedIndex + 1);
                temp[8] = Convert.ToByte(this.comboBoxLoggerGPScondition.SelectedIndex);
                temp[9] = (byte)((this.comboBoxMagVar.SelectedIndex + 45) % 256);
                temp[10] = (byte)((this.comboBoxMagVar.SelectedIndex + 45) / 256);
                temp[11] = (byte)(this.comboBoxDevOffset.SelectedIndex - 179);
                temp[12] = (byte)((ushort)(this.comboBoxDevOffset.SelectedIndex - 179) / 256);
                temp[13] = (byte)((this.comboBoxSLDOffset.SelectedIndex) % 256);
                temp[14] = (byte)((this.comboBoxSLDOffset.SelectedIndex) / 256);
                temp[15] = Convert.ToByte(this.comboBoxTIMExit.SelectedIndex);
                temp[16] = Convert.ToByte(this.comboBoxSLDExit.SelectedIndex);
                temp[17] = Convert.ToByte(this.comboBoxBarGraph.SelectedIndex);
                temp[18] = Convert.ToByte(this.comboBoxMAGGPS_Head.SelectedIndex);
                if (this.comboBoxlabelTIMactivateSLD.SelectedIndex == 1) temp[18] |= 0x80;

                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(256 * 2048 + EEPROM_ADD_Route_WP_Threshold, temp, 19);
                } while ((Check_Retry_Counter() == false) && (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(500) == false));
                NSCOMport_DiscardInBuffer();
                Start_Timer3();
                progressBarSetup.Value = 100;
                progressBarSetup.Visible = false;
            }
        }

        private int _2U8toU16(byte[] temp, int index)
        {
            int value;
            value = (((temp[index + 1]) << 8) | (temp[index]));
            return value;
        }

        private void setuploadfromdevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                byte[] Received_Data = new byte[19];
                Stop_Timer3();
                NSCOMport_DiscardInBuffer();
                NSCOMport_DiscardOutBuffer();
                progressBarSetup.Value = 0;
                progressBarSetup.Visible = true;
                Received_Data = Send_Read_Memory_Adress(EEPROM_ADD_Route_WP_Threshold, 19, 200);
                if (Main.Rx_Retry != 0)
                {
                    progressBarSetup.Value = 100;
                    int temp;
                    temp = _2U8toU16(Received_Data, 9);
                    if ((temp < 45) | (temp > 135)) this.comboBoxMagVar.SelectedIndex = 45;
                    else this.comboBoxMagVar.SelectedIndex = temp - 45; // mag var offset

                    temp = (_2U8toU16(Received_Data, 11));
                    temp = (short)temp;
                    if (temp < -179 || temp > 180) this.comboBoxDevOffset.SelectedIndex = 179; // device offset
                    else this.comboBoxDevOffset.SelectedIndex = temp + 179;

                    temp = _2U8toU16(Received_Data, 0);
                    if (temp == 50) this.comboBoxRoute.SelectedIndex = 0;
                    else if (temp == 100) this.comboBoxRoute.SelectedIndex = 1;
                    else if (temp == 150) this.comboBoxRoute.SelectedIndex = 2;
                    else if (temp == 200) this.comboBoxRoute.SelectedIndex = 3;
                    else if (temp == 250) this.comboBoxRoute.SelectedIndex = 4;
                    else if (temp == 300) this.comboBoxRoute.SelectedIndex = 5;
                    else if (temp == 350) this.comboBoxRoute.SelectedIndex = 6;
                    else if (temp == 400) this.comboBoxRoute.SelectedIndex = 7;
                    else if (temp == 450) this.comboBoxRoute.SelectedIndex = 8;
                    else this.comboBoxRoute.SelectedIndex = 9;

                    temp = (_2U8toU16(Received_Data, 13));
                    if (temp < 0 || temp > 200) this.comboBoxSLDOffset.SelectedIndex = 0;
                    else this.comboBoxSLDOffset.SelectedIndex = temp;

                    temp = (Received_Data[17]);
                    if ((temp < 0) | (temp > 5)) this.comboBoxBarGraph.SelectedIndex = 3;
                    else this.comboBoxBarGraph.SelectedIndex = temp;

                    temp = (Received_Data[18]);
                    temp &= ~0x80;
                    if ((temp < 0) | (temp > 1)) this.comboBoxMAGGPS_Head.SelectedIndex = 0;
                    else this.comboBoxMAGGPS_Head.SelectedIndex = temp;

                    temp = (Received_Data[18]);
                    temp &= 0x80;
                    if (temp == 0) this.comboBoxlabelTIMactivateSLD.SelectedIndex = 0;
                    else this.comboBoxlabelTIMactivateSLD.SelectedIndex = 1;

                    temp = (Received_Data[15]);
                    if ((temp < 0) | (temp > 4)) this.comboBoxTIMExit.SelectedIndex = 4;
                    else this.comboBoxTIMExit.SelectedIndex = temp;

                    temp = (Received_Data[2]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPheading.SelectedIndex = 4;
                    else this.comboBoxWPheading.SelectedIndex = temp;

                    temp = (Received_Data[3]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPspeed.SelectedIndex = 4;
                    else this.comboBoxWPspeed.SelectedIndex = temp;

                    temp = (Received_Data[4]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPdistance.SelectedIndex = 4;
                    else this.comboBoxWPdistance.SelectedIndex = temp;

                    temp = (Received_Data[6]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPDiffheading.SelectedIndex = 4;
                    else this.comboBoxWPDiffheading.SelectedIndex = temp;

                    temp = (Received_Data[16]);
                    if ((temp < 0) | (temp > 4)) this.comboBoxSLDExit.SelectedIndex = 0;
                    else this.comboBoxSLDExit.SelectedIndex = temp;

                    temp = (Received_Data[5]);
                    if (temp == 2)
                    {
                        if (param_user.language == "Francais")
                        {

                            string[] CalibrageFr = { "Calibrage d'origine ZEPHYRA", "Lancement du calibrage manuel à la prochaine mise en route", "Calibrage utilisateur manuel" };
                            this.comboBoxCalib.Items.Clear();
                            object[] ArrayFr = CalibrageFr;
                            comboBoxCalib.Items.AddRange(ArrayFr);
                        }
                        else
                        {

                            string[] Calibrageen = { "Default ZEPHYRA calibration", "Launch user calibration at next power on", "User calibration" };
                            this.comboBoxCalib.Items.Clear();
                            object[] Arrayen = Calibrageen;
                            comboBoxCalib.Items.AddRange(Arrayen);
                        }
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 2;
                    }
                    else if (temp == 1)
                    {
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 1;
                    }
                    else
                    {
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 0;
                    }

                    temp = _2U8toU16(Received_Data, 7);
                    if (((temp & 0x7F) < 1) | ((temp & 0x7F) > 30)) this.comboBoxLoggerGPS.SelectedIndex = 2;
                    else this.comboBoxLoggerGPS.SelectedIndex = (temp & 0x7F) - 1;
                    if ((temp >> 8) == 2) this.comboBoxLoggerGPScondition.SelectedIndex = 2;
                    else if ((temp >> 8) == 1) this.comboBoxLoggerGPScondition.SelectedIndex = 1;
                    else this.comboBoxLoggerGPScondition.SelectedIndex = 0;
                }
                progressBarSetup.Visible = false;
                Start_Timer3();
            }
        }

        private void Click_RF(System.Object sender, System.EventArgs e)
        {
            short RF_loop;
            short[] RSSI_fc = new short[255];
            short freq_fups_nf;
            short freq_lower_nf = Int16.MaxValue;
            short freq_upper_nf = Int16.MaxValue;
            bool RX_Device_present = false;
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                RF_Tune rf_tune = new RF_Tune(param_user.language);
                rf_tune.ShowDialog();
                if (rf_tune.button_RF_Cancel.DialogResult == System.Windows.Forms.DialogResult.Yes) return;
                else if (rf_tune.button_RF_Reset.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    byte[] Offset_RFSynthesizer = new byte[2];
                    Offset_RFSynthesizer[0] = FrequencySynthControl0;
                    Offset_RFSynthesizer[1] = 0;
                    Stop_Timer3();
                    Wait_ms(50);
                    Send_CC2500_Data(2, Offset_RFSynthesizer);
                    param_user.RF_Dongle_frequency_offset = 0;
                    param_user.Save();
                    Wait_ms(50);
                    Start_Timer3();
                    if (param_user.language == "Francais")
                    {
                        MessageBox.Show("Retour au paramètre d'usine effectuée");
                        this.toolTip1.SetToolTip(this.button_RF_Tune, "Optimisation de la liaison sans fil (" + param_user.RF_Dongle_frequency_offset.ToString() + ")");
                    }
                    else
                    {
                        MessageBox.Show("Operation completed");
                        this.toolTip1.SetToolTip(this.button_RF_Tune, "Wireless communication optimization (" + param_user.RF_Dongle_frequency_offset.ToString() + ")");
                    }
                }
                else
                {
                    byte default_device_address = 0x2B;
                    if (rf_tune.button_RF_Start.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        progressBarSetup.Value = 0;
                        progressBarSetup.Visible = true;
                        this.tabControl.Enabled = false;
                        for (RF_loop = -127; RF_loop <= 127; RF_loop++)
                        {
                            byte[] temp = new byte[2];
                            temp[0] = FrequencySynthControl0;
                            temp[1] = (byte)RF_loop;
                            Stop_Timer3();
                            Send_CC2500_Data(2, temp);
                            Wait_ms(30);
                            PAIRING_RF_TUNE = false;
                            if (RX_Device_present)
                            {
                                if (default_device_address != Main.CC2500_NS_DEVICE_ADDRESS)
                                {
                                    Main.CC2500_NS_DEVICE_ADDRESS = default_device_address;
                                    if (RF_loop < 0) RF_loop -= 2;
                                    if (RF_loop < -127) RF_loop = -127;
                                }
                            }
                            Start_Timer3();
                            short i;
                            for (i = 0; i < 4; i++)
                            {
                                Wait_ms(80);
                                if (PAIRING_RF_TUNE == true)
                                { i = 4; }
                            }
                            if (PAIRING_RF_TUNE == true)
                            {
                                RSSI_fc[RF_loop + 127] = (short)(RSSI_Level);
                                if (RX_Device_present == false)
                                {
                                    default_device_address = Main.CC2500_NS_DEVICE_ADDRESS;
                                    RF_loop -= 10;
                                    if (RF_loop < -127) RF_loop = -127;
                                    RX_Device_present = true;
                                }
                            }
                            else
                            {
                                RSSI_fc[RF_loop + 127] = Int16.MaxValue;
                                if (RF_loop <= (127 - 1))
                                {
                                    RF_loop++;
                                    RSSI_fc[RF_loop + 127] = Int16.MaxValue;
                                }

                            }
                            progressBarSetup.Value = ((RF_loop + 127) * 100) / 255;
                        }
                        freq_lower_nf = Int16.MaxValue;
                        freq_upper_nf = Int16.MaxValue;
                        for (int i = 0; i <= (255 - 1); i++)
                        {
                            if (RSSI_fc[i] != Int16.MaxValue)
                            {
                                freq_lower_nf = (short)(i);
                                i = 255;
                            }
                        }
                        for (short i = 255; i > 0; i--)
                        {
                            if (RSSI_fc[(i - 1)] != Int16.MaxValue)
                            {
                                freq_upper_nf = (short)(i - 1);
                                i = 0;
                            }
                        }
                        if ((freq_lower_nf == Int16.MaxValue) || (freq_upper_nf == Int16.MaxValue))
                        {
                            progressBarSetup.Visible = false;
                            byte[] Offset_RFSynthesizer = new byte[2];
                            Offset_RFSynthesizer[0] = FrequencySynthControl0;
                            Offset_RFSynthesizer[1] = (byte)param_user.RF_Dongle_frequency_offset;
                            Stop_Timer3();
                            Wait_ms(100);
                            Send_CC2500_Data(2, Offset_RFSynthesizer);
                            Wait_ms(150);
                            Start_Timer3();
                            if (param_user.language == "Francais")
                            {
                                MessageBox.Show("NS360 Pocket V2 non détecté");
                            }
                            else
                            {
                                MessageBox.Show("NS360 Pocket V2 not detected");
                            }
                            progressBarSetup.Visible = false;
                            this.tabControl.Enabled = true;
                            return;
                        }
                        freq_fups_nf = (short)(((freq_lower_nf + freq_upper_nf) / 2) - 127);
                        param_user.RF_Dongle_frequency_offset = (sbyte)freq_fups_nf;
                        param_user.Save();
                        if (param_user.language == "Francais")
                        {
                            this.toolTip1.SetToolTip(this.button_RF_Tune, "Optimisation de la liaison sans fil (" + freq_fups_nf.ToString() + ")");
                        }
                        else
                        {
                            this.toolTip1.SetToolTip(this.button_RF_Tune, "Wireless communication optimization (" + freq_fups_nf.ToString() + ")");
                        }
                        byte[] Offset_RFSynthesizer2 = new byte[2];
                        Offset_RFSynthesizer2[0] = FrequencySynthControl0;
                        Offset_RFSynthesizer2[1] = (byte)param_user.RF_Dongle_frequency_offset;
                        Stop_Timer3();
                        Wait_ms(100);
                        Send_CC2500_Data(2, Offset_RFSynthesizer2);
                        Wait_ms(150);
                        Start_Timer3();
                        progressBarSetup.Visible = false;
                        this.tabControl.Enabled = true;
                        if (param_user.language == "Francais")
                        {
                            MessageBox.Show("Opération effectuée");
                        }
                        else
                        {
                            MessageBox.Show("Operation completed");
                        }
                    }
                }
            }
        }

        public static bool COM_Port_Received_READ_MEMORY_ADRESS_FROM
        {
            get { return cOM_Port_Received_READ_MEMORY_ADRESS_FROM; }
            set { cOM_Port_Received_READ_MEMORY_ADRESS_FROM = value; }
        }
        public static volatile LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE NS_Device_Communication_State;
    }
}
