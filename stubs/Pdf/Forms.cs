// Stand-in for the PDF library's form fields (Syncfusion.Pdf.Interactive): drawn on their page and written as AcroForm widget fields through PDFsharp's object model.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using P = PdfSharp.Pdf;

namespace Syncfusion.Pdf.Interactive
{
	/// <summary>
	/// Fields reach the PDF only at save, when PdfForm.Write passes each field whose page was
	/// written to that field's Write. That call adds a widget to the page's /Annots and to the
	/// /Fields array under the catalog's /AcroForm. A radio list instead adds one parent field with
	/// a kid widget per item. A form with no fields writes no /AcroForm at all.
	/// </summary>
	public class PdfForm
	{
		public PdfFormFieldCollection Fields { get; } = new PdfFormFieldCollection();

		internal void Write(P.PdfDocument doc, Dictionary<PdfPage, P.PdfPage> map)
		{
			if (Fields.Count == 0)
				return;
			var all = new P.PdfArray(doc);
			foreach (var f in Fields)
				if (f.Page != null && map.TryGetValue(f.Page, out var pp))
					f.Write(doc, pp, all);
			var form = new P.PdfDictionary(doc);
			form.Elements["/Fields"] = all;
			form.Elements["/DA"] = new P.PdfString("/Helv 0 Tf 0 g");
			doc.Internals.AddObject(form);
			doc.Internals.Catalog.Elements["/AcroForm"] = form.Reference;
		}
	}

	public class PdfFormFieldCollection : List<PdfField>
	{
	}

	public abstract class PdfField
	{
		protected PdfField(PdfPage page, string name)
		{
			Page = page;
			Name = name;
		}

		public PdfPage Page { get; }
		public string Name { get; set; }
		public RectangleF Bounds { get; set; }
		public PdfFont Font { get; set; }
		public PdfColor BorderColor { get; set; } = new PdfColor(Syncfusion.Drawing.Color.Black);
		public PdfColor BackColor { get; set; }
		public PdfColor ForeColor { get; set; } = new PdfColor(Syncfusion.Drawing.Color.Black);
		public int BorderWidth { get; set; } = 1;
		public PdfBorderStyle BorderStyle { get; set; }

		internal abstract string Type { get; }

		// Widget on the page plus field entries; bounds are relative to the page's margin box.
		internal virtual P.PdfDictionary Widget(P.PdfDocument doc, P.PdfPage pp, RectangleF b, P.PdfArray all, bool terminal = true)
		{
			var m = Page.Section.PageSettings.Margins;
			double h = Page.Size.Height;
			var d = new P.PdfDictionary(doc);
			d.Elements["/Type"] = new P.PdfName("/Annot");
			d.Elements["/Subtype"] = new P.PdfName("/Widget");
			d.Elements["/Rect"] = new P.PdfRectangle(new XPoint(m.Left + b.X, h - (m.Top + b.Bottom)), new XPoint(m.Left + b.Right, h - (m.Top + b.Y)));
			d.Elements["/F"] = new P.PdfInteger(4);
			d.Elements["/P"] = pp.Reference;
			if (terminal)
			{
				d.Elements["/FT"] = new P.PdfName(Type);
				d.Elements["/T"] = new P.PdfString(Name ?? "");
			}
			// The look is drawn on the page itself, so the widget's own appearances are empty forms (viewers then do not paint a second look).
			var ap = new P.PdfDictionary(doc);
			foreach (string state in States())
			{
				var form = new P.PdfDictionary(doc);
				form.Elements["/Type"] = new P.PdfName("/XObject");
				form.Elements["/Subtype"] = new P.PdfName("/Form");
				form.Elements["/BBox"] = new P.PdfRectangle(new XRect(0, 0, b.Width, b.Height));
				form.CreateStream(new byte[0]);
				doc.Internals.AddObject(form);
				if (state == null)
				{
					ap.Elements["/N"] = form.Reference;
					break;
				}
				if (!ap.Elements.ContainsKey("/N"))
					ap.Elements["/N"] = new P.PdfDictionary(doc);
				((P.PdfDictionary)ap.Elements["/N"]).Elements[state] = form.Reference;
			}
			d.Elements["/AP"] = ap;
			doc.Internals.AddObject(d);
			if (terminal)
				all.Elements.Add(d.Reference);
			pp.Annotations.Elements.Add(d.Reference);
			return d;
		}

		internal virtual string[] States() => new string[] { null };

		internal virtual void Write(P.PdfDocument doc, P.PdfPage pp, P.PdfArray all)
		{
			Widget(doc, pp, Bounds, all);
		}

		internal abstract void DrawAppearance(PdfGraphics g);

		internal void DrawAppearance(Ctx c, PdfMargins m)
		{
			var g = new PdfGraphics(() => Bounds.Size, null);
			DrawAppearance(g);
			var st = c.G.Save();
			c.G.TranslateTransform(m.Left, m.Top);
			g.Replay(c);
			c.G.Restore(st);
		}

		protected void Box(PdfGraphics g, RectangleF r)
		{
			PdfPen pen = null;
			if (BorderWidth > 0 && !BorderColor.IsEmpty)
			{
				pen = new PdfPen(BorderColor, BorderWidth);
				if (BorderStyle == PdfBorderStyle.Dashed)
					pen.DashStyle = PdfDashStyle.Dash;
			}
			float i = BorderWidth / 2f;
			g.DrawRectangle(pen, BackColor.IsEmpty ? null : new PdfSolidBrush(BackColor), new RectangleF(r.X + i, r.Y + i, r.Width - 2 * i, r.Height - 2 * i));
		}

		protected PdfFont TextFont => Font ?? new PdfTrueTypeFont(new Font("Helvetica", 10), false);
	}

	public class PdfTextBoxField : PdfField
	{
		public PdfTextBoxField(PdfPage page, string name) : base(page, name)
		{
		}

		public string Text { get; set; } = "";
		public bool Multiline { get; set; }
		internal override string Type => "/Tx";

		internal override void Write(P.PdfDocument doc, P.PdfPage pp, P.PdfArray all)
		{
			var d = Widget(doc, pp, Bounds, all);
			d.Elements["/V"] = new P.PdfString(Text ?? "", P.PdfStringEncoding.Unicode);
			if (Multiline || (Text ?? "").Contains('\n'))
				d.Elements["/Ff"] = new P.PdfInteger(1 << 12);
		}

		internal override void DrawAppearance(PdfGraphics g)
		{
			Box(g, Bounds);
			var r = new RectangleF(Bounds.X + BorderWidth + 2, Bounds.Y + BorderWidth, Bounds.Width - 2 * BorderWidth - 4, Bounds.Height - 2 * BorderWidth);
			g.DrawString(Text, TextFont, new PdfSolidBrush(ForeColor), r, new PdfStringFormat { LineAlignment = PdfVerticalAlignment.Middle, ClipPath = true });
		}
	}

	public class PdfListFieldItem
	{
		public PdfListFieldItem(string text, string value)
		{
			Text = text;
			Value = value;
		}

		public string Text { get; set; }
		public string Value { get; set; }
	}

	public class PdfListFieldItemCollection : List<PdfListFieldItem>
	{
	}

	public class PdfComboBoxField : PdfField
	{
		public PdfComboBoxField(PdfPage page, string name) : base(page, name)
		{
		}

		public PdfListFieldItemCollection Items { get; } = new PdfListFieldItemCollection();
		public int SelectedIndex { get; set; } = -1;
		internal override string Type => "/Ch";

		internal override void Write(P.PdfDocument doc, P.PdfPage pp, P.PdfArray all)
		{
			var d = Widget(doc, pp, Bounds, all);
			d.Elements["/Ff"] = new P.PdfInteger(1 << 17);
			var opt = new P.PdfArray(doc);
			foreach (var item in Items)
			{
				var pair = new P.PdfArray(doc);
				pair.Elements.Add(new P.PdfString(item.Value ?? item.Text ?? "", P.PdfStringEncoding.Unicode));
				pair.Elements.Add(new P.PdfString(item.Text ?? "", P.PdfStringEncoding.Unicode));
				opt.Elements.Add(pair);
			}
			d.Elements["/Opt"] = opt;
			if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
				d.Elements["/V"] = new P.PdfString(Items[SelectedIndex].Value ?? "", P.PdfStringEncoding.Unicode);
		}

		internal override void DrawAppearance(PdfGraphics g)
		{
			Box(g, Bounds);
			float a = Math.Min(Bounds.Height, 12);
			var arrow = new RectangleF(Bounds.Right - a - BorderWidth, Bounds.Y + BorderWidth, a, Bounds.Height - 2 * BorderWidth);
			g.DrawPolygon(new PdfSolidBrush(Syncfusion.Drawing.Color.Black), new[] { new PointF(arrow.X + a * 0.25f, arrow.Y + arrow.Height / 2 - a * 0.15f), new PointF(arrow.X + a * 0.75f, arrow.Y + arrow.Height / 2 - a * 0.15f), new PointF(arrow.X + a * 0.5f, arrow.Y + arrow.Height / 2 + a * 0.2f) });
			if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
				g.DrawString(Items[SelectedIndex].Text, TextFont, new PdfSolidBrush(ForeColor), new RectangleF(Bounds.X + 2, Bounds.Y, Bounds.Width - a - 4, Bounds.Height), new PdfStringFormat { LineAlignment = PdfVerticalAlignment.Middle, ClipPath = true });
		}
	}

	public class PdfCheckBoxField : PdfField
	{
		public PdfCheckBoxField(PdfPage page, string name) : base(page, name)
		{
		}

		public bool Checked { get; set; }
		internal override string Type => "/Btn";
		internal override string[] States() => new[] { "/Yes", "/Off" };

		internal override void Write(P.PdfDocument doc, P.PdfPage pp, P.PdfArray all)
		{
			var d = Widget(doc, pp, Bounds, all);
			d.Elements["/V"] = new P.PdfName(Checked ? "/Yes" : "/Off");
			d.Elements["/AS"] = new P.PdfName(Checked ? "/Yes" : "/Off");
		}

		internal override void DrawAppearance(PdfGraphics g)
		{
			Box(g, Bounds);
			if (Checked)
			{
				var b = Bounds;
				var pen = new PdfPen(ForeColor, Math.Max(0.8f, b.Width / 8));
				g.DrawLine(pen, b.X + b.Width * 0.2f, b.Y + b.Height * 0.55f, b.X + b.Width * 0.42f, b.Y + b.Height * 0.78f);
				g.DrawLine(pen, b.X + b.Width * 0.42f, b.Y + b.Height * 0.78f, b.X + b.Width * 0.8f, b.Y + b.Height * 0.22f);
			}
		}
	}

	public class PdfRadioButtonListItem
	{
		public PdfRadioButtonListItem()
		{
		}

		public RectangleF Bounds { get; set; }
		public string Value { get; set; }
	}

	public class PdfRadioButtonItemCollection : List<PdfRadioButtonListItem>
	{
	}

	public class PdfRadioButtonListField : PdfField
	{
		public PdfRadioButtonListField(PdfPage page, string name) : base(page, name)
		{
		}

		public PdfRadioButtonItemCollection Items { get; } = new PdfRadioButtonItemCollection();
		public int SelectedIndex { get; set; } = -1;
		internal override string Type => "/Btn";

		internal override string[] States()
		{
			var list = new List<string> { "/Off" };
			for (int i = 0; i < Items.Count; i++)
				list.Add(State(i));
			return list.ToArray();
		}

		private string State(int i) => "/" + (string.IsNullOrEmpty(Items[i].Value) ? "Item" + i : Items[i].Value);

		// A parent field with one widget kid per item.
		internal override void Write(P.PdfDocument doc, P.PdfPage pp, P.PdfArray all)
		{
			var parent = new P.PdfDictionary(doc);
			parent.Elements["/FT"] = new P.PdfName("/Btn");
			parent.Elements["/T"] = new P.PdfString(Name ?? "");
			parent.Elements["/Ff"] = new P.PdfInteger((1 << 15) | (1 << 14));
			parent.Elements["/V"] = new P.PdfName(SelectedIndex >= 0 && SelectedIndex < Items.Count ? State(SelectedIndex) : "/Off");
			doc.Internals.AddObject(parent);
			var kids = new P.PdfArray(doc);
			for (int i = 0; i < Items.Count; i++)
			{
				var w = Widget(doc, pp, Items[i].Bounds, all, false);
				w.Elements["/Parent"] = parent.Reference;
				w.Elements["/AS"] = new P.PdfName(i == SelectedIndex ? State(i) : "/Off");
				kids.Elements.Add(w.Reference);
			}
			parent.Elements["/Kids"] = kids;
			all.Elements.Add(parent.Reference);
		}

		internal override void DrawAppearance(PdfGraphics g)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				var b = Items[i].Bounds;
				g.DrawEllipse(new PdfPen(BorderColor, Math.Max(BorderWidth, 0.5f)), BackColor.IsEmpty ? null : new PdfSolidBrush(BackColor), b);
				if (i == SelectedIndex)
					g.DrawEllipse(new PdfSolidBrush(ForeColor), new RectangleF(b.X + b.Width * 0.3f, b.Y + b.Height * 0.3f, b.Width * 0.4f, b.Height * 0.4f));
			}
		}
	}
}
