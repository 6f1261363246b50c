/*
 * Relabels the main form in French or English from a language name and stores that choice in
 * param_user.language. Switch_to_Language runs one branch, which rewrites captions, tooltips, tab
 * titles and grid headers. In that branch each settings combo box is rebuilt the same way: save
 * its SelectedIndex, clear it, add the translated items, then restore the index. A selection
 * therefore survives the switch only because both branches add items in the same order and the
 * same count. Connection-state labels are translated by comparing their current text with the
 * other language's strings. timer3_active is cleared for the whole rebuild and set again after the
 * GPS text box is refreshed.
 */
#region Using directives

using System;
using System.IO.Ports;
using System.Diagnostics; 
using Lorvatra.Types;

using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Net.NetworkInformation;
using Microsoft.Win32;
#endregion
namespace WindowsFormsApplication1
{
public partial class Main
	{//This method is where all text translation are done
		/// <summary>
		/// Any value other than exactly "Francais" takes the English branch, including a different
		/// spelling or case and null, and that branch writes "English" into param_user.language.
		/// Every combo box restored here must hold either no selection (-1) or an index below its
		/// new item count. A larger index makes the SelectedIndex setter throw
		/// ArgumentOutOfRangeException, and timer3_active then stays false.
		/// </summary>
		private void Switch_to_Language(string language)
		{
		// Cleared before any control is touched and set back to true only by the method's last
		// statement, so anything reading this flag sees it false during the whole relabeling.
		timer3_active = false; 
		// Applied before the branch, so the timezone text is set the same way in both languages.
		timezonecomboBox.Text = param_user.timezone;
		if (language == "Francais")
			{
		        // The stored language is updated first, before any label setter below is called.
		        param_user.language = "Francais";
				
				// label5 and label6 are swapped: French shows label6, the English branch shows
				// label5.
				label5.Visible = false;
				label6.Visible = true;
				// Both the "Disconnected" and the "Please update" states lead to the same call
				// with "Disconnected". Any other text on this label is left unchanged.
				if (Device_upgrade_label4.Text == "Disconnected")
				{Set_Connected_Device_ID_Label4("Disconnected");}
				
				if (Device_upgrade_label4.Text == "Please update")
				{Set_Connected_Device_ID_Label4("Disconnected");}
				
				// Only the disconnected state of this second upgrade label is relabeled. Other
				// states keep their current text.
				if (Device_upgrade_label2.Text == "Disconnected")
				{Set_DevUpgrade_Label2("Disconnected");}
		        dataGridViewTextBoxColumn2.HeaderText = "  Nom du waypoint";
		        // Indexes 0 to 4 require the tab control to hold at least five pages; with fewer,
		        // the indexer throws.
		        tabControl.TabPages[0].Text = "Waypoints";
		        tabControl.TabPages[1].Text = "Données GPS";
				tabControl.TabPages[2].Text = "Paramètres NS360 Pocket V2";
				tabControl.TabPages[3].Text = "Mise à jour du produit";
				tabControl.TabPages[4].Text = "Enregistrement & A propos";
				
		        GPS_readdevice_button.Text = "Extraire les données GPS du NS360 Pocket V2";
		        GPS_erasedevice_button.Text = "Effacer les données GPS dans le NS360 Pocket V2";
		        GPS_openfile_button.Text = "Ouvrir un fichier";
		        GPS_savetofile_button.Text = "Sauver un fichier";
		        GPS_print_button.Text = "Imprimer";
		        GPS_exportgoogle_button.Text = "Exporter";
		        WP_readfromdevice_button.Text = "Extraire les Waypoints du NS360 Pocket V2";
		        WP_save_to_device_button.Text = "Sauver les Waypoints dans le NS360 Pocket V2";
		        WP_erase_WP_from_device_button.Text = "Effacer les Waypoints dans le NS360 Pocket V2";
		        WP_openfile_button.Text = "Ouvrir/Importer fichier";
		        WP_savetofile_button.Text = "Sauver/Exporter fichier";
		        WP_print_button.Text = "Imprimer";
		        Timezone_label.Text = "Fuseau horaire";
		        Altitude_label.Text = "Altitude";
		        Distance_label.Text = "Distance";
				
				Device_upgrade_label1.Text= "Dongle USB";

				// Only the two English states are mapped. The first call changes the text to
				// "Déconnecté", so the second test cannot also match on the same run.
				if (labelUSB_connectivity.Text == "Disconnected")
						{ Set_Text_labelUSB_connectivity("Déconnecté");}
				if (labelUSB_connectivity.Text == "Connected")
						{ Set_Text_labelUSB_connectivity("Connecté");}
				label1.Text = "Bluetooth";
				dataGridViewTextBoxColumn6.HeaderText = "Nom du Waypoint";
				// Set from the stored values first. The switches below replace the text with the
				// French label when the stored value is one of the known unit names, and leave it
				// as stored otherwise.
				altitudecomboBox.Text = param_user.altitude;
				distancecomboBox.Text = param_user.distance;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)Timezone_label, "Sélection de votre fuseau horaire pour la synchronisation de l'heure GPS UTC");
				toolTip1.SetToolTip((System.Windows.Forms.Control)Distance_label, "Sélection de l'unité à afficher pour les données GPS");
				toolTip1.SetToolTip((System.Windows.Forms.Control)Altitude_label, "Sélection de l'unité à afficher pour les données GPS");
				// The tooltip embeds the current RF_Dongle_frequency_offset value, so it shows the
				// offset as of the last language switch, not any later change.
				toolTip1.SetToolTip((System.Windows.Forms.Control)button_RF_Tune, "Optimisation de la liaison sans fil (" + param_user.RF_Dongle_frequency_offset + ")");
				
				dataGridViewTextBoxColumn6.ToolTipText = "Max 3 caractères";
				// Column 8 carries the latitude example (S prefix) and column 7 the longitude
				// example (E prefix).
				dataGridViewTextBoxColumn8.ToolTipText = "Degrés minutes décimales, ex: S12°34.567'";
				dataGridViewTextBoxColumn7.ToolTipText = "Degrés minutes décimales, ex: E123°45.678'";
				
				//mettre en francaais
				button13.Text = "Chargement fichier pour mise à jour";
				button1.Text = "Chargement fichier pour mise à jour du dongle USB";
				Device_upgrade_label3.Text = "LORVATRA NS360 Pocket V2";
				
				//pour corrigrer option franlaisé
				switch (param_user.altitude)
				{
					// Accepts both English and French stored values, so a setting saved under
					// either language maps to the French display text. The English branch does the
					// reverse mapping.
					case "Meters": altitudecomboBox.Text = "Mètres"; break;
					case "Feet": altitudecomboBox.Text = "Pieds"; break;
					case "Mètres": altitudecomboBox.Text = "Mètres"; break;
					case "Pieds": altitudecomboBox.Text = "Pieds"; break;
				}
				switch (param_user.distance)
				{
					case "Meters": distancecomboBox.Text = "Mètres"; break;
					case "Nautical Miles": distancecomboBox.Text = "Miles Nautiques"; break;
					case "Miles Nautiques": distancecomboBox.Text = "Miles Nautiques"; break;
					case "Mètres": distancecomboBox.Text = "Mètres"; break;
				}
				
				
			    //MAGVAR
			    int selectIndex;
			    
			    // Saved before Clear, which drops the selection, and written back once the new
			    // list is in place. Every combo box below follows this save, clear, refill,
			    // restore sequence.
			    selectIndex = comboBoxMagVar.SelectedIndex;
			    comboBoxMagVar.Items.Clear();
				labelMAGVAR.Text = "Déclinaison magnétique";
				// The list runs from 45 West down to 45 East, giving
				// 2*45+1 items with "0 degré" at index 45. For a value of 30
				// that is 61 items, with index 30 = 0. The English branch must produce the same
				// sequence so the saved index keeps its meaning.
				for(int i = 45; i > 1; i--)
				{
					comboBoxMagVar.Items.Add(i + " degrés Ouest");
				}
				comboBoxMagVar.Items.Add("1 degré Ouest");
				comboBoxMagVar.Items.Add("0 degré");
				comboBoxMagVar.Items.Add("1 degré Est");
				// Ascending from 2 so the list reads from West through zero to East.
				for(int i = 2; i <= 45; i++)
				{
					comboBoxMagVar.Items.Add(i + " degrés Est");
				}
				// Restores the saved position. A -1 saved when nothing was selected leaves the box
				// with no selection.
				comboBoxMagVar.SelectedIndex = selectIndex;

				toolTip1.SetToolTip((System.Windows.Forms.Control)labelMAGVAR, "Parce que la déclinaison magnétique varie en fonction de la position géographique sur la planète, ce paramètre permet d'ajuster la compensation à effectuter pour obtenir une parfaite synchronisation entre les fonctions GPS et le compas magnétique");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxMagVar, "Parce que la déclinaison magnétique varie en fonction de la position géographique sur la planète, ce paramètre permet d'ajuster la compensation à effectuter pour obtenir une parfaite synchronisation entre les fonctions GPS et le compas magnétique");
				
				//DEVOffset
			    selectIndex = comboBoxDevOffset.SelectedIndex;
			    comboBoxDevOffset.Items.Clear();
				labelDEVOffset.Text = "Angle d'installation du produit";
				// Builds 360 entries: -179 to -2 (178 items), then -1, 0 and +1, then +2 to +180
				// (179 items). Index n stands for n - 179 degrees, so 0 degrees is index 179 and
				// +180 is index 359.
				for(int i = -179; i < -1; i++)
				{
					comboBoxDevOffset.Items.Add(i + " degrés");
				}
				comboBoxDevOffset.Items.Add("-1 degré");
				comboBoxDevOffset.Items.Add("0 degré");
				comboBoxDevOffset.Items.Add("+1 degré");
				for(int i = 2; i <= 180; i++)
				{
					// Positive values get an explicit plus sign; negative values get their sign
					// from the integer's own formatting.
					comboBoxDevOffset.Items.Add("+" + i + " degrés");
				}
				comboBoxDevOffset.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDEVOffset, "Si votre NS360 Pocket V2 n’est pas installé dans l’axe du bateau, vous pouvez compenser ce décalage à l'aide de ce paramètre");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxDevOffset, "Si votre NS360 Pocket V2 n’est pas installé dans l’axe du bateau, vous pouvez compenser ce décalage à l'aide de ce paramètre");
				
				//SLDOffset
			    selectIndex = comboBoxSLDOffset.SelectedIndex;
			    comboBoxSLDOffset.Items.Clear();
				labelSLD.Text = "Offset pour la distance à la ligne";
				// The float counter picks up rounding error at each 0.1F step, so each value is
				// rounded to one decimal before display. The exact item count depends on where the
				// accumulated value crosses each bound.
				for(float i = 0; i < 2; i = i + 0.1F)
				{
					comboBoxSLDOffset.Items.Add(Math.Round(i, 1) + " mètre");
				}
				// Values from 2 upward use the plural unit. The English branch runs the same two
				// loops, so both lists have the same length and the restored index keeps its
				// distance.
				for(float i = 2; i <= 20.1; i = i + 0.1F)
				{
					comboBoxSLDOffset.Items.Add(Math.Round(i, 1) + " mètres");
				}
				comboBoxSLDOffset.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSLD, "Correspond à la distance entre l’avant du bateau et le NS360 Pocket V2");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxSLDOffset, "Correspond à la distance entre l’avant du bateau et le NS360 Pocket V2");
				
				//TIMExit
			    selectIndex = comboBoxTIMExit.SelectedIndex;
			    comboBoxTIMExit.Items.Clear();
				labelTIMExit.Text = "Timer : mode de sortie";
				// Five exit modes whose short codes are the same in both languages. The order must
				// match the English list, since only the index is carried across the switch.
				string[] items = new string[] {	"MH - Compas",
				                         		"SLD - distance à la ligne",
				                         		"Wxx - Waypoint",
				                         		"Rxx - Route",
				                         		"SP - Vitesse"
				                         	   };
				comboBoxTIMExit.Items.AddRange(items);
				comboBoxTIMExit.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelTIMExit, "Après le départ le mode compte à rebours passe automatiquement au mode choisi");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxTIMExit, "Après le départ le mode compte à rebours passe automatiquement au mode choisi");
				
				//SLDExit
			    selectIndex = comboBoxSLDExit.SelectedIndex;
			    comboBoxSLDExit.Items.Clear();
				labelSLDExit.Text = "Distance à la ligne : mode de sortie";
				// Same five modes in the same order as the timer exit list, so an index means the
				// same mode in both boxes.
				string[] items2 = new string[] {	"MH - Compas",
				                         		"SLD - distance à la ligne",
				                         		"Wxx - Waypoint",
				                         		"Rxx - Route",
				                         		"SP - Vitesse"
				                         	   };
				comboBoxSLDExit.Items.AddRange(items2);
				comboBoxSLDExit.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSLDExit, "Après le départ le mode distance à la ligne passe automatiquement au mode choisi");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxSLDExit, "Après le départ le mode distance à la ligne passe automatiquement au mode choisi");
				
				//Route
			    selectIndex = comboBoxRoute.SelectedIndex;
			    comboBoxRoute.Items.Clear();
				labelRoute.Text = "Mode Route : basculement Waypoint suivant";
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxRoute, "Sélection de la distance maximale au Waypoint en cours pour valider le passage au suivant");
				
				// Ten thresholds in 50 m steps: index n means 50 × (n + 1) metres, so index 3 is
				// 200 mètres and index 9 is 500 mètres.
				string[] items3 = new string[] {	"50 mètres",
				                         		"100 mètres",
				                         		"150 mètres",
				                         		"200 mètres",
				                         		"250 mètres",
				                         		"300 mètres",
				                         		"350 mètres",
				                         		"400 mètres",
				                         		"450 mètres",
				                         		"500 mètres"
				                         	   };
				comboBoxRoute.Items.AddRange(items3);
				comboBoxRoute.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelRoute, "Distance maximale jusqu'au point GPS cible (waypoint) courant pour valider le basculement sur le suivant");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxRoute, "Distance maximale jusqu'au point GPS cible (waypoint) courant pour valider le basculement sur le suivant");
		
				//BarGraph
			    selectIndex = comboBoxBarGraph.SelectedIndex;
			    comboBoxBarGraph.Items.Clear();
				labelBarGraph.Text = "Résolution du Bargraphe central";
				// Index 0 is OFF. Otherwise index n is n degrees per brick, up to index 5 for 5
				// degrés.
				string[] items4 = new string[] {	"OFF",
				                         		"1 degré",
				                         		"2 degrés",
				                         		"3 degrés",
				                         		"4 degrés",
				                         		"5 degrés"
				                         	   };
				comboBoxBarGraph.Items.AddRange(items4);
				comboBoxBarGraph.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelBarGraph, "Sélection de la résolution pour chaque brique affichée dans le bargraphe central");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxBarGraph, "Sélection de la résolution pour chaque brique affichée dans le bargraphe central");
				//WP all
				
			    int selectIndex1 = comboBoxWPheading.SelectedIndex;
			    int selectIndex2 = comboBoxWPspeed.SelectedIndex;
			    int selectIndex3 = comboBoxWPdistance.SelectedIndex;
			    int selectIndex4 = comboBoxWPDiffheading.SelectedIndex;
				
			    comboBoxWPheading.Items.Clear();
			    comboBoxWPspeed.Items.Clear();
			    comboBoxWPdistance.Items.Clear();
			    comboBoxWPDiffheading.Items.Clear();
				groupBoxWP.Text = "Menu Waypoint : durées d'affichage";
				
				// Index 0 is OFF and index n is n seconds, up to 10. AddRange copies the strings
				// into each box's own item collection, so the four boxes do not share one list.
				string[] items5 = new string[] {	"OFF",
				                         		"1 sec",
				                         		"2 sec",
				                         		"3 sec",
				                         		"4 sec",
				                         		"5 sec",
				                         		"6 sec",
				                         		"7 sec",
				                         		"8 sec",
				                         		"9 sec",
				                         		"10 sec"
				                         	   };
				comboBoxWPheading.Items.AddRange(items5);
				comboBoxWPspeed.Items.AddRange(items5);
				comboBoxWPdistance.Items.AddRange(items5);
				comboBoxWPDiffheading.Items.AddRange(items5);
				comboBoxWPheading.SelectedIndex = selectIndex1;
				comboBoxWPspeed.SelectedIndex = selectIndex2;
				comboBoxWPdistance.SelectedIndex = selectIndex3;
				comboBoxWPDiffheading.SelectedIndex = selectIndex4;
				labelHeading.Text = "Cap";
				labelDiffHeading.Text = "Diff. Cap";
				labelSpeed.Text = "Vitesse";
				labelDistance.Text = "Distance";
				toolTip1.SetToolTip((System.Windows.Forms.Control)groupBoxWP, "Si toutes les durées selectionées sont nulles, le mode Waypoint est désactivé");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPheading, "Durée d'affichage du cap vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPDiffheading, "Durée d'affichage de la différence de cap vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPspeed, "Durée d'affichage de la vitesse de rapprochement vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPdistance, "Durée d'affichage de la distance vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelHeading, "Durée d'affichage du cap vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDiffHeading, "Durée d'affichage de la différence de cap vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSpeed, "Durée d'affichage de la vitesse de rapprochement vers le point GPS cible en mode Waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDistance, "Durée d'affichage de la distance vers le point GPS cible en mode Waypoint");
				
				//Calibration
			    selectIndex = comboBoxCalib.SelectedIndex;
				labelCalib.Text = "Calibrage du compas";
				// The current item count decides the list: a box holding exactly three items gets
				// the third user-calibration entry back, and any other count (empty, two) gets
				// only the first two. A saved index of 2 can only be restored when the three-item
				// list is rebuilt.
				if (comboBoxCalib.Items.Count == 3)
				{
					string[] items6 = new string[] {	"Calibrage d'origine LORVATRA",
					                         		"Lancement du calibrage manuel à la prochaine mise en route",
					                         		"Calibrage utilisateur manuel"
					                         	   };
				    comboBoxCalib.Items.Clear();
					comboBoxCalib.Items.AddRange(items6);
				}
				else
				{
					string[] items7 = new string[] {	"Calibrage d'origine LORVATRA",
					                         		"Lancement du calibrage manuel à la prochaine mise en route"
					                         	   };
				    comboBoxCalib.Items.Clear();
					comboBoxCalib.Items.AddRange(items7);
				}
				comboBoxCalib.SelectedIndex = selectIndex;
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelCalib, "Permet de choisir si le compas magnétique utilise les valeurs d'usine ou utilisateur suite à un calibrage manuel, ou de lancer une procédure de calibrage lors de la prochaine mise en route du NS360 Pocket V2");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxCalib, "Permet de choisir si le compas magnétique utilise les valeurs d'usine ou utilisateur suite à un calibrage manuel, ou de lancer une procédure de calibrage lors de la prochaine mise en route du NS360 Pocket V2");
				
				//LogGPSTime
			    selectIndex = comboBoxLoggerGPS.SelectedIndex;
			    comboBoxLoggerGPS.Items.Clear();
				labelLoggerGPS.Text = "Trace GPS : temps entre chaque point et déclenchement";
				// Items are 1..30 seconds, so index n means n+1 seconds.
				for(int i = 1; i <= 30; i++)
				{
					comboBoxLoggerGPS.Items.Add(i + " sec");
				}
				comboBoxLoggerGPS.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelLoggerGPS, "Permet de définir le temps entre chaque point GPS et la condition de déclenchement de l'enregistrement");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxLoggerGPS, "Permet de définir le temps entre chaque point GPS enregistré");
				
				//LogGPS
			    selectIndex = comboBoxLoggerGPScondition.SelectedIndex;
			    comboBoxLoggerGPScondition.Items.Clear();
				// Three start conditions: index 0 is no record, 1 is always on, 2 starts at the
				// end of the countdown.
				string[] items8 = new string[] {	"Pas d'enregistrement",
				                         		"Enregistrement trace GPS toujours active",
				                         		"Enregistrement trace GPS sur fin du compte à rebours"
				                         	   };
								   
				comboBoxLoggerGPScondition.Items.AddRange(items8);
				comboBoxLoggerGPScondition.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxLoggerGPScondition, "Permet de définir si la trace GPS est désactivée, commence automatiquement à la mise en route du produit ou bien lorsque le compte à rebours passe par 0:00 (la couverture satellite doit être suffisante)");
				
				buttonsetuploadfromdevice.Text = "Extraire les paramètres du NS360 Pocket V2";
				buttonsetupsavetodevice.Text = "Sauver les paramètres dans le NS360 Pocket V2";
				
				// The handler is detached while the list is cleared, refilled and given back its
				// index, so the selection changes from Clear and from the restore do not reach
				// AltitudecomboBox_SelectedIndexChanged. It is attached again afterwards.
				// Restoring by index requires item_altitude_french and item_altitude_english to
				// list the units in the same order.
				altitudecomboBox.SelectedIndexChanged -= new System.EventHandler(this.AltitudecomboBox_SelectedIndexChanged);
				selectIndex = altitudecomboBox.SelectedIndex;
			    altitudecomboBox.Items.Clear();
				altitudecomboBox.Items.AddRange(item_altitude_french);
				altitudecomboBox.SelectedIndex = selectIndex;
				altitudecomboBox.SelectedIndexChanged += new System.EventHandler(this.AltitudecomboBox_SelectedIndexChanged);
				
				selectIndex = distancecomboBox.SelectedIndex;
				// Same detach, rebuild, reattach sequence as for altitude.
				// DistancecomboBox_SelectedValueChanged is the handler hooked to
				// SelectedIndexChanged here. Restoring by index requires item_distance_french and
				// item_distance_english to share one order.
				distancecomboBox.SelectedIndexChanged -= new System.EventHandler(this.DistancecomboBox_SelectedValueChanged);
			    distancecomboBox.Items.Clear();
				distancecomboBox.Items.AddRange(item_distance_french);
				distancecomboBox.SelectedIndex = selectIndex;
				distancecomboBox.SelectedIndexChanged += new System.EventHandler(this.DistancecomboBox_SelectedValueChanged);

/// trace gps		
				selectIndex = comboBoxMAGGPS_Head.SelectedIndex;
			    comboBoxMAGGPS_Head.Items.Clear();
				labelMAGGPS_Head.Text = "Enregistrement cap trace GPS";
				// Index 0 is the magnetic heading and index 1 the GPS course over ground, in both
				// languages.
				string[] items9 = new string[] {	"Cap magnétique",
				                         		"Cap GPS (COG)"
				                         	   };								   
				comboBoxMAGGPS_Head.Items.AddRange(items9);
				comboBoxMAGGPS_Head.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelMAGGPS_Head, "Permet de choisir si l'affichage du cap se base sur le cap magnétique ou le cap GPS");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxMAGGPS_Head, "Permet de choisir si l'affichage du cap se base sur le cap magnétique ou le cap GPS");
				
			    // The same size is set in both branches; only the caption differs.
			    helpToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
				helpToolStripMenuItem.Text = "Mode d'emploi";
				
				
				labelTIMactivateSLD.Text = "SLD affiché sur démarrage chrono";
				// The default text is set before the list is rebuilt. After the rebuild, the
				// restored index decides which item is selected.
				comboBoxlabelTIMactivateSLD.Text = "Désactivé";
//comboBoxlabelTIMactivateSLD
				selectIndex = comboBoxlabelTIMactivateSLD.SelectedIndex;
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelTIMactivateSLD, "Permet d'activer ou de désactiver l'affichage de la distance à la ligne lorsque le chrono est enclenché");
				comboBoxlabelTIMactivateSLD.Items.Clear();
				// Index 0 is disabled and index 1 enabled, in the same order as the English list.
				string[] items10 = new string[] {"Désactivé","Activé"};								   
				comboBoxlabelTIMactivateSLD.Items.AddRange(items10);
				comboBoxlabelTIMactivateSLD.SelectedIndex = selectIndex ;
				
				
				
				button2.Text = "Enregistrement du produit";
				
				linkLabel1.Text = "(Mises à jour)";
		}//end of french if
		
		
		else
		{	
				param_user.language = "English";
				
				label6.Visible = false;
				label5.Visible = true;
				
				// Mirror of the French checks: the French disconnected and update texts both lead
				// to the setter being called with "Disconnected".
				if (Device_upgrade_label4.Text == "Déconnecté")
				{Set_Connected_Device_ID_Label4("Disconnected");}
				
				if (Device_upgrade_label4.Text == "Mettre à jour")
				{Set_Connected_Device_ID_Label4("Disconnected");}
				
				if (Device_upgrade_label2.Text == "Déconnecté")
				{Set_DevUpgrade_Label2("Disconnected");}
		        dataGridViewTextBoxColumn2.HeaderText = "    Waypoint name";
		        tabControl.TabPages[0].Text = "Waypoints";
		        tabControl.TabPages[1].Text = "GPS Data";
				tabControl.TabPages[2].Text = "NS360 Pocket V2 Setup";
				tabControl.TabPages[3].Text = "Device upgrade";
				tabControl.TabPages[4].Text = "About & registration";
				
		        GPS_readdevice_button.Text = "Read GPS data from the NS360 Pocket V2";
		        GPS_erasedevice_button.Text = "Erase GPS data stored in the NS360 Pocket V2";
		        GPS_openfile_button.Text = "Open file";
		        GPS_savetofile_button.Text = "Save to file";
		        GPS_print_button.Text = "Print";
		        GPS_exportgoogle_button.Text = "Export";
		        WP_readfromdevice_button.Text = "Read Waypoints from the NS360 Pocket V2";
		        WP_save_to_device_button.Text = "Save Waypoints to the NS360 Pocket V2";
		        WP_erase_WP_from_device_button.Text = "Erase Waypoints stored in the NS360 Pocket V2";
		        WP_openfile_button.Text = "Open/Import file";
		        WP_savetofile_button.Text = "Save/Export file";
		        WP_print_button.Text = "Print";
		        Timezone_label.Text = "Timezone";
		        Altitude_label.Text = "Altitude";
		        Distance_label.Text = "Distance";
				
				Device_upgrade_label1.Text= "USB Dongle";
			
				// Maps the French connection states back to the English ones. Any other text stays
				// as it is, and the first mapping cannot trigger the second test.
				if (labelUSB_connectivity.Text == "Déconnecté")
						{ Set_Text_labelUSB_connectivity("Disconnected");}
				if (labelUSB_connectivity.Text == "Connecté")
						{ Set_Text_labelUSB_connectivity("Connected");}
				
				label1.Text = "Bluetooth";
				
				
				dataGridViewTextBoxColumn6.HeaderText = "Waypoint name";
				
				dataGridViewTextBoxColumn6.ToolTipText = "Max 3 characters";
				dataGridViewTextBoxColumn8.ToolTipText = "Degrees minutes decimal, eg: S12°34.567'";
				dataGridViewTextBoxColumn7.ToolTipText = "Degrees minutes decimal, eg: E123°45.678'";
				
				//PUT IN ENGLISH
				button13.Text = "Load Device image file";
				button1.Text = "Load USB Dongle image file";
				Device_upgrade_label3.Text = "LORVATRA NS360 Pocket V2";
				
				//pour corrigrer option anglaise
				switch (param_user.altitude)
				{
					// Maps either language's stored unit name to the English display text. This
					// branch does not assign the stored value first, so an unknown value leaves
					// whatever text the box already had.
					case "Mètres": altitudecomboBox.Text = "Meters"; break;
					case "Pieds": altitudecomboBox.Text = "Feet"; break;
					case "Meters": altitudecomboBox.Text = "Meters"; break;
					case "Feet": altitudecomboBox.Text = "Feet"; break;
				}
				switch (param_user.distance)
				{
					case "Mètres": distancecomboBox.Text = "Meters"; break;
					case "Miles Nautiques": distancecomboBox.Text = "Nautical Miles"; break;
					case "Meters": distancecomboBox.Text = "Meters"; break;
					case "Nautical Miles": distancecomboBox.Text = "Nautical Miles"; break;
				}

				toolTip1.SetToolTip((System.Windows.Forms.Control)Timezone_label, "Enter your timezone for GPS UTC time synchronization");
				toolTip1.SetToolTip((System.Windows.Forms.Control)Distance_label, "GPS data display set accordingly");
				toolTip1.SetToolTip((System.Windows.Forms.Control)Altitude_label, "GPS data display set accordingly");
				toolTip1.SetToolTip((System.Windows.Forms.Control)button_RF_Tune, "Wireless communication optimization (" + param_user.RF_Dongle_frequency_offset + ")");
				
			    //MAGVAR
			    int selectIndex;
			    selectIndex = comboBoxMagVar.SelectedIndex;
			    comboBoxMagVar.Items.Clear();
				labelMAGVAR.Text = "Magnetic variation";
				// Same count and order as the French list, with the direction word placed first,
				// so the restored index names the same variation in either language.
				for(int i = 45; i > 1; i--)
				{
					comboBoxMagVar.Items.Add("West " + i + " degrees");
				}
				comboBoxMagVar.Items.Add("West 1 degree");
				comboBoxMagVar.Items.Add("0 degree");
				comboBoxMagVar.Items.Add("East 1 degree");
				for(int i = 2; i <= 45; i++)
				{
					comboBoxMagVar.Items.Add("East " + i + " degrees");
				}
				comboBoxMagVar.SelectedIndex = selectIndex;

				toolTip1.SetToolTip((System.Windows.Forms.Control)labelMAGVAR, "The magnetic variation varies with respect to the geographic position; the NS360 Pocket V2 can be adjusted according to your specific location");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxMagVar, "The magnetic variation varies with respect to the geographic position; the NS360 Pocket V2 can be adjusted according to your specific location");
				
				//DEVOffset
			    selectIndex = comboBoxDevOffset.SelectedIndex;
			    comboBoxDevOffset.Items.Clear();
				labelDEVOffset.Text = "Product installation offset";
				// Same 360-entry layout as the French branch: index n is n - 179 degrees, and 0
				// degree sits at index 179.
				for(int i = -179; i < -1; i++)
				{
					comboBoxDevOffset.Items.Add("" + i + " degrees");
				}
				comboBoxDevOffset.Items.Add("-1 degree");
				comboBoxDevOffset.Items.Add("0 degree");
				comboBoxDevOffset.Items.Add("+1 degree");
				for(int i = 2; i <= 180; i++)
				{
					comboBoxDevOffset.Items.Add("+" + i + " degrees");
				}
				comboBoxDevOffset.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDEVOffset, "If the NS360 Pocket V2 isn’t facing the same direction as the boat you can compensate the difference with this parameter");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxDevOffset, "If the NS360 Pocket V2 isn’t facing the same direction as the boat you can compensate the difference with this parameter");
				
				//SLDOffset
			    selectIndex = comboBoxSLDOffset.SelectedIndex;
			    comboBoxSLDOffset.Items.Clear();
				labelSLD.Text = "Start line distance offset";
				// Same bounds and step as the French loops, so the item count matches. Both ranges
				// use "meters", with no singular form.
				for(float i = 0; i < 2; i = i + 0.1F)
				{
					comboBoxSLDOffset.Items.Add(Math.Round(i, 1) + " meters");
				}
				for(float i = 2; i <= 20.1; i = i + 0.1F)
				{
					comboBoxSLDOffset.Items.Add(Math.Round(i, 1) + " meters");
				}
				comboBoxSLDOffset.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSLD, "Corresponds to the distance from the front of the boat to the NS360 Pocket V2");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxSLDOffset, "Corresponds to the distance from the front of the boat to the NS360 Pocket V2");
				
				//TIMExit
			    selectIndex = comboBoxTIMExit.SelectedIndex;
			    comboBoxTIMExit.Items.Clear();
				labelTIMExit.Text = "Timer exit mode";
				// Same order and short codes as the French list; only the descriptions differ.
				string[] items = new string[] {	"MH - Compass",
				                         		"SLD - Start line distance",
				                         		"Wxx - Waypoint",
				                         		"Rxx - Route",
				                         		"SP - Speed"
				                         	   };
				comboBoxTIMExit.Items.AddRange(items);
				comboBoxTIMExit.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelTIMExit, "The NS360 Pocket V2 will switch automatically to the selected mode at the end of the timer down-counting");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxTIMExit, "The NS360 Pocket V2 will switch automatically to the selected mode at the end of the timer down-counting");
				
				//SLDExit
			    selectIndex = comboBoxSLDExit.SelectedIndex;
			    comboBoxSLDExit.Items.Clear();
				labelSLDExit.Text = "Start line distance exit mode";
				string[] items2 = new string[] {	"MH - Compass",
				                         		"SLD - Start line distance",
				                         		"Wxx - Waypoint",
				                         		"Rxx - Route",
				                         		"SP - Speed"
				                         	   };
				comboBoxSLDExit.Items.AddRange(items2);
				comboBoxSLDExit.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSLDExit, "The NS360 Pocket V2 will switch automatically to the selected mode when the start line mode is over");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxSLDExit, "The NS360 Pocket V2 will switch automatically to the selected mode when the start line mode is over");
				
				//Route
			    selectIndex = comboBoxRoute.SelectedIndex;
			    comboBoxRoute.Items.Clear();
				labelRoute.Text = "Route mode : next Waypoint switching threshold";
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxRoute, "Maximum distance to the target Waypoint before switching to the next Waypoint");
				
				// Index n again means 50 × (n + 1) meters, matching the French thresholds one for
				// one.
				string[] items3 = new string[] {	"50 meters",
				                         		"100 meters",
				                         		"150 meters",
				                         		"200 meters",
				                         		"250 meters",
				                         		"300 meters",
				                         		"350 meters",
				                         		"400 meters",
				                         		"450 meters",
				                         		"500 meters"
				                         	   };
				comboBoxRoute.Items.AddRange(items3);
				comboBoxRoute.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelRoute, "Route GPS points switching context : maximum distance to the current waypoint before switching to the next one");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxRoute, "Route GPS points switching context : maximum distance to the current waypoint before switching to the next one");
		
				//BarGraph
			    selectIndex = comboBoxBarGraph.SelectedIndex;
			    comboBoxBarGraph.Items.Clear();
				labelBarGraph.Text = "Bargraph resolution";
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxBarGraph, "Selection of the resolution for each brick displayed in the cantral bargraph");
				string[] items4 = new string[] {	"OFF",
				                         		"1 degree",
				                         		"2 degrees",
				                         		"3 degrees",
				                         		"4 degrees",
				                         		"5 degrees"
				                         	   };
				comboBoxBarGraph.Items.AddRange(items4);
				comboBoxBarGraph.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelBarGraph, "Resolution of each segment of the bar graph");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxBarGraph, "Resolution of each segment of the bar graph");
				//WP all
			    int selectIndex1 = comboBoxWPheading.SelectedIndex;
			    int selectIndex2 = comboBoxWPspeed.SelectedIndex;
			    int selectIndex3 = comboBoxWPdistance.SelectedIndex;
			    int selectIndex4 = comboBoxWPDiffheading.SelectedIndex;
				
			    comboBoxWPheading.Items.Clear();
			    comboBoxWPspeed.Items.Clear();
			    comboBoxWPdistance.Items.Clear();
			    comboBoxWPDiffheading.Items.Clear();
				groupBoxWP.Text = "Waypoint menu : display time";
				
				// Index 0 is OFF and index n is n seconds, the same positions as in the French
				// list.
				string[] items5 = new string[] {	"OFF",
				                         		"1 sec",
				                         		"2 sec",
				                         		"3 sec",
				                         		"4 sec",
				                         		"5 sec",
				                         		"6 sec",
				                         		"7 sec",
				                         		"8 sec",
				                         		"9 sec",
				                         		"10 sec"
				                         	   };
				comboBoxWPheading.Items.AddRange(items5);
				comboBoxWPspeed.Items.AddRange(items5);
				comboBoxWPdistance.Items.AddRange(items5);
				comboBoxWPDiffheading.Items.AddRange(items5);
				comboBoxWPheading.SelectedIndex = selectIndex1;
				comboBoxWPspeed.SelectedIndex = selectIndex2;
				comboBoxWPdistance.SelectedIndex = selectIndex3;
				comboBoxWPDiffheading.SelectedIndex = selectIndex4;
				toolTip1.SetToolTip((System.Windows.Forms.Control)groupBoxWP, "If all dureations are set to 0, the Waypoint mode will be disabled on the NS360 Pocket V2");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPheading, "Waypoint mode : display time for the heading to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPDiffheading, "Waypoint mode : display time for the heading difference to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPspeed, "Waypoint mode : display time for the speed to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxWPdistance, "Waypoint mode : display time for the distance to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelHeading, "Waypoint mode : display time for the heading to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDiffHeading, "Waypoint mode : display time for the heading difference to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelSpeed, "Waypoint mode : display time for the speed to waypoint");
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelDistance, "Waypoint mode : display time for the distance to waypoint");
				labelHeading.Text = "Heading";
				labelDiffHeading.Text = "Diff.Heading";
				labelSpeed.Text = "Speed";
				labelDistance.Text = "Distance";
				
				//Calibration
			    selectIndex = comboBoxCalib.SelectedIndex;
				labelCalib.Text = "Compass calibration";
				// Same three-versus-two rule as the French branch, keyed on the item count the box
				// holds right now.
				if (comboBoxCalib.Items.Count == 3)
				{
					string[] items6 = new string[] {	"Default LORVATRA calibration",
					                         		"Launch user calibration at next power on",
					                         		"User calibration"
					                         	   };
				    comboBoxCalib.Items.Clear();
					comboBoxCalib.Items.AddRange(items6);
				}
				else
				{
					string[] items7 = new string[] {	"Default LORVATRA calibration",
					                         		"Launch user calibration at next power on"
					                         	   };
				    comboBoxCalib.Items.Clear();
					comboBoxCalib.Items.AddRange(items7);
				}
				
				comboBoxCalib.SelectedIndex = selectIndex;
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelCalib, "User selection of : the factory default settings for the magnetic compass calibration values, user self calibration values, launch of manual calibration at the next power on");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxCalib, "User selection of : the factory default settings for the magnetic compass calibration values, user self calibration values, launch of manual calibration at the next power on");
				
				//LogGPSTime
			    selectIndex = comboBoxLoggerGPS.SelectedIndex;
			    comboBoxLoggerGPS.Items.Clear();
				labelLoggerGPS.Text = "GPS Logger : time in between each point";
				// Same thirty entries as the French branch, so the restored index keeps its number
				// of seconds.
				for(int i = 1; i <= 30; i++)
				{
					comboBoxLoggerGPS.Items.Add(i + " sec");
				}
				comboBoxLoggerGPS.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelLoggerGPS, "GPS logger : define the time in between each point and the start condition for the record");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxLoggerGPS, "Setup the time in between each point");
				
				//LogGPS
			    selectIndex = comboBoxLoggerGPScondition.SelectedIndex;
			    comboBoxLoggerGPScondition.Items.Clear();
				// Same three conditions in the French order: no record, always on, from the end of
				// the countdown.
				string[] items8 = new string[] {	"No record",
				                         		"GPS trace record always ON",
				                         		"GPS trace record at end of timer down"
				                         	   };
				comboBoxLoggerGPScondition.Items.AddRange(items8);
				comboBoxLoggerGPScondition.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxLoggerGPScondition, "Define if the GPS log is disabled, starts when the NS360 Pocket V2 is powered or when the NS360 Pocket V2 timer starts up-counting (the satellite coverage must be good enough)");
				
				buttonsetuploadfromdevice.Text = "Load parameters from the NS360 Pocket V2";
				
				buttonsetupsavetodevice.Text = "Save parameters to the NS360 Pocket V2";
				
				// Detach, rebuild from the English unit arrays, restore the index, then reattach,
				// as in the French branch.
				altitudecomboBox.SelectedIndexChanged -= new System.EventHandler(this.AltitudecomboBox_SelectedIndexChanged);
				selectIndex = altitudecomboBox.SelectedIndex;
			    altitudecomboBox.Items.Clear();
				altitudecomboBox.Items.AddRange(item_altitude_english);
				altitudecomboBox.SelectedIndex = selectIndex;
				altitudecomboBox.SelectedIndexChanged += new System.EventHandler(this.AltitudecomboBox_SelectedIndexChanged);
				
				selectIndex = distancecomboBox.SelectedIndex;
				distancecomboBox.SelectedIndexChanged -= new System.EventHandler(this.DistancecomboBox_SelectedValueChanged);
			    distancecomboBox.Items.Clear();
				distancecomboBox.Items.AddRange(item_distance_english);
				distancecomboBox.SelectedIndex = selectIndex;
				distancecomboBox.SelectedIndexChanged += new System.EventHandler(this.DistancecomboBox_SelectedValueChanged);
				

/// trace gps		
				selectIndex = comboBoxMAGGPS_Head.SelectedIndex;
			    comboBoxMAGGPS_Head.Items.Clear();
				labelMAGGPS_Head.Text = "Trace record heading type";
				// Same two-entry order as the French list: magnetic first, COG second.
				string[] items9 = new string[] {	"Magnetic heading",
				                         		"GPS heading (COG)"
				                         	   };								   
				comboBoxMAGGPS_Head.Items.AddRange(items9);
				comboBoxMAGGPS_Head.SelectedIndex = selectIndex;
				
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelMAGGPS_Head, "Allow to choose if the heading is based on the magnetic sensor or the GPS");
				toolTip1.SetToolTip((System.Windows.Forms.Control)comboBoxMAGGPS_Head, "Allow to choose if the heading is based on the magnetic sensor or the GPS");
				
				
				helpToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
				helpToolStripMenuItem.Text = "Online manual";
				
				labelTIMactivateSLD.Text = "SLD displayed on Timer activation";
				// Set to the English default text before the rebuild; the restored index then
				// selects the item.
				comboBoxlabelTIMactivateSLD.Text = "Disabled";
//comboBoxlabelTIMactivateSLD
				selectIndex = comboBoxlabelTIMactivateSLD.SelectedIndex;
				toolTip1.SetToolTip((System.Windows.Forms.Control)labelTIMactivateSLD, "Allow to enable or disable the automatic display of the start line distance function when the timer is started");
				comboBoxlabelTIMactivateSLD.Items.Clear();
				string[] items10 = new string[] {"Disabled","Enabled"};								   
				comboBoxlabelTIMactivateSLD.Items.AddRange(items10);
				comboBoxlabelTIMactivateSLD.SelectedIndex = selectIndex ;
				
				
				button2.Text = "Click to register your product";
				linkLabel1.Text = "(Check for updates)";
				
				
		}//end of english else
			// Runs for both languages after every combo box, including the unit boxes, holds its
			// translated items and restored selection.
			update_text_box_GPS(Navigations);
			// Re-enabled only here, after all the relabeling and the GPS text refresh have
			// completed.
			timer3_active = true;
		}//end of function
}//end of class
}//end of namespace
