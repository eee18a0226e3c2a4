/*
 * Shows the settings of every measurement in a list as a read-only legend grid, and can print that
 * same grid. The dialog's texts are resource keys that are translated when the form loads, and
 * measurementList must be set before the form loads or is printed. dataToView sizes the grid and
 * calls measurementToView once per measurement. measurementToView writes the measurement's rows
 * and then calls channelToView once per channel, sharing col and row through ref parameters.
 * Finally, dataToView stretches the last filled cell of each short row across the remaining
 * columns.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using System.Resources;

using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;


using ZenraVex.DataClasses;

using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{	
	public class DlgLegendView : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBase;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.HelpProvider helpProvider;
        private PrintableGrid grid;

		/// <summary>
		/// 10 label/value rows per measurement plus the 12 rows written by channelToView.
		/// dataToView adds one more separator row per measurement, so n measurements fill exactly
		/// 23n rows.
		/// </summary>
		private const int RowsPerMeasurement=22;

		/// <summary>
		/// Backing field for measurementList. It is read by dataToView, measurementToView and
		/// channelToView without a null check, so it must be assigned before Load or PrintView
		/// runs.
		/// </summary>
		private ZenraVex.DataClasses.MeasurementList m_measurementList;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed components are released here, and only on an explicit Dispose.
            if( disposing )
            {
                if(components != null)
                {
					components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgLegendView));
			this.buttonOK = new System.Windows.Forms.Button();
			this.tableLayoutPanelBase = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.grid = new ZenraVex.ViewClasses.PrintableGrid();
			this.tableLayoutPanelBase.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.AutoSize = true;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(3, 3);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(94, 27);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "KEY_OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// tableLayoutPanelBase
			// 
			this.tableLayoutPanelBase.AutoSize = true;
			this.tableLayoutPanelBase.ColumnCount = 1;
			this.tableLayoutPanelBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelBase.Controls.Add(this.tableLayoutPanel2, 0, 1);
			this.tableLayoutPanelBase.Controls.Add(this.grid, 0, 0);
			this.tableLayoutPanelBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelBase.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelBase.Name = "tableLayoutPanelBase";
			this.tableLayoutPanelBase.RowCount = 2;
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelBase.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
			this.tableLayoutPanelBase.Size = new System.Drawing.Size(411, 568);
			this.tableLayoutPanelBase.TabIndex = 2;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49.32735F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 189F));
			this.tableLayoutPanel2.Controls.Add(this.buttonHelp, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 532);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(405, 33);
			this.tableLayoutPanel2.TabIndex = 5;
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.buttonHelp.AutoSize = true;
			this.buttonHelp.Location = new System.Drawing.Point(302, 3);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(100, 27);
			this.buttonHelp.TabIndex = 5;
			this.buttonHelp.Text = "KEY_HELP";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.AutoSize = true;
			this.grid.AutoStretchColumnsToFitWidth = true;
			this.grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.grid.Location = new System.Drawing.Point(3, 3);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(405, 523);
			this.grid.TabIndex = 6;
			// 
			// DlgLegendView
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(411, 568);
			this.Controls.Add(this.tableLayoutPanelBase);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgLegendView";
			this.helpProvider.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "KEY_DLG_DETAILS_LEGEND_TITEL";
			this.Load += new System.EventHandler(this.UserLoad);
			this.tableLayoutPanelBase.ResumeLayout(false);
			this.tableLayoutPanelBase.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
        }
		#endregion

		public DlgLegendView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region properties
		public ZenraVex.DataClasses.MeasurementList measurementList
		{
			get
			{
				return m_measurementList;
			}
			set
			{
				m_measurementList=value;
			}
		}
		#endregion

		#region methodes

		/// <summary>
		/// Rebuilds the grid from the current list first, so the printout matches the data even if
		/// the dialog was never shown. It then hands the page's margin rectangle, the starting row
		/// and the list to the grid's own print routine and returns that routine's result.
		/// </summary>
		public int PrintView(PrintPageEventArgs e,int nextRow)
		{
			dataToView();
			Rectangle gridSize=e.MarginBounds;
			return grid.PrintView(e,gridSize,nextRow,-1,0,-1,this.measurementList);
		}
		#endregion
		#region eventhandler

		private void UserLoad(object sender, System.EventArgs e)
		{
			// The designer stored resource keys in Text, so they are swapped for translated
			// strings here.
			StringLoader sl=StringLoader.getInstance();
			Text=sl.LoadString(Text);
			buttonOK.Text=sl.LoadString(buttonOK.Text);
			buttonHelp.Text=sl.LoadString(buttonHelp.Text);
			BasicSettings bs=BasicSettings.getInstance();
			helpProvider.HelpNamespace=bs.helpFile;
			helpProvider.SetHelpNavigator(this,HelpNavigator.Topic);
			// Context help and the Help button both open this topic in the configured help file.
			helpProvider.SetHelpKeyword(this,"ANSICHT_DETAILLEGENDE.htm");
			// The grid is filled only after the texts and help are set up, once the list is in
			// place.
			dataToView();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#endregion

		#region viewstuff
		private void dataToView()
		{
			int col=0;
			int row=0;

			// Initial size is 22 rows per measurement and 2 columns. The loop below adds each
			// separator row, and measurementToView widens the grid when a measurement has more
			// channels.
			grid.Redim(RowsPerMeasurement*m_measurementList.measurements.Count,2);
			StringLoader sl=StringLoader.getInstance();
			col=0;
			row=0;
			// Column 0 holds the row labels and stays fixed while scrolling.
			grid.FixedColumns=1;
			foreach (Measurement m in m_measurementList.measurements)
			{
				measurementToView(m,ref col,ref row);
				col=0;
				// Adds the separator row. With 22 preallocated rows per measurement and one added
				// here, measurement k starts at row 23k and its separator sits at row 23k+22.
				grid.Rows.SetCount(grid.RowsCount+1);
				grid[row++,col]=createColHeader("");
			}
			// The static span limit is raised so the ColumnSpan values set below are not capped.
			if (Grid.MaxSpan<grid.ColumnsCount)
			{
				Grid.MaxSpan=grid.ColumnsCount;
			}
			// For each row, the first empty cell marks where the content ends, and the cell before
			// it is spanned to the last column. Example with 4 columns: a row filled in columns 0
			// and 1 finds null at c=2, so cell 1 gets span 4-2+1=3 and covers columns 1 to 3. A
			// separator row finds null at c=1, so its header spans all 4 columns. Fully filled
			// rows are left unchanged.
			for (int r=0;r<grid.RowsCount;r++)
			{
				for (int c=0;c<grid.ColumnsCount;c++)
				{
					if (grid[r,c]==null)
					{
						if (c>0)
						{
							grid[r,c-1].ColumnSpan=grid.ColumnsCount-c+1;
						}
						break;
					}
				}
			}

			grid.AutoSizeCells();
		}

		/// <summary>
		/// Writes one measurement starting at the given row. Each label/value pair resets col to 0
		/// and pre-increments row, so the first pair lands on the incoming row. The channel block
		/// starts 10 rows lower. On return, row points just past the last channel row.
		/// </summary>
		private void measurementToView(Measurement measurement,ref int col,ref int row)
		{
			StringLoader sl=StringLoader.getInstance();
			string s1="-";
			col=0;
			grid[row,col++]=createColHeader("KEY_MEASURE");
			grid[row,col++]=createCell(measurement.short_name+": "+
				measurement.name);
			col=0;
			grid[++row,col++]=createColHeader("KEY_DATE_TIME");
			grid[row,col++]=createCell(measurement.dateTime.ToShortDateString()+" "
				+measurement.dateTime.ToLongTimeString());
			col=0;
			grid[++row,col++]=createColHeader("KEY_DATA_FORMAT");
			grid[row,col++]=createCell(measurement.dataTypeName);
			col=0;
			if (measurement.IsPointMeasure())
			{
				grid[++row,col++]=createColHeader("KEY_POINTS");
				// If there are no channels, the value cell stays empty and the span pass stretches
				// the label across the row.
				if (measurement.channels.Count>0)
				{
					grid[row,col++]=createCell(measurement.channels[0].actValues.Count.ToString());
				}
			}
			else
			{
				grid[++row,col++]=createColHeader("KEY_SAVE_RATE");
				grid[row,col++]=createCell(measurement.interval.ToString()
					+" "+sl.LoadString("KEY_UNIT_TIME_MS"));
			}
			col=0;
			grid[++row,col++]=createColHeader("KEY_MEASURE_DURATION");
			grid[row,col++]=createCell(measurement.MeasuermentDuration);
			col=0;
			grid[++row,col++]=createColHeader("KEY_TRIGGER_MODE");
			// The first non-null of the three property sets decides the trigger mode text; "-" is
			// shown when none is present.
			if (measurement.projectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.projectProperties.recMode.ToString()));
			}
			else if(measurement.SMPProjectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.SMPProjectProperties.RecProject.ToString()));
			}
			else if(measurement.SMProjectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.SMProjectProperties.RecProject.ToString()));
			}
			else
			{
				grid[row,col++]=createCell(s1);
			}
			col=0;
			grid[++row,col++]=createColHeader("KEY_MEASURE_TYPE");
			if (measurement.projectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.projectProperties.recDataFormat.ToString()));
			}
			else if(measurement.SMPProjectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.SMPProjectProperties.DataFormat.ToString()));
			}
			else if(measurement.SMProjectProperties!=null)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(measurement.SMProjectProperties.DataFormat.ToString()));
			}
			else
			{
				grid[row,col++]=createCell(s1);
			}
			col=0;
			grid[++row,col++]=createColHeader("KEY_TRIGGER_INPUT");
			// For the external record mode, the text is built as the trigger input name, then the
			// short names of all channels used as that input in parentheses, then "<" or ">" and
			// the level.
			if (measurement.projectProperties!=null&&
				measurement.projectProperties.recMode==ProjectProperties.RecMode.EXTERNAL )
			{
				string s0=sl.LoadEnumString(measurement.projectProperties.recTriggerInput.ToString());
                string s2 = "";
				foreach (Channel ch in measurement.channels)
				{
					if (ch.usedAsTriggerInput(measurement.projectProperties.recTriggerInput))
					{
						s2+=ch.short_name+" ";
					}
				}
				if (s2.Length>0)
				{
					s0+= " ("+s2+")";
					string threshold="";
					// The threshold is taken from the first matching channel only. The recorded
					// trigger level is converted from that channel's unit into its viewing unit.
					foreach (Channel ch in measurement.channels)
					{
						if (ch.usedAsTriggerInput(measurement.projectProperties.recTriggerInput))
						{
							string unit=m_measurementList.viewingOptions.getViewingUnit(ch);
							threshold=String.Format("{0} {1}",
								ValFormat.StdFormat(UnitConverter.convertValue(measurement.projectProperties.recTriggerLevel,ch.unit,unit)),
								unit);
							break;
						}
					}
					if (measurement.projectProperties.recTriggerSlope==ProjectProperties.RecTriggerSlope.Less){
						s0+=" < "+threshold;
					}
					else
					{
						s0+=" > "+threshold;
					}
				}
				grid[row,col++]=createCell(s0);
			}
			else if(measurement.SMPProjectProperties!=null&&
			measurement.SMPProjectProperties.TriggerTypeA==
			SMPProjectProperties.StartTriggerType.eExtern)
			{
				string s0 = s1;
				if ( measurement.SMPProjectProperties.RecProject==
					SMPProjectProperties.RecProjectType.eTrigger)
				{
					s0=measurement.SMPProjectProperties.ConditionA;
				}
				if ( measurement.SMPProjectProperties.RecProject==
					SMPProjectProperties.RecProjectType.eTriggerLogic)
				{
					if (measurement.SMPProjectProperties.LogicalStartOperation==
						SMPProjectProperties.LogicalStartOperationType.e1A)
					{
						s0 = measurement.SMPProjectProperties.ConditionA;
					}
					else if (measurement.SMPProjectProperties.LogicalStartOperation==
						SMPProjectProperties.LogicalStartOperationType.e2A_AND_B)
					{
						s0 = measurement.SMPProjectProperties.ConditionA+" AND "
							+measurement.SMPProjectProperties.ConditionB;
					}
					else if (measurement.SMPProjectProperties.LogicalStartOperation==
						SMPProjectProperties.LogicalStartOperationType.e2A_OR_B)
					{
						s0 = measurement.SMPProjectProperties.ConditionA+" OR "
							+measurement.SMPProjectProperties.ConditionB;
					}

					if (measurement.SMPProjectProperties.LogicalStopOperation==
						SMPProjectProperties.LogicalStopOperationType.e1C)
					{
						s0+=" / "+measurement.SMPProjectProperties.ConditionC;
					}
					else if (measurement.SMPProjectProperties.LogicalStopOperation==
						SMPProjectProperties.LogicalStopOperationType.e2C_AND_D)
					{
						s0+=" / "+measurement.SMPProjectProperties.ConditionC
							+" AND "+measurement.SMPProjectProperties.ConditionD;
					}
					else if (measurement.SMPProjectProperties.LogicalStopOperation==
						SMPProjectProperties.LogicalStopOperationType.e2C_OR_D)
					{
						s0+=" / "+measurement.SMPProjectProperties.ConditionC
							+" OR "+measurement.SMPProjectProperties.ConditionD;
					}
				}
				grid[row,col++]=createCell(s0);
			}
			else
			{
				grid[row,col++]=createCell(s1);
			}
			col=0;
			grid[++row,col++]=createColHeader("KEY_PRE_TRIGGER");
			string s;
			// Point measurements never have a pre-trigger value. Timed ones show one only for the
			// external mode or for the two SMP trigger project types.
			if (!measurement.IsPointMeasure())
			{
				if (measurement.projectProperties!=null &&
					measurement.projectProperties.recMode==ProjectProperties.RecMode.EXTERNAL )
				{
					s=measurement.projectProperties.recPreTrigger.ToString()+" ";
					// A time unit other than s, min or h leaves the number with a trailing space
					// and no unit.
					if (measurement.projectProperties.recTimeUnit==ProjectProperties.RecTimeUnit.s)
					{
						s+=sl.LoadString("KEY_UNIT_TIME_S");
					}
					else if (measurement.projectProperties.recTimeUnit==
						ProjectProperties.RecTimeUnit.min)
					{
						s+=sl.LoadString("KEY_UNIT_TIME_M");
					}
					else if (measurement.projectProperties.recTimeUnit==
						ProjectProperties.RecTimeUnit.h)
					{
						s+=sl.LoadString("KEY_UNIT_TIME_H");
					}
				}
				else 
				{
					if (measurement.SMPProjectProperties!=null)
					{
						if ( measurement.SMPProjectProperties.RecProject==
							SMPProjectProperties.RecProjectType.eTrigger ||
							measurement.SMPProjectProperties.RecProject==
							SMPProjectProperties.RecProjectType.eTriggerLogic)
						{
							s=measurement.SMPProjectProperties.PreTrigger.ToString()+" ";
							s+=sl.LoadString("KEY_UNIT_TIME_MS");
						}
						else
						{
							s=s1;
						}
					}
					else
					{
						s=s1;
					}
				}
			}
			else
			{
				s=s1;
			}
			grid[row,col++]=createCell(s);
			col=0;
			grid[++row,col++]=createColHeader("KEY_AUTO_READY");
			if (measurement.projectProperties!=null &&
			measurement.projectProperties.recMode==ProjectProperties.RecMode.EXTERNAL)
			{
				grid[row,col++]=createCell(sl.LoadEnumString(
					measurement.projectProperties.recAutoReady.ToString()
					));
			}
			else
			{
				if (measurement.SMPProjectProperties!=null)
				{
					if ( measurement.SMPProjectProperties.RecProject==
						SMPProjectProperties.RecProjectType.eTrigger ||
						measurement.SMPProjectProperties.RecProject==
						SMPProjectProperties.RecProjectType.eTriggerLogic)
					{
						grid[row,col++]=createCell(
							measurement.SMPProjectProperties.AutoRepeat?
							sl.LoadString("KEY_YES"):sl.LoadString("KEY_NO"));
					}
					else
					{
						grid[row,col++]=createCell(s1);
					}
				}
				else
				{
					grid[row,col++]=createCell(s1);
				}
			}
			col=0;
			col=0;
			// The channel header row is shared by every channel; each channel writes its column
			// downward from here.
			int header_row=++row;
			// erhhen des Spaltenanzahl einmalig!
			if (grid.ColumnsCount<measurement.channels.Count+1)
			{
				// The column count only grows, so the measurement with the most channels sets the
				// grid width for the whole list.
				grid.Redim(grid.RowsCount,measurement.channels.Count+1);
			}
			foreach (Channel ch in measurement.channels)
			{
				// row is reset for each channel because channelToView leaves it 12 rows lower.
				row=header_row;
				channelToView(ch,ref col,ref row,measurement.IsPointMeasure());
			}
		}

		/// <summary>
		/// Writes one column of 12 rows for a channel. The first call (col 0) also writes the row
		/// labels into column 0 and puts its data in column 1. Later calls write only data at the
		/// incoming col. The final col++ moves to the next column: after the first channel col is
		/// 2, after the second col is 3.
		/// </summary>
		private void channelToView(Channel ch,ref int col,ref int row, bool isPointMeasure)
		{
			int startCol=col;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_CHANNEL");
			}
			SourceGrid.Cells.Button button=new SourceGrid.Cells.Button(ch.short_name);
			
			Color clr=ch.viewingOptions.color;
			// A 12-pixel-wide swatch whose height is the channel's line width, filled with the
			// channel colour, so the button shows how the curve is drawn.
			Bitmap bmp=new Bitmap(12,ch.viewingOptions.width);
			for (int x=0;x<bmp.Width;x++)
			{
				for (int y=0;y<bmp.Height;y++)
				{
					bmp.SetPixel(x,y,clr);
				}
			}
			button.Image=bmp;

			grid[row++,col++]=button;
			// Each label/value pair restarts at startCol. The label step advances col only for the
			// first channel, which places its values in column 1.
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_NAME");
			}
			grid[row++,col]=createCell(ch.name);
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_END_VAL");
			}
			// The range text is always taken from the list's first measurement, using this
			// channel's input type and viewing unit.
			grid[row++,col]=createCell(m_measurementList.measurements[0].GetSensorRangeValString(ch.inputType,m_measurementList.viewingOptions.getViewingUnit(ch)));
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_UNIT");
			}
			grid[row++,col]=createCell(m_measurementList.viewingOptions.getViewingUnit(ch));
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_DLG_CHANNEL_PLOT_MODE");
			}
			grid[row++,col]=createCell(ch.viewingOptions.viwingTypeName);
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_INPUT");
			}
			grid[row++,col]=createCell(ch.inputTypeName);
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_VISIBLE");
			}
			if (ch.viewingOptions.visible)
			{
				grid[row++,col]=createCell(StringLoader.getInstance().LoadString("KEY_YES"));
			}
			else
			{
				grid[row++,col]=createCell(StringLoader.getInstance().LoadString("KEY_NO"));
			}
			col=startCol;
			if (isPointMeasure)
			{
				if (startCol==0)
				{
					grid[row,col++]=createColHeader("KEY_POINTS");
				}
				grid[row++,col]=createCell(ch.actValues.Count.ToString());
			}
			else
			{
				if (startCol==0)
				{
					grid[row,col++]=createColHeader("KEY_SAVE_RATE");
				}
				grid[row++,col]=createCell(ch.interval.ToString()+
					" "+StringLoader.getInstance().LoadString("KEY_UNIT_TIME_MS"));
			}
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_AXIS");
			}
			// A channel counts as the X axis when its short name matches any of the three X base
			// channel entries. Otherwise the zero-based yAxis is shown one-based, so yAxis 0
			// appears as the Y-axis text followed by " 1".
			if (m_measurementList.viewingOptions.xAxisProperties.xBaseChannels[0]==ch.short_name
				||m_measurementList.viewingOptions.xAxisProperties.xBaseChannels[1]==ch.short_name
				||m_measurementList.viewingOptions.xAxisProperties.xBaseChannels[2]==ch.short_name )
			{
				grid[row++,col]=createCell(StringLoader.getInstance().LoadString("KEY_XAXIS"));
			}
			else
			{
				grid[row++,col]=createCell(
					StringLoader.getInstance().LoadString("KEY_YAXIS")+
					" "+(ch.viewingOptions.yAxis+1).ToString());
			}
			col=startCol;
			
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_TIME_OFFSET");
			}
			if (isPointMeasure)
			{
				grid[row++,col]=createCell("-");
			}
			else
			{
				grid[row++,col]=createCell(ch.viewingOptions.timeOffset.ToString());
			}
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_Y_OFFSET");
			}
			grid[row++,col]=createCell(String.Format(
				"{0}" ,ValFormat.StdFormat(ch.viewingOptions.yOffset)));
			col=startCol;
			if (startCol==0)
			{
				grid[row,col++]=createColHeader("KEY_FILTERED");
			}
			if (ch.filtered)
			{
				grid[row++,col]=createCell(StringLoader.getInstance().LoadString("KEY_YES"));
			}
			else
			{
				grid[row++,col]=createCell(StringLoader.getInstance().LoadString("KEY_NO"));
			}
			col++;
		}
		private void viewingOptionsToView(MeasurementViewingOptions viewingOptions,ref int col,ref int row)
		{
		}
		#endregion
		/// <summary>
		/// Header cells are created with sorting turned off, so clicking a label does not reorder
		/// the legend rows.
		/// </summary>
		SourceGrid.Cells.ColumnHeader createColHeader(string text)
		{
			SourceGrid.Cells.ColumnHeader header=new SourceGrid.Cells.ColumnHeader(StringLoader.getInstance().LoadString(text));
			header.AutomaticSortEnabled=false;
			return header;
		}
		SourceGrid.Cells.Cell createCell(string text)
		{
			// Every value, not only keys, is passed through the string loader before being placed
			// in the cell.
			SourceGrid.Cells.Cell cell=new SourceGrid.Cells.Cell(StringLoader.getInstance().LoadString(text));
			return cell;
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			// Opens the same help file, navigator and keyword that UserLoad registered for the
			// form.
			Help.ShowHelp(this,helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}
	}
}
