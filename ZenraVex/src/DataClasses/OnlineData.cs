/*
 * Defines serializable settings objects: a text label with its anchor and display flags, a list of
 * channels, and cursor properties. Color and Font fields are marked XmlIgnore and reach XML
 * through surrogate properties: a packed uint for colors and an XmlFont struct for fonts, which
 * XmlSerializer can both write and read back. The TextItem channel setter also upgrades objects
 * loaded from data whose stored version is below "2", using the version fields inherited from
 * BasicDataClass.
 */
namespace ZenraVex.DataClasses
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using ZenraVex.Utilities;
	
	[Serializable]
	public class TextItem : BasicDataClass
	{
		private string m_text;
		private Color m_color = Color.Black;
		private PointF m_startPoint = new PointF(0, 0);
		private string m_channel = "";
		private Font m_font = new Font("Arial", 12.0f);
		private bool m_assignedToChannel = false;
		private AnchorType m_anchorType = AnchorType.eFree;
		private double m_assignedPoint = -1;
		private double m_assignedPoint2 = -1;
		private bool m_showMeasureData = false;
		private bool m_showTime = false;
		private bool m_showTimeDiff = false;
		private bool m_showAnalyse = false;
		private Utilities.Analyse.Type m_analyseType = Utilities.Analyse.Type.eCursorAPlusB;
		private bool m_transparent = false;
		
		public TextItem()
		{
			// This current version is what the channel setter compares against the version read
			// from stored data.
			m_ObjVersion = "2";
		}

		public string text
		{
			get
			{
				return m_text;
			}
			set
			{
				// Removing "\r" leaves "\n" as the only line break, and Trim then drops leading
				// and trailing whitespace, including blank lines. A null value throws at Replace.
				m_text = value.Replace("\r", "");
				
				// remove empty lines at the end of the text
				m_text = m_text.Trim();
			}
		}
		
		[XmlIgnore()]
		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}
		
		public uint colorSerialized
		{
			// Bytes are packed with A lowest, then R, G and B highest. Opaque red (A=255, R=255,
			// G=0, B=0) gives 0x0000FFFF.
			get { return (uint)(m_color.A) | ((uint)(m_color.R) << 8) | ((uint)(m_color.G) << 16) | ((uint)(m_color.B) << 24); }
			set
			{
				// Unpacking uses the same byte order as the getter, so a write followed by a read
				// gives back the same ARGB color.
				int a = (int)(value & 0xff);
				int r = (int)((value >> 8) & 0xff);
				int g = (int)((value >> 16) & 0xff);
				int b = (int)((value >> 24) & 0xff);

				m_color = Color.FromArgb(a, r, g, b);
			}
		}

		public PointF startPoint
		{
			get { return m_startPoint; }
			set { m_startPoint = value; }
		}
		
		public string channel
		{
			get { return m_channel; }
			set
			{
				m_channel = value;
				// This applies only to a version "2" object whose stored data had an older
				// version. A non-empty channel then implies a channel anchor. The stored version
				// is raised to "2" afterwards, so the upgrade runs at most once. CompareTo here is
				// a string comparison.
				if (this.m_ObjVersion == "2"	&& this.m_DeserializedObjVersion.CompareTo("2") < 0)
				{
					if (!string.IsNullOrEmpty(value))
						Anchor = AnchorType.eChannel;
					this.m_DeserializedObjVersion = "2";
				}
			}
		}

		public double assignedPoint
		{
			get { return m_assignedPoint; }
			set { m_assignedPoint = value; }
		}
		
		public double assignedPoint2
		{
			get { return m_assignedPoint2; }
			set { m_assignedPoint2 = value; }
		}
		
		public bool transparent
		{
			get { return m_transparent; }
			set { m_transparent = value; }
		}
		
		/// <summary>
		/// Font has no parameterless constructor, so XmlSerializer cannot rebuild it. This struct
		/// carries family name, unit, size and style, which ToFont turns back into a Font.
		/// </summary>
		public struct XmlFont
		{
			public string FontFamily;
			public GraphicsUnit GraphicsUnit;
			public float Size;
			public FontStyle Style;

			public XmlFont(Font f)
			{
				FontFamily = f.FontFamily.Name;
				GraphicsUnit = f.Unit;
				Size = f.Size;
				Style = f.Style;
			}
			public Font ToFont()
			{
				return new Font(FontFamily, Size, Style, GraphicsUnit);
			}
		}

		[XmlIgnore()]
		public Font font
		{
			get { return m_font; }
			set { m_font = value; }
		}
		
		public XmlFont fontSerialized
		{
			// Each read builds a new XmlFont snapshot. Each write replaces font with a newly
			// created Font.
			get { return new XmlFont(font); }
			set { font = value.ToFont(); }
		}

		public bool assignedToChannel
		{
			get { return m_assignedToChannel; }
			set { m_assignedToChannel = value; }
		}
		
		public AnchorType Anchor
		{
			get { return m_anchorType; }
			set { m_anchorType = value; }
		}
		
		public bool showMeasureData
		{
			get { return m_showMeasureData; }
			set { m_showMeasureData = value; }
		}
		
		public bool showTime
		{
			get { return m_showTime; }
			set { m_showTime = value; }
		}
		
		public bool showTimeDiff
		{
			get { return m_showTimeDiff; }
			set { m_showTimeDiff = value; }
		}
		
		public bool showAnalyse
		{
			get { return m_showAnalyse; }
			set { m_showAnalyse = value; }
		}

		public Utilities.Analyse.Type analyseType
		{
			get { return m_analyseType; }
			set { m_analyseType = value; }
		}

		public enum AnchorType {eFree, eChannel, eSingleRefLine, eTwiceRefLine};
	}

	[Serializable]
	public class SMOnlineData : BasicDataClass
	{
		private List<Channel> m_channels = new List<Channel>();
		
		public SMOnlineData()
		{
		}
		
		public List<Channel> channels
		{
			get
			{
				return m_channels;
			}
			set
			{
				// Null is rejected with ArgumentException, so channels is never null.
				if (value != null)
				{
					m_channels = value;
					return;
				}
				throw new ArgumentException();
			}
		}
	}

	[Serializable]
	public class CursorProperties: BasicDataClass
	{
		public enum CursorType {small, big};
		
		private Color m_color;
		private int m_channel;
		private int m_width = 1;
		public const byte MinCursorWidth = 1;
		public const byte MaxCursorWidth = 5;
		private bool m_visible = true;
		private bool m_yDirFree = true;
		private CursorType m_cursorType;
		
		public CursorProperties()
		{
		}
		
		public int width
		{
			get { return m_width; }
			set
			{
				// Values outside 1..5 are ignored without error and keep the previous width.
				// Setting 7 leaves the width unchanged.
				if (value >= MinCursorWidth && value <= MaxCursorWidth)
					m_width = value;
			}
		}

		[XmlIgnore()]
		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>
		/// color in XML, packed like TextItem.colorSerialized: a Color itself is written as an empty element.
		/// </summary>
		public uint colorSerialized
		{
			get { return (uint)(m_color.A) | ((uint)(m_color.R) << 8) | ((uint)(m_color.G) << 16) | ((uint)(m_color.B) << 24); }
			// This uses the same byte order as TextItem.colorSerialized: A lowest, B highest.
			set { m_color = Color.FromArgb((int)(value & 0xff), (int)((value >> 8) & 0xff), (int)((value >> 16) & 0xff), (int)((value >> 24) & 0xff)); }
		}

		public int channel
		{
			get { return m_channel; }
			set { m_channel = value; }
		}
		
		public bool visible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}
		
		public bool yDirFree
		{
			get { return m_yDirFree; }
			set { m_yDirFree = value; }
		}

		public CursorType cursorType
		{
			get { return m_cursorType; }
			set { m_cursorType = value; }
		}
	}
}
