// Stand-in for the spreadsheet model's rich text (Syncfusion.XlsIO IRichTextString, Syncfusion.XlsIO.Implementation RichTextString, RangeRichTextString).
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XlsIO.Implementation;

namespace Syncfusion.XlsIO
{
	public partial interface IRichTextString : IParentApplication
	{
		string Text { get; set; }
		IFont GetFont(int index);
		void SetFont(int startIndex, int endIndex, IFont font);
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	// Text with formatting runs: each run starts at a character position and lasts until the next one.
	public partial class TextWithFormat
	{
		internal string m_text = string.Empty;
		internal readonly SortedList<int, IFont> m_runs = new SortedList<int, IFont>();
		public string Text { get => m_text; set => m_text = value ?? string.Empty; }
		public int FormattingRunsCount => m_runs.Count;
		public int GetPositionByIndex(int index) => m_runs.Keys[index];
		internal IFont FontAt(int pos)
		{
			IFont f = null;
			foreach (KeyValuePair<int, IFont> kv in m_runs)
			{
				if (kv.Key > pos)
					break;
				f = kv.Value;
			}
			return f;
		}
	}

	public partial class RichTextString : CommonObject, IRichTextString
	{
		protected TextWithFormat m_text = new TextWithFormat();
		public RichTextString(IApplication application, object parent, bool isReadOnly, bool bCreateText) : base(application, parent)
		{
		}
		public TextWithFormat TextObject => m_text;
		// Cell the text belongs to (RangeImpl.GetCellIndex), 0 when it belongs to no cell.
		public virtual long CellIndex => 0;
		public virtual string Text
		{
			get => m_text.Text;
			set
			{
				m_text.Text = value;
				m_text.m_runs.Clear();
			}
		}
		protected virtual IFont DefaultFont => new FontImpl(Application, Parent);
		public IFont GetFont(int index) => m_text.FontAt(index) ?? DefaultFont;
		static IFont Copy(IFont font, object parent)
		{
			if (font is FontImpl fi)
				return fi.Clone(parent);
			FontImpl f = new FontImpl(font.Application, parent);
			f.FontName = font.FontName;
			f.Size = font.Size;
			f.Bold = font.Bold;
			f.Italic = font.Italic;
			f.Underline = font.Underline;
			f.Strikethrough = font.Strikethrough;
			f.Superscript = font.Superscript;
			f.Subscript = font.Subscript;
			f.RGBColor = font.RGBColor;
			return f;
		}
		public void SetFont(int startIndex, int endIndex, IFont font)
		{
			int len = m_text.Text.Length;
			if (len == 0 || startIndex > endIndex)
				return;
			IFont after = endIndex + 1 < len ? GetFont(endIndex + 1) : null;
			if (startIndex > 0 && m_text.m_runs.Count == 0)
				m_text.m_runs[0] = DefaultFont;
			foreach (int k in m_text.m_runs.Keys.Where(k => k >= startIndex && k <= endIndex).ToList())
				m_text.m_runs.Remove(k);
			m_text.m_runs[startIndex] = Copy(font, Parent);
			if (after != null && !m_text.m_runs.ContainsKey(endIndex + 1))
				m_text.m_runs[endIndex + 1] = after;
			OnTextChanged();
		}
		public void AddText(string text, IFont font)
		{
			if (string.IsNullOrEmpty(text))
				return;
			int start = m_text.Text.Length;
			m_text.Text = m_text.Text + text;
			if (start > 0 && m_text.m_runs.Count == 0)
				m_text.m_runs[0] = DefaultFont;
			m_text.m_runs[start] = Copy(font, Parent);
			OnTextChanged();
		}
		protected virtual void OnTextChanged()
		{
		}
		internal List<(int start, IFont font)> GetRuns(IFont defaultFont)
		{
			List<(int, IFont)> runs = new List<(int, IFont)>();
			foreach (KeyValuePair<int, IFont> kv in m_text.m_runs)
				runs.Add((kv.Key, kv.Value));
			return runs;
		}
	}

	// The rich text of one cell; its text is the cell's string value.
	public partial class RangeRichTextString : RichTextString
	{
		readonly RangeImpl m_range;
		public RangeRichTextString(IApplication application, RangeImpl range) : base(application, range.Worksheet, false, true)
		{
			m_range = range;
			m_text.Text = range.Worksheet.Range[range.Row, range.Column].Text;
		}
		public override long CellIndex => RangeImpl.GetCellIndex(m_range.Column, m_range.Row);
		protected override IFont DefaultFont => m_range.FirstFormat.Font.Clone(m_range.Worksheet);
		public override string Text
		{
			get => m_text.Text;
			set
			{
				base.Text = value;
				m_range.SetRichTextValue(m_text.Text);
			}
		}
		protected override void OnTextChanged() => m_range.SetRichTextValue(m_text.Text);
	}
}
