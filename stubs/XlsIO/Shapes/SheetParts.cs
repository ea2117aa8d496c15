// Stand-in for the spreadsheet model's drawing collections on sheets, workbooks and cells (Syncfusion.XlsIO IWorksheet.Shapes/Pictures/Charts/Comments ..., IWorkbook.Charts, IRange.Comment).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.XlsIO
{
	public partial interface IWorksheet
	{
		IShapes Shapes { get; }
		IPictures Pictures { get; }
		IChartShapes Charts { get; }
		ITextBoxes TextBoxes { get; }
		ICheckBoxes CheckBoxes { get; }
		IOptionButtons OptionButtons { get; }
		IComboBoxes ComboBoxes { get; }
	}

	public partial interface IWorkbook
	{
		ICharts Charts { get; }
	}

	public partial interface IPictures : IEnumerable<IPictureShape>
	{
		int Count { get; }
		IPictureShape this[int index] { get; }
		IPictureShape AddPicture(int topRow, int leftColumn, Stream stream);
		IPictureShape AddPicture(int topRow, int leftColumn, int bottomRow, int rightColumn, Stream stream);
	}

	public partial interface ITextBoxes : IEnumerable<ITextBoxShape>
	{
		ITextBoxShape AddTextBox(int row, int column, int height, int width);
	}

	public partial interface ICheckBoxes : IEnumerable<ICheckBoxShape>
	{
		ICheckBoxShape AddCheckBox(int row, int column, int height, int width);
	}

	public partial interface IOptionButtons : IEnumerable<IOptionButtonShape>
	{
		IOptionButtonShape AddOptionButton(int row, int column, int height, int width);
	}

	public partial interface IComboBoxes : IEnumerable<IComboBoxShape>
	{
		IComboBoxShape AddComboBox(int row, int column, int height, int width);
	}
}

namespace Syncfusion.XlsIO.Implementation.Shapes
{
	// A typed view over the shapes of a sheet.
	public partial class ShapeView<T> : IEnumerable<T> where T : class
	{
		protected readonly ShapesCollection m_shapes;
		public ShapeView(ShapesCollection shapes)
		{
			m_shapes = shapes;
		}
		protected List<T> Items => new List<T>(m_shapes.OfType<T>());
		public int Count => Items.Count;
		public T this[int index] => Items[index];
		public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		protected S Place<S>(S shape, int row, int column, double height, double width, string prefix) where S : ShapeImpl
		{
			shape.PlaceAt(row, column, height, width);
			return m_shapes.Add(shape, prefix);
		}
	}

	public partial class PicturesCollection : ShapeView<IPictureShape>, IPictures
	{
		public PicturesCollection(ShapesCollection shapes) : base(shapes)
		{
		}
		BitmapShapeImpl Create(Stream stream)
		{
			return new BitmapShapeImpl(m_shapes.Application, m_shapes) { Picture = new Image(stream) };
		}
		// The picture at its own pixel size.
		public IPictureShape AddPicture(int topRow, int leftColumn, Stream stream) => AddPicture(topRow, leftColumn, stream, 100, 100);
		// The picture scaled in percent of its pixel size.
		public IPictureShape AddPicture(int topRow, int leftColumn, Stream stream, int scaleWidth, int scaleHeight)
		{
			BitmapShapeImpl shape = Create(stream);
			return Place(shape, topRow, leftColumn, shape.Picture.Height * scaleHeight / 100.0, shape.Picture.Width * scaleWidth / 100.0, "Picture");
		}
		// The picture stretched from the top-left of (topRow, leftColumn) to the top-left of (bottomRow, rightColumn).
		public IPictureShape AddPicture(int topRow, int leftColumn, int bottomRow, int rightColumn, Stream stream)
		{
			BitmapShapeImpl shape = Create(stream);
			shape.SpanCells(topRow, leftColumn, bottomRow, rightColumn);
			return m_shapes.Add(shape, "Picture");
		}
	}

	public partial class TextBoxesCollection : ShapeView<ITextBoxShape>, ITextBoxes
	{
		public TextBoxesCollection(ShapesCollection shapes) : base(shapes)
		{
		}
		public ITextBoxShape AddTextBox(int row, int column, int height, int width) => Place(new TextBoxShapeImpl(m_shapes.Application, m_shapes), row, column, height, width, "TextBox");
	}

	public partial class CheckBoxesCollection : ShapeView<ICheckBoxShape>, ICheckBoxes
	{
		public CheckBoxesCollection(ShapesCollection shapes) : base(shapes)
		{
		}
		public ICheckBoxShape AddCheckBox(int row, int column, int height, int width) => Place(new CheckBoxShapeImpl(m_shapes.Application, m_shapes), row, column, height, width, "Check Box");
	}

	public partial class OptionButtonsCollection : ShapeView<IOptionButtonShape>, IOptionButtons
	{
		public OptionButtonsCollection(ShapesCollection shapes) : base(shapes)
		{
		}
		public IOptionButtonShape AddOptionButton(int row, int column, int height, int width) => Place(new OptionButtonShapeImpl(m_shapes.Application, m_shapes), row, column, height, width, "Option Button");
	}

	public partial class ComboBoxesCollection : ShapeView<IComboBoxShape>, IComboBoxes
	{
		public ComboBoxesCollection(ShapesCollection shapes) : base(shapes)
		{
		}
		public IComboBoxShape AddComboBox(int row, int column, int height, int width) => Place(new ComboBoxShapeImpl(m_shapes.Application, m_shapes), row, column, height, width, "Drop Down");
	}
}

namespace Syncfusion.XlsIO.Implementation
{
	public partial class WorksheetImpl
	{
		ShapesCollection m_shapes;
		public ShapesCollection InnerShapes => m_shapes ??= new ShapesCollection(Application, this);
		public IShapes Shapes => InnerShapes;
		public IPictures Pictures => new PicturesCollection(InnerShapes);
		public IChartShapes Charts => new ChartShapesCollection(InnerShapes);
		public ITextBoxes TextBoxes => new TextBoxesCollection(InnerShapes);
		public ICheckBoxes CheckBoxes => new CheckBoxesCollection(InnerShapes);
		public IOptionButtons OptionButtons => new OptionButtonsCollection(InnerShapes);
		public IComboBoxes ComboBoxes => new ComboBoxesCollection(InnerShapes);
		partial void OnCommentShapeAdded(CommentShapeImpl shape)
		{
			InnerShapes.Add(shape, "Comment");
		}
	}

	public partial class WorkbookImpl
	{
		ChartsCollection m_charts;
		public ChartsCollection InnerCharts => m_charts ??= new ChartsCollection(this);
		public ICharts Charts => InnerCharts;
		partial void ShiftChartTabs(int removedTab)
		{
			foreach (ChartImpl chart in InnerCharts.m_list)
				if (chart.TabIndex > removedTab)
					chart.TabIndex--;
		}
	}
}
