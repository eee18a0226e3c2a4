/*
 * Menu, toolbar, window and drag-and-drop handlers of the main MDI form turn user commands into
 * calls on the online measurement handler, on the active child window's graph and measurement
 * list, on sequences and on the shared settings. Starting a measurement takes its device, rate,
 * list and save options either from a start dialog or from the active sequence, and stopping also
 * notifies that sequence. Edit and view handlers cast ActiveMdiChild to MDIChild, show a dialog
 * and redraw on OK. Most file dialogs start in the settings' measureDir and write the chosen
 * folder back, serializing the settings so the next dialog opens there. At startup the form
 * handles command-line files, shows the splash screen and offers to reopen leftover temporary
 * files.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Communication;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;
using ZenraVex.DataClasses;
using MeasurementList=ZenraVex.DataClasses.MeasurementList;
using Measurement=ZenraVex.DataClasses.Measurement;
using Channel=ZenraVex.DataClasses.Channel;
using System.IO;
using System.Diagnostics;



namespace ZenraVex
{
	public partial class MDIParent : Form
	{
		#region Signal-Behandlung
		/// <summary>
		/// Acts only in the STOPPED or PAUSED state. From STOPPED it gathers start parameters from
		/// either the start dialog or the active sequence, then calls Start and reports the result.
		/// In any other state the item does nothing.
		/// </summary>
		private void start_onlineToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool autoSave;
			string file = "";
			bool autoRepeat;
			int speed = 300;
			ZenraVex.DataClasses.MeasurementList measurementList = null;
			DeviceInfo devInfo = null;
            // The dialog path always shows the graph view; a sequence replaces this with its own
            // viewing type.
            Sequence.SeqViewingType eViewType = Sequence.SeqViewingType.eGraphView;

			if (OnlineMeasurementHandler.OnlineState.STOPPED == m_onlineMeasurementHandler.onlineState)
			{
				if (null == m_ActiveSequence)
				{
					// kein Sequence ist aktiv, also den Measure-Dialog anzeigen
					devInfo = DetermineSelectedDevice(DeviceInfo.DeviceType.unkown, DeviceInfo.DeviceType.FCU);
					if (devInfo != null)
					{
						DlgDeviceStartOnline dlg = new DlgDeviceStartOnline(devInfo);
						dlg.AsPrjMeasure = ViewClasses.DlgDeviceStartOnline.DlgType.OnlineMeasure;
						if (DialogResult.OK == dlg.ShowDialog())
						{
							autoSave = dlg.AutoSave;
							autoRepeat = dlg.AutoRepeat;
							speed = dlg.GetTransmissionRate();
							measurementList = dlg.GetMeasurementList();
							// A save file is only asked for when the measurement both saves and
							// repeats automatically. Otherwise file stays empty and is passed to
							// Start that way.
							if (autoSave && autoRepeat)
							{
								SaveFileDialog fdlg = new SaveFileDialog();
								fdlg.InitialDirectory = BasicSettings.getInstance().measureDir;
								ZenraVex.DataClasses.MeasurementList list = dlg.GetMeasurementList();
								if (list != null && list.measurements.Count > 0)
									fdlg.FileName = dlg.GetMeasurementList().measurements[0].name;
								// The device type picks the filter and default extension: SME
								// devices get "sceo" and every other type gets "scpo".
								if (devInfo.Device == DeviceInfo.DeviceType.SME)
								{
									fdlg.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCEO");
									fdlg.DefaultExt = "sceo";
								}
								else
								{
									fdlg.Filter = StringLoader.getInstance().LoadString("KEY_FILE_FILTER_SCPO");
									fdlg.DefaultExt = "scpo";
								}
								if (fdlg.ShowDialog(this) == DialogResult.OK)
								{
									file = fdlg.FileName;
									BasicSettings.getInstance().measureDir = Path.GetDirectoryName(fdlg.FileName);
									// The settings are serialized immediately, so the new folder
									// persists even if the measurement then fails to start.
									BasicSettings.SerializeObject(BasicSettings.getInstance());
								}
								else
								{
									// Abbruch
									return;
								}
							}
						}
						else
						{
							// Abbruch
							return;
						}
					}
					else
					{
						// nichts zu tun, kein Measure-Dialog anzeigen  
						return;
					}
				}
				else
				{
					// ein Sequence ist aktiv, also eine einfache Messung konfigurieren
					autoSave = m_ActiveSequence.AutoSave;
					file = m_ActiveSequence.AutoSaveFile;
					autoRepeat = m_ActiveSequence.AutoRepeat;
					devInfo = m_ActiveSequence.SelectedDevice;
					speed = m_ActiveSequence.TransmissionRate;
					eViewType = m_ActiveSequence.ViewingType;
					try
					{
						// If the sequence's view template can't be read, the exception is
						// swallowed and measurementList stays null, so Start still runs and
						// receives null.
						measurementList = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), m_ActiveSequence.ViewTemplateFile, false, true, true);
					}
					catch (Exception)
					{
					}
				}

                if (devInfo == null)
                {
                    return;
                }

                // Both branches converge here with device, rate, list, save flag, file, repeat
                // flag and view type set. The mode is always eOnlineMeasure and this form is
                // passed as the last argument.
                ConnectionStatus returnValue =  m_onlineMeasurementHandler.Start(devInfo,
                                             speed,
                                             measurementList,
                                             autoSave,
                                             file,
                                             autoRepeat,
                                             MDIChild.OnlineModeType.eOnlineMeasure,
                                             eViewType,
                                             null,
                                             this);
				if (ConnectionStatus.OK == returnValue)
				{
					// alle OK
					updateActionItems();
				}
				else
					if (ConnectionStatus.NO_SENSOR_ERROR == returnValue)
					{
						// das selektierte Device ist gar nicht online
						MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_NO_SENSOR_CONNECTED"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
					}
					else
					{
						// anderer Fehler
                        string message = m_onlineMeasurementHandler.getLastCurrentConnectionErrorStr();
                        string bookTitle = StringLoader.getInstance().LoadString("KEY_ERROR_DATA_TRANSFER");
                        // Adds the handler's last connection error text only if it is not empty.
                        // For example, with title "Transfer error" and message "timeout", the box
                        // shows "Transfer error: timeout".
                        if (message.Length > 0 )
                        {
                            bookTitle = bookTitle + ": "+ message;
                        }
                        MessageBox.Show(bookTitle, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
					}
			}
			else
			{
				// die Online Messung ist im Status PAUSE, also wieder weiter machen
				if (OnlineMeasurementHandler.OnlineState.PAUSED == m_onlineMeasurementHandler.onlineState)
				{
					// In the PAUSED state the start item makes the same Pause() call as the pause
					// item, and this is what continues the measurement.
					m_onlineMeasurementHandler.Pause();
					updateActionItems();
				}
			}
		}


		private void stop_onlineToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Stop is only sent to a running or paused measurement, but the sequence check below
			// runs even when nothing was running.
			if (OnlineMeasurementHandler.OnlineState.STOPPED != m_onlineMeasurementHandler.onlineState)
			{
				// stop Online Messung
				m_onlineMeasurementHandler.Stop();
			}

			// notify Sequence
			if (m_ActiveSequence != null)
			{
				// A single-measure sequence ends on every stop. A measure-interval sequence ends
				// only once all its intervals have started, so stops between intervals keep it
				// running.
				if (Sequence.SeqIntervallType.eSingleMeasure == m_ActiveSequence.IntervallType || 
				   (Sequence.SeqIntervallType.eIntervallMeasure == m_ActiveSequence.IntervallType &&
				     m_ActiveSequence.AllIntervallsStarted()))
				{
					StopSequence();
				}
			}
		}

		private void pause_onlineToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// There is no state check here, so the outcome depends on the handler's current state;
			// the action items are refreshed afterwards to match.
			m_onlineMeasurementHandler.Pause();
			updateActionItems();
		}
		#endregion

		#region edittoolStrip handler

		private void changelangToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Gerät erfragen und eine LNG-Datei erfragen
			DeviceInfo devinfo = DetermineSelectedDevice(DeviceInfo.DeviceType.unkown, DeviceInfo.DeviceType.FCU);
			if (devinfo == null)
			{
				// nichts zu tun, kein Measure-Dialog anzeigen  
				return;
			}
			// The language dialog is built for the device type so it can offer matching language
			// files.
			DlgDeviceLanguage dlg = new DlgDeviceLanguage(devinfo.Device);
			if (DialogResult.OK != dlg.ShowDialog())
			{
				return;
			}
			// Sprachdatei transferieren
			Connection connection = null;
			// The connection class is chosen by device type. The other branches cover SMP and SMM.
			if (devinfo.Device == DeviceInfo.DeviceType.SME)
			{
				connection = new SMEConnection();
			}
			else
				if (devinfo.Device == DeviceInfo.DeviceType.SMP)
				{
					connection = new SMPConnection();
				}
				else
					if (devinfo.Device == DeviceInfo.DeviceType.SMM)
					{
						connection = new SMConnection();
					}

			// Opens the connection with the selected device and 0 as second argument. If opening
			// fails, the handler returns before Close is reached.
			if (ConnectionStatus.OK != connection.Open(devinfo, 0))
			{
				MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
				return;
			}
			if (ConnectionStatus.OK != connection.SendLanguageFile(dlg.GetSelectedLanguageFile()))
			{
				MessageBox.Show(StringLoader.getInstance().LoadString("KEY_ERROR_SEND_LANGUAGE_FILE"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
			}
			else
			{
				MessageBox.Show(StringLoader.getInstance().LoadString("KEY_LANGUAGE_FILE_TRANSFERRED"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
			}
			// Close runs after the send attempt, whether the send succeeded or not.
			connection.Close();
		}

		private void insertCursorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgCursor dlg = new DlgCursor();
			// The dialog works on the active window's graph, but on OK every child window is
			// redrawn, not only the active one.
			dlg.graph = (ActiveMdiChild as MDIChild).graph;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				foreach (Form form in this.MdiChildren)
				{
					(form as MDIChild).updateView();
				}
			}
		}

		private void commentToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (null == ActiveMdiChild)
			{
				return;
			}
			MDIChild mdiChild = (ActiveMdiChild as MDIChild);
			DlgComment dlg = new DlgComment();
			// The comment, header and footer are passed in encoded form and written back only on
			// OK, so Cancel leaves the list unchanged.
			dlg.encodedText = mdiChild.measurementList.comment;
			dlg.encodedHeader = mdiChild.measurementList.header;
			dlg.encodedFooter = mdiChild.measurementList.footer;
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				mdiChild.measurementList.comment = dlg.encodedText;
				mdiChild.measurementList.header = dlg.encodedHeader;
				mdiChild.measurementList.footer = dlg.encodedFooter;
				// Fenster neu zeichnen
				mdiChild.updateView();
			}
		}



		private void channelsFromFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			addChannelsFromFileToolStripMenuItem_Click(false);
		}

		private void channelsFromFileAppendToolStripMenuItem_Click(object sender, EventArgs e)
		{
			addChannelsFromFileToolStripMenuItem_Click(true);
		}

		/// <summary>
		/// Loads measurements from a file into the active window's list. With append it first tries
		/// TryAppend. If that fails, or without append, the measurements are added as new lettered
		/// measurements with their own Y axes.
		/// </summary>
		private void addChannelsFromFileToolStripMenuItem_Click(bool append)
		{
			if (null == ActiveMdiChild)
			{
				return;
			}
			MDIChild mdiChild = (ActiveMdiChild as MDIChild);

			StringLoader sLoader = StringLoader.getInstance();
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
			// The filter string joins five filter entries with "|". The last two use a format
			// string filled with the application title.
			dlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_ALL_MEASURE")
				+ "|" + sLoader.LoadString("KEY_FILE_FILTER_SCEO")
				+ "|" + sLoader.LoadString("KEY_FILE_FILTER_SCEM")
				+ "|" + sLoader.LoadString(String.Format(sLoader.LoadString("KEY_FILE_FILTER_SCA"), sLoader.LoadString("KEY_APPLICATION_TITLE")))
				+ "|" + sLoader.LoadString(String.Format(sLoader.LoadString("KEY_FILE_FILTER_SCB"), sLoader.LoadString("KEY_APPLICATION_TITLE")));
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				string fileName = dlg.FileName;
				try
				{
					MeasurementList measurementList;
					// The extension is compared in upper case, so ".sca" and ".SCB" both take the
					// legacy reader. Every other file is deserialized as a MeasurementList.
					if (".SCA" == Path.GetExtension(fileName).ToUpper() || ".SCB" == Path.GetExtension(fileName).ToUpper())
					{
						measurementList = OpenLegacyFile(fileName);
					}
					else
					{
						measurementList = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), dlg.FileName, false, true, true);
					}
					if (measurementList != null)
					{
						foreach (Measurement measurement in measurementList.measurements)
						{
							// Each loaded measurement syncs its channels with its input
							// description before it is merged or added.
							measurement.SyncChannelsWithInputDesc();
						}

						MeasurementList list = mdiChild.measurementList;

						if (append)
						{
							if (list.TryAppend(measurementList))
							{
								updateActionItems();

								// Fenster neu zeichnen
								mdiChild.updateView();
								// A successful append returns at once, so the default folder below
								// is not updated on this path.
								return;
							}
							else
							{
								// If the append is refused, the user is asked whether to continue.
								// Yes falls through and adds the file's measurements as separate
								// new measurements.
								DialogResult bResult = MessageBox.Show(string.Format(sLoader.LoadString("KEY_ERROR_CAN_NOT_APPEND_CH"), Text), sLoader.LoadString("KEY_APPLICATION_TITLE"),
																MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
								if (DialogResult.No == bResult || DialogResult.Cancel == bResult)
									return;
							}
						}

						// die neuen Messungen ansteigend mit Buchstaben versehen
						int index = list.measurements.Count;
						// Letters continue after the existing measurements and stop after 'Z'. For
						// example, with 2 existing measurements, 3 loaded ones become C, D and E.
						// With 25 existing ones, only the first loaded one is added, as Z, and the
						// rest are dropped.
						for (int i = 0; i < measurementList.measurements.Count && index < 26; i++, index++)
						{
							Measurement measurement = measurementList.measurements[i];
							measurement.short_name = Char.ToString((char)('A' + index));

							// die Kanäle mit korrekten shortnames versehen
							for (int j = 0; j < measurement.channels.Count; j++)
							{
								// Channel names combine the letter with a 1-based index, e.g. C1
								// and C2. A yAxis of -1 clears the old axis so that createYAxis
								// can assign a new one for this list.
								measurement.channels[j].short_name = measurement.short_name + String.Format("{0}", j + 1);
								measurement.channels[j].viewingOptions.yAxis = -1;
							}
							list.measurements.Add(measurement);

							// Y-Achsen auch in der Anzeige anfügen
							list.viewingOptions.createYAxis(measurement);
						}

						updateActionItems();

						// Fenster neu zeichnen
						mdiChild.updateView();
					}
					// der Vorgabeordner wird auf den Ordner der letzten Datei gesetzt
					BasicSettings.getInstance().measureDir = Path.GetDirectoryName(dlg.FileName);
					BasicSettings.SerializeObject(BasicSettings.getInstance());
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
				}
			}
		}

		private void calcUnitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgUnitProperties dlg = new DlgUnitProperties();
			dlg.viewingOptions = (ActiveMdiChild as MDIChild).measurementList.viewingOptions;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				(ActiveMdiChild as MDIChild).updateView();
			}
		}

		private void textToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Each channel is offered as "short name [unit]", e.g. "A1 [V]". Assigning a text to a
			// channel is only allowed when the X axis is time-based.
			DlgTextPropertiesEx dlg = new DlgTextPropertiesEx(false, (ActiveMdiChild as MDIChild).graph);
			dlg.textItem = new TextItem();
			dlg.assignPossible = ((ActiveMdiChild as MDIChild).measurementList.viewingOptions.xAxisProperties.baseMode == DataClasses.XAxisProperties.BaseMode.eTime);
			foreach (ZenraVex.DataClasses.Measurement measurement in (ActiveMdiChild as MDIChild).measurementList.measurements)
			{
				foreach (ZenraVex.DataClasses.Channel channel in measurement.channels)
				{
					dlg.channels.Add(channel.short_name + " [" + channel.unit + "]");
				}
			}
			if (DialogResult.OK == dlg.ShowDialog())
			{
				(ActiveMdiChild as MDIChild).graph.NewText(dlg.textItem);
			}
		}

		private void lineToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgLineProperties dlg = new DlgLineProperties(false, (ActiveMdiChild as MDIChild).graph);
			dlg.lineItem = new LineItem();
			if (DialogResult.OK == dlg.ShowDialog())
			{
				(ActiveMdiChild as MDIChild).graph.NewLine(dlg.lineItem);
			}
		}

		private void cursorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgCursor dlg = new DlgCursor();
			dlg.graph = (ActiveMdiChild as MDIChild).graph;
			if (DialogResult.OK == dlg.ShowDialog())
			{
				foreach (Form form in this.MdiChildren)
				{
					(form as MDIChild).updateView();
				}
			}
		}


		// Bearbeiten Color Coding
		private void legendToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgLegendView dlg = new DlgLegendView();
			// The dialog gets the active list itself and its result is not checked, so nothing is
			// redrawn afterwards.
			dlg.measurementList = (ActiveMdiChild as MDIChild).measurementList;
			dlg.ShowDialog();
		}


		private void channelAxistoolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgCalcChannelAxisProperties dlg = new DlgCalcChannelAxisProperties();
			// On OK the list held by the dialog is assigned back to the window, since the dialog
			// may hand back a changed list.
			dlg.measurementList = (ActiveMdiChild as MDIChild).measurementList;
			dlg.mdiChild = (ActiveMdiChild as MDIChild);
			if (DialogResult.OK == dlg.ShowDialog())
			{
				(ActiveMdiChild as MDIChild).measurementList = dlg.measurementList;
				updateActionItems();
				(ActiveMdiChild as MDIChild).updateView();
			}
		}

		// Help-About handler
		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgAbout dlg = new DlgAbout();
			dlg.ShowDialog();
		}

		private void statusColortoolStripMenuItem_Click(object sender, EventArgs e)
		{
			DlgStatusColor dlg = new DlgStatusColor();
			// The channel list is filled with every channel of every measurement in the active
			// list.
			dlg.channels.Clear();
			MeasurementList measurementList = (ActiveMdiChild as MDIChild).measurementList;
			dlg.viewingOptions = measurementList.viewingOptions;
			foreach (Measurement measurement in measurementList.measurements)
			{
				foreach (Channel channel in measurement.channels)
				{
					dlg.channels.Add(channel);
				}
			}
			if (DialogResult.OK == dlg.ShowDialog())
			{
				(ActiveMdiChild as MDIChild).updateView();
			}
		}


		private void exgraphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).CopyGraphToClipboard();
		}
		#endregion

		#region viewtoolStrip handler
		/// <summary>
		/// Each view item switches the active window's view type and then refreshes the action
		/// items so they match the new view.
		/// </summary>
		private void graphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).changeView(MDIChild.ViewType.eGraph);
			updateActionItems();
		}

		private void graphScopeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).changeView(MDIChild.ViewType.eScope);
			updateActionItems();
		}

		private void numberToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).changeView(MDIChild.ViewType.eValue);
			updateActionItems();
		}

		private void gaugeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).changeView(MDIChild.ViewType.eGauge);
			updateActionItems();
		}

		private void barGraphToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).changeView(MDIChild.ViewType.eBarGraph);
			updateActionItems();
		}

		#endregion
		#region MDI window
		/// <summary>
		/// Closing is cancelled while a sequence is active, so a sequence must be stopped before
		/// the application can exit.
		/// </summary>
		private void MDIParent_FormClosing(object sender, FormClosingEventArgs e)
		{
			StringLoader sLoader = StringLoader.getInstance();
			if (m_ActiveSequence != null)
			{
				MessageBox.Show(sLoader.LoadString("KEY_ERROR_STILL_SEQUENCE_ACTIVE"), sLoader.LoadString("KEY_APPLICATION_TITLE"));
				e.Cancel = true;
			}
		}

		/// <summary>
		/// After closing, the settings are saved, all temporary files are deleted and the SMP
		/// background scan is disabled.
		/// </summary>
		private void MDIParent_FormClosed(object sender, FormClosedEventArgs e)
		{
			// save settings on close
			BasicSettings.SerializeObject(BasicSettings.getInstance());

			// clean the exit
			ZenraVex.Utilities.TemporaryFileHelper.DeleteAllTemporaryFiles();
			Devices.DisableSMPBackgroundScan();
		}

		/// <summary>
		/// Files that don't exist are ignored without a message. A ".scsq" file starts a sequence,
		/// ".exe" files are skipped (this covers the program itself among the arguments), and every
		/// other file is opened. Case is ignored in each extension check.
		/// </summary>
		public void HandleFile(string file)
		{
			try
			{
				// Dateiname mit Kommandozeile übergeben?
				if (File.Exists(file))
				{
					if (Path.GetExtension(file).ToLower() == ".scsq")
					{
						// read sequence
						StartSequence(file);
					}
					else
						// Programm_starten Datei oder andere Datei?
						if (Path.GetExtension(file).ToLower() != ".exe")
						{
							OpenSelectedFile(file);
						}
				}
			}
			catch (System.Exception err)
			{
				MessageBox.Show(err.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
			}

		}

		private void MDIParent_Shown(object sender, EventArgs e)
		{
			// evtl. den Background scanner für SMPs aktivieren
			if (BasicSettings.getInstance().EthernetActive)
			{
				Devices.EnableSMPBackgroundScan();
			}

			#region args handling
			// evtl. Dateinamen aus der Kommandozeile übernehmen
			if (m_args != null)
			{
				foreach (string file in m_args)
				{
					HandleFile(file);
				}
				// The arguments are cleared after use so the files are handled only once.
				m_args = null;
			}
			#endregion


			// das Splash-Screen anzeigen
			WndSplash splash = new WndSplash();
			// The splash screen is modal, so the temporary-file prompt appears only after it is
			// closed.
			splash.ShowDialog(this);

			string[] list = ZenraVex.Utilities.TemporaryFileHelper.ListAllTemporaryFiles();

			// ich habe temporäre Dateien gefunden, also öffne sie
			if (list.Length > 0) // Anzahl Dateien
			{
				DialogResult result = MessageBox.Show(StringLoader.getInstance().LoadString("KEY_TEMP_FILES_FOUND_ON_STARTUP"), StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.YesNo);
				if (DialogResult.Yes == result)
				{
					foreach (string item in list)
					{
						try
						{
							// A recovered file is opened without a file name and remembers its
							// temporary path. It gets a fresh change-detection copy and is marked
							// as not saved, so it has to be saved under a new name.
							MDIChild child = OpenSelectedFile(item);
							child.temporaryFilePath = item;
							child.filename = "";
							child.setTitelText();

							// Kopie der Messliste fuer die Änderungserkennung erzeugen
							child.CreateChangeDetectionCopy();
							child.originalFileNotSaved = true;
						}
						catch(System.Exception err)
						{
							MessageBox.Show(err.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
                            // The first file that fails to open shows its error and stops the
                            // recovery, leaving the rest unopened.
                            return;
						}
					}

					return;
				}
				else
				{
					// A YesNo box returns only Yes or No, so answering No deletes all the
					// temporary files.
					if (DialogResult.No == result)
					{
						ZenraVex.Utilities.TemporaryFileHelper.DeleteAllTemporaryFiles();
					}
				}
			}
		}
		#endregion
		#region viewhandler
		/// <summary>
		/// Resets the zoom, leaves any interactive mode and redraws the window.
		/// </summary>
		private void normalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).graph.zoomReset();
			(ActiveMdiChild as MDIChild).graph.mode = CtrlGraph.UIMode.eNone;
			(ActiveMdiChild as MDIChild).updateView();
		}

		private void zoomBackToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).graph.zoomBack();
			(ActiveMdiChild as MDIChild).graph.mode = CtrlGraph.UIMode.eNone;
			(ActiveMdiChild as MDIChild).updateView();
		}

		/// <summary>
		/// Only sets the graph's mode, so the zoom itself happens through later mouse input on the
		/// graph.
		/// </summary>
		private void zoomToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).graph.mode = CtrlGraph.UIMode.eZoom;
		}

		private void mouseBlickToolStripMenuItem_Click(object sender, EventArgs e)
		{
			BasicSettings bs = BasicSettings.getInstance();
			// The handler serves both a menu item and a toolbar button and reads the checked state
			// of whichever was clicked. Any other sender returns without saving.
			if (sender is ToolStripMenuItem)
			{
				bs.mouseViewActive = (sender as ToolStripMenuItem).Checked;
			}
			else
				if (sender is ToolStripButton)
				{
					bs.mouseViewActive = (sender as ToolStripButton).Checked;
				}
				else
				{
					return;
				}
			BasicSettings.SerializeObject(bs);
			(ActiveMdiChild as MDIChild).graph.updateMouseViewActivation();
			updateActionItems();

		}

		private void visibleTitelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			(ActiveMdiChild as MDIChild).measurementList.viewingOptions.titleVisible = visibleTitelToolStripMenuItem.Checked;
			(ActiveMdiChild as MDIChild).graph.updateTitle();
		}


		private void MDIParent_MdiChildActivate(object sender, EventArgs e)
		{
			updateActionItems();
            if (ActiveMdiChild != null)
            {
                (ActiveMdiChild as MDIChild).ContextMenuStrip = contextMenuStrip;
            }
		}
		#endregion
		#region Handle Drag and Drop
		private void MDIParent_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Only file drops are accepted; any other data is refused.
				e.Effect = DragDropEffects.All;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}


		private void MDIParent_DragDrop(object sender, DragEventArgs e)
		{
			// Important: don't forget there may be more than one file dragged
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			// Each dropped file is opened in turn. The first failure shows its error and stops the
			// loop, so the files after it are not opened.
			for (int i = 0; i < files.Length; i++)
			{
				try
				{
					OpenSelectedFile(files[i]);
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
					break;
				}
			}
		}

		private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Help.ShowHelp(this, helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this),
            helpProvider.GetHelpKeyword(this));

		}

		#endregion

		private void updateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start(StringLoader.getInstance().LoadString("KEY_UPDATE_URL"));
		}

		private void kEYMENUHELPCATALOGToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Process.Start(StringLoader.getInstance().LoadString("KEY_CATALOG_URL"));
		}

		private void toolStripLoadView_Click(object sender, EventArgs e)
		{
			// Datei öffnen
			StringLoader sLoader = StringLoader.getInstance();
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
			dlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_ALL_SCP_MEASURE")
				+ "|" + sLoader.LoadString("KEY_FILE_FILTER_ALL_SCE_MEASURE");
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				try
				{
					// Only the viewing options of the loaded file are copied into the active list;
					// its measurements are not used.
					ZenraVex.DataClasses.MeasurementList measurementList = (MeasurementList)SerializationHelper.DeserializeObject(typeof(MeasurementList), dlg.FileName, false, true, true);
					(ActiveMdiChild as MDIChild).measurementList.CopyViewingOptions(measurementList);
					(ActiveMdiChild as MDIChild).updateView();
					// der Vorgabeordner wird auf den Ordner der letzten Datei gesetzt
					BasicSettings.getInstance().measureDir = Path.GetDirectoryName(dlg.FileName);
					BasicSettings.SerializeObject(BasicSettings.getInstance());
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"));
				}
			}
		}

		/// <summary>
		/// Toggles expert mode, saves it, then redraws every child window and refreshes the action
		/// items, since both depend on the mode.
		/// </summary>
		private void toolStripExpert_Click(object sender, EventArgs e)
		{
			// flip value
			BasicSettings.getInstance().expertMode = !BasicSettings.getInstance().expertMode;
			BasicSettings.SerializeObject(BasicSettings.getInstance());
			foreach (Form form in this.MdiChildren)
			{
				(form as MDIChild).updateView();
			}
			updateActionItems();

		}

		private void timerReadOutData_Tick(object sender, EventArgs e)
		{
		}

		// Sequence New
		private void SeqNewMenuItem_Click(object sender, EventArgs e)
		{
			DlgSequence dlg = new DlgSequence();
			if (DialogResult.OK == dlg.ShowDialog())
			{
				// jetzt die Seq speichern
				StringLoader sLoader = StringLoader.getInstance();
				SaveFileDialog saveDlg = new SaveFileDialog();
				saveDlg.InitialDirectory = BasicSettings.getInstance().measureDir;
				saveDlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_SCSQ");
				saveDlg.FileName = dlg.Sequence.Name;
				if (DialogResult.OK == saveDlg.ShowDialog(this))
				{
					// serialisieren
					SerializationHelper.SerializeObject(dlg.Sequence, saveDlg.FileName, true, false); // binarized
					dlg.Sequence.ManageLink(saveDlg.FileName);
					BasicSettings.getInstance().measureDir = Path.GetDirectoryName(saveDlg.FileName);
					BasicSettings.SerializeObject(BasicSettings.getInstance());
				}
			}
		}

		// Sequence Edit
		private void SeqEditMenuItem_Click(object sender, EventArgs e)
		{
			// Datei öffnen
			StringLoader sLoader = StringLoader.getInstance();
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = BasicSettings.getInstance().measureDir;
			dlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_SCSQ");
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				DlgSequence qDlg = new DlgSequence();
				// A read error here is shown to the user and editing is not started.
				try
				{
					// Sequences are read with different flags from those used for measurement
					// lists.
					qDlg.Sequence = (Sequence)SerializationHelper.DeserializeObject(typeof(Sequence), dlg.FileName, false, false, false);
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, sLoader.LoadString("KEY_APPLICATION_TITLE"));
					return;
				}
				if (DialogResult.OK == qDlg.ShowDialog())
				{
					// jetzt die Seq speichern
					if (qDlg.HasChanges())
					{
						SaveFileDialog saveDlg = new SaveFileDialog();
						saveDlg.InitialDirectory = BasicSettings.getInstance().measureDir;
						saveDlg.Filter = sLoader.LoadString("KEY_FILE_FILTER_SCSQ");
						saveDlg.FileName = dlg.FileName;
						if (DialogResult.OK == saveDlg.ShowDialog(this))
						{
							// serialisieren
							SerializationHelper.SerializeObject(qDlg.Sequence, saveDlg.FileName, true, false); // binarized
							qDlg.Sequence.ManageLink(saveDlg.FileName);
						}
					}
				}
				// The default folder is taken from the opened file, and it is updated even if the
				// edit was cancelled.
				BasicSettings.getInstance().measureDir = Path.GetDirectoryName(dlg.FileName);
				BasicSettings.SerializeObject(BasicSettings.getInstance());
			}
		}


		// Seq assign
		private void SeqAssignMenuItem_Click(object sender, EventArgs e)
		{
			DlgSeqenceBtn dlg = new DlgSeqenceBtn();
			dlg.ShowDialog();
			// The sequence buttons are refreshed after the dialog whatever it returned.
			UpdateSeqButtons();
		}
	}
}
