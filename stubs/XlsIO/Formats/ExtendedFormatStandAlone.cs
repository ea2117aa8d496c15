// Stand-in for the spreadsheet model's evaluated conditional format of one cell (Syncfusion.XlsIO.Implementation ExtendedFormatStandAlone): the cell's own format with the matching rules applied, plus data-bar and icon results.
using System;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;

namespace Syncfusion.XlsIO.Implementation
{
	public partial class ExtendedFormatStandAlone : ExtendedFormatImpl
	{
		// Starts as an independent copy of the cell's format, so edits never reach the workbook.
		public ExtendedFormatStandAlone(ExtendedFormatImpl source) : base(source.Workbook)
		{
			m_font = source.m_font.Clone(this);
			m_borders = source.m_borders.CloneBorders(this);
			m_gradient = source.m_gradient.CloneShade(this);
			m_numberFormat = source.m_numberFormat;
			m_hAlign = source.m_hAlign;
			m_vAlign = source.m_vAlign;
			m_wrap = source.m_wrap;
			m_shrink = source.m_shrink;
			m_locked = source.m_locked;
			m_hidden = source.m_hidden;
			m_includeBorder = source.m_includeBorder;
			m_rotation = source.m_rotation;
			m_indent = source.m_indent;
			m_readingOrder = source.m_readingOrder;
			m_pattern = source.m_pattern;
			m_color = source.m_color.Clone();
			m_patternColor = source.m_patternColor.Clone();
			// Not a member of the workbook's format list, so nothing keyed by format index (such as the
			// renderer's border cache) stands in for its own borders.
			Index = -1;
		}

		public double CellValue { get; set; }
		public double MinValue { get; set; }
		public double MaxValue { get; set; }

		public bool HasDataBar { get; set; }
		// Signed share of the bar's side: negative for values below zero.
		public float DataBarPercent { get; set; }
		public Color DataBarColor { get; set; }
		public Color DataBarBorderColor { get; set; }
		public bool HasDataBarBorder { get; set; }
		public bool HasGradientFill { get; set; }
		public DataBarDirection DataBarDirection { get; set; }
		// Axis position as a share of the cell width from its left edge (0 when the bar has no axis).
		public double NegativeBarPoint { get; set; }
		public bool IsNegativeBar { get; set; }
		public Color NegativeFillColor { get; set; }
		public Color NegativeDataBarBorderColor { get; set; }
		public Color BarAxisColor { get; set; }

		public Image AdvancedCFIcon { get; set; }
		public bool ShowIconOnly { get; set; }
		public bool ShowValue { get; set; } = true;
	}
}
