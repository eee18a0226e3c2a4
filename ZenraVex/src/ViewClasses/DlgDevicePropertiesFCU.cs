/*
 * Dialog that reads and writes an FCU device's product code and factor, either from a project file
 * or from a connected device. The values are held in one FCUProjectProperties object that an
 * embedded control edits. Loading and sending go through the base dialog's source and destination
 * combo entries: file entries use open and save dialogs, while device entries open a connection,
 * exchange the two values and close it. After each successful load or send, a serialized snapshot
 * of the properties is taken, and HasChanges compares a fresh serialization against it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using ZenraVex.Utilities;
using ZenraVex.Communication;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
	public class DlgDevicePropertiesFCU : DlgDevicePropertiesBase
	{
		/// <summary>
		/// The embedded control both shows and collects m_projectProperties; dataToView and
		/// viewToData are the only bridges between them here.
		/// </summary>
		private CtrlDevicePropFCUDevice m_CtrlDevicePropFCUDevice = new CtrlDevicePropFCUDevice ();
		private FCUProjectProperties m_projectProperties = new FCUProjectProperties ();
		/// <summary>
		/// XML text of m_projectProperties at the last load, save or send. HasChanges compares
		/// against it, so it must be set first, which InitView does.
		/// </summary>
		private string m_changeDetectionCopy;
		public DlgDevicePropertiesFCU ()
		{
		}

		protected override void InitView ()
		{
			this.helpProvider.SetHelpKeyword (this, "MESSGERAET_GERAETEEINSTELLUNGEN_VERWALTEN_FC1.htm");
			StringLoader instance = StringLoader.getInstance ();
			string pDevice = instance.LoadString ("KEY_FCU");
			base.AddSrcComboEntry (string.Format (instance.LoadString ("KEY_DLG_DEVICE_PROP_FCU_SOURCE_FILE"), pDevice));
			base.AddSrcComboEntry (string.Format (instance.LoadString ("KEY_DLG_DEVICE_PROP_FCU_SOURCE_DEVICE"), pDevice));
			// Index 1 is the device entry in each combo, since it is added second.
			this.SelectSrcComboEntry (1);
			base.AddDestComboEntry (string.Format (instance.LoadString ("KEY_DLG_DEVICE_PROP_FCU_DEST_FILE"), pDevice));
			base.AddDestComboEntry (string.Format (instance.LoadString ("KEY_DLG_DEVICE_PROP_FCU_DEST_DEVICE"), pDevice));
			this.SelectDestComboEntry (1);
			TabPage tabPage = new TabPage (instance.LoadString ("KEY_DLG_DEVICE_PROP_FCU_DEVICE"));
			tabPage.Controls.Add (this.m_CtrlDevicePropFCUDevice);
			tabPage.Controls [0].Dock = DockStyle.Fill;
			// The device tab is inserted at position 0, ahead of any existing pages.
			base.InsertPage (0, tabPage);
			this.DisableDestText ();
			// Pushing data to the view and reading it back before the snapshot makes the snapshot
			// match what HasChanges computes after its own viewToData, so an untouched dialog
			// reports no changes.
			this.dataToView ();
			this.viewToData ();
			this.CreateChangeDetectionCopy ();
		}

		protected override void LoadSrcComboEntry (int index)
		{
			switch (index) {
			case 0:
				{
					OpenFileDialog openFileDialog = new OpenFileDialog ();
					// With no current file, the dialog starts in the measurement directory;
					// otherwise it reopens the current file's folder and name.
					if (string.IsNullOrEmpty (this.SrcText)) {
						openFileDialog.InitialDirectory = BasicSettings.getInstance ().measureDir;
					} else {
						openFileDialog.FileName = Path.GetFileNameWithoutExtension (this.SrcText);
						openFileDialog.InitialDirectory = Path.GetDirectoryName (this.SrcText);
					}
					openFileDialog.Filter = StringLoader.getInstance ().LoadString ("KEY_FILE_FILTER_SCFD");
					if (openFileDialog.ShowDialog () == DialogResult.OK) {
						try {
							// The field is replaced only if deserialization succeeds; on an
							// exception, the previous properties and SrcText stay and only the
							// message is shown.
							this.m_projectProperties = (FCUProjectProperties)SerializationHelper.DeserializeObject (typeof(FCUProjectProperties), openFileDialog.FileName, false, true, true);
							this.SrcText = openFileDialog.FileName;
							this.dataToView ();
							this.viewToData ();
							this.CreateChangeDetectionCopy ();
						} catch (Exception ex) {
							MessageBox.Show (ex.Message, StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
						}
					}
					break;
				}
			case 1:
				{
					// When no device is selected, nothing happens and no message appears.
					DeviceInfo deviceInfo = MDIParent.DetermineSelectedDevice (DeviceInfo.DeviceType.FCU, DeviceInfo.DeviceType.unkown);
					if (deviceInfo != null) {
						FCUConnection digitIndicatorCommands = new FCUConnection ();
						if (digitIndicatorCommands.Open (deviceInfo) != ConnectionStatus.OK) {
							MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
							return;
						}
						uint productCode;
						float productionCodeFactor;
						ConnectionStatus connectionStatus = digitIndicatorCommands.Receive (out productCode, out productionCodeFactor);
						// The connection is closed before the status is checked, so every path
						// after a successful Open releases it.
						digitIndicatorCommands.Close ();
						if (connectionStatus == ConnectionStatus.OK) {
							this.m_projectProperties.productCode = productCode;
							this.m_projectProperties.factor = productionCodeFactor;
							// Clearing SrcText marks the values as coming from the device;
							// FillPrjView then shows an empty file name and the current date.
							this.SrcText = "";
							this.dataToView ();
							this.viewToData ();
							this.CreateChangeDetectionCopy ();
							return;
						}
						if (ConnectionStatus.CONNECTION_ERROR_FCU_NO_ANSWER == connectionStatus) {
							MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_FCU_NO_ANSWER"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
							return;
						}
						MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_READ_PROPERTIES"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
					}
					break;
				}
			default:
				return;
			}
		}

		protected override void SendDestComboEntry (int index)
		{
			switch (index) {
			case 0:
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog ();
					string fileNameWithoutExtension = Path.GetFileNameWithoutExtension (this.SrcText);
					if (string.IsNullOrEmpty (this.SrcText)) {
						saveFileDialog.InitialDirectory = BasicSettings.getInstance ().measureDir;
					} else {
						saveFileDialog.InitialDirectory = Path.GetDirectoryName (this.SrcText);
					}
					saveFileDialog.FileName = fileNameWithoutExtension;
					saveFileDialog.Filter = StringLoader.getInstance ().LoadString ("KEY_FILE_FILTER_SCFD");
					if (saveFileDialog.ShowDialog () == DialogResult.OK) {
						// After saving, SrcText points at the new file and the snapshot is
						// retaken, but the project view is not refreshed until dataToView next
						// runs.
						SerializationHelper.SerializeObject (this.m_projectProperties, saveFileDialog.FileName, true, false);
						this.SrcText = saveFileDialog.FileName;
						this.CreateChangeDetectionCopy ();
					}
					break;
				}
			case 1:
				{
					DeviceInfo deviceInfo = MDIParent.DetermineSelectedDevice (DeviceInfo.DeviceType.FCU, DeviceInfo.DeviceType.unkown);
					if (deviceInfo != null) {
						FCUConnection digitIndicatorCommands = new FCUConnection ();
						if (digitIndicatorCommands.Open (deviceInfo) != ConnectionStatus.OK) {
							MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_OPEN_CONNECTION"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
							return;
						}
						// The values are written to the device first, then read back after a 300
						// ms pause and compared with what was sent.
						ConnectionStatus connectionStatus = digitIndicatorCommands.Send (this.m_projectProperties.productCode, this.m_projectProperties.factor);
						if (connectionStatus == ConnectionStatus.OK) {
							Thread.Sleep (300);
							uint productCode;
							float productionCodeFactor;
							connectionStatus = digitIndicatorCommands.Receive (out productCode, out productionCodeFactor);
							// A readback mismatch only shows a message; connectionStatus stays OK,
							// so the snapshot below is still taken.
							if (connectionStatus == ConnectionStatus.OK && (this.m_projectProperties.productCode != productCode || this.m_projectProperties.factor != productionCodeFactor)) {
								MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_READ_PROPERTIES"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
							}
						}
						digitIndicatorCommands.Close ();
						if (connectionStatus == ConnectionStatus.OK) {
							this.CreateChangeDetectionCopy ();
							return;
						}
						if (ConnectionStatus.CONNECTION_ERROR_FCU_NO_ANSWER == connectionStatus) {
							MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_FCU_NO_ANSWER"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
							return;
						}
						MessageBox.Show (StringLoader.getInstance ().LoadString ("KEY_ERROR_READ_PROPERTIES"), StringLoader.getInstance ().LoadString ("KEY_APPLICATION_TITLE"));
					}
					break;
				}
			default:
				return;
			}
		}

		/// <summary>
		/// Each page switch refreshes all views from m_projectProperties without first calling
		/// viewToData.
		/// </summary>
		protected override void PageSelected (int index)
		{
			this.dataToView ();
		}

		protected override void dataToView ()
		{
			this.m_CtrlDevicePropFCUDevice.dataToView (this.m_projectProperties);
			this.FillPrjView ();
		}
		private void FillPrjView ()
		{
			StringLoader instance = StringLoader.getInstance ();
			Font font2 = new Font ("Arial", 10f, FontStyle.Bold);
			Font fontText = new Font ("Arial", 10f);
			this.ExRichTextBoxPrjView.Text = "";
			this.ExRichTextBoxPrjView.InsertTextAsRtf (instance.LoadString ("KEY_DLG_DEVICE_PROP_FILE") + ": ", font2);
			this.ExRichTextBoxPrjView.InsertTextAsRtf (this.SrcText + CRLF, fontText);
			this.ExRichTextBoxPrjView.InsertTextAsRtf (instance.LoadString ("KEY_CSV_DATE") + ": ", font2);
			DateTime dateTime = DateTime.Now;
			// The date shown is the file's last write time when SrcText names an existing file,
			// and the current time otherwise.
			if (File.Exists (this.SrcText)) {
				dateTime = File.GetLastWriteTime (this.SrcText);
			}
			this.ExRichTextBoxPrjView.InsertTextAsRtf (dateTime.ToShortDateString () + CRLF, fontText);
			this.m_CtrlDevicePropFCUDevice.FillProjectView (this.ExRichTextBoxPrjView);
		}
		protected override bool viewToData ()
		{
			return this.m_CtrlDevicePropFCUDevice.viewToData (this.m_projectProperties);
		}
		/// <summary>
		/// Serializes the runtime type with XmlSerializer, the same way HasChanges does, so the two
		/// texts are comparable.
		/// </summary>
		private void CreateChangeDetectionCopy ()
		{
			XmlSerializer xmlSerializer = new XmlSerializer (this.m_projectProperties.GetType ());
			StringWriter stringWriter = new StringWriter ();
			xmlSerializer.Serialize (stringWriter, this.m_projectProperties);
			this.m_changeDetectionCopy = stringWriter.GetStringBuilder ().ToString ();
		}

		/// <summary>
		/// Copies the view into m_projectProperties first. If viewToData reports failure, the
		/// dialog counts as changed; otherwise any difference in the serialized XML counts, even
		/// one with no visible effect.
		/// </summary>
		protected override bool HasChanges ()
		{
			bool result;
			if (this.viewToData ()) {
				XmlSerializer xmlSerializer = new XmlSerializer (this.m_projectProperties.GetType ());
				StringWriter stringWriter = new StringWriter ();
				xmlSerializer.Serialize (stringWriter, this.m_projectProperties);
				string b = stringWriter.GetStringBuilder ().ToString ();
				result = !this.m_changeDetectionCopy.Equals (b);
			} else {
				result = true;
			}
			return result;
		}
	}
}
