// Stand-in for the spreadsheet model's shape and chart enumerations (Syncfusion.XlsIO, Syncfusion.XlsIO.Implementation.Shapes).
namespace Syncfusion.XlsIO
{
	// Check boxes and option buttons report Unknown: the converter draws them with the other form controls.
	public enum ExcelShapeType { Unknown, AutoShape, Picture, Chart, Comment, TextBox, Group, FormControlComboBox }
	public enum ExcelShapeLineStyle { Line_Single, Line_Thin_Thin, Line_Thin_Thick, Line_Thick_Thin, Line_Thick_Between_Thin }
	public enum ExcelShapeDashLineStyle { Solid, Dotted, Dotted_Round, Dash, Dashed, Medium_Dashed, Dash_Dot, Medium_Dash_Dot, Dash_Dot_Dot }
	public enum ExcelCheckState { Unchecked, Checked, Mixed }
	/// <summary>
	/// Syncfusion's ExcelChartType also has 3-D, stock, surface, cone and other kinds; this stub
	/// lists only these 2-D kinds.
	/// </summary>
	public enum ExcelChartType
	{
		Column_Clustered, Column_Stacked, Column_Stacked_100, Bar_Clustered, Bar_Stacked, Bar_Stacked_100, Line, Line_Stacked, Line_Markers,
		Pie, Pie_Exploded, Doughnut, Area, Area_Stacked, Scatter_Markers, Scatter_Line_Markers, Scatter_Line, Radar, Radar_Markers, Bubble
	}
	public enum ExcelDataLabelPosition { Automatic, Outside, Inside, Center, OutsideBase, Above, Below, Left, Right, BestFit, Moved }
	public enum ExcelQuartileCalculation { InclusiveMedian, ExclusiveMedian }
	public enum ExcelChartMarkerType { None, Automatic, Square, Diamond, Triangle, X, Star, DowJones, StandardDeviation, Circle, PlusSign }
}

namespace Syncfusion.XlsIO.Implementation.Shapes
{
	public enum TextDirection { Horizontal, RotateAllText90, RotateAllText270, StackedLeftToRight, StackedRightToLeft }
	public enum TextHorzOverflowType { Overflow, Clip }
	public enum TextVertOverflowType { Overflow, Ellipsis, Clip }
	public enum PreservedFlag { Fill, Line, FontStyle, Effect, Scene3d, Shape3d }
	public enum GradientType { Liniar, Circle, Rect, Shape }

	// Preset shape kinds. Line and connector kinds come first, in the order the converter's range tests rely on;
	// the last block gives the second names under which the same kinds are known.
	public enum AutoShapeType
	{
		Unknown = -1,
		Line, StraightConnector, ElbowConnector, BentConnector2, BentConnector4, BentConnector5, CurvedConnector2, CurvedConnector4,
		CurvedConnector, CurvedConnector5, VerticalScroll, HorizontalScroll, AccentBorderCallout1, AccentCallout1, Arc, BentArrow, BentUpArrow,
		Bevel, BlockArc, Can, Chevron, Chord, CircularArrow, Cloud, CloudCallout, Cross, Cube, CurvedDownArrow, CurvedDownRibbon, CurvedLeftArrow,
		CurvedRightArrow, CurvedUpArrow, CurvedUpRibbon, Decagon, DiagonalStripe, Diamond, Dodecagon, Donut, DoubleBrace, DoubleBracket, DoubleWave,
		DownArrow, DownArrowCallout, DownRibbon, Explosion1, Explosion2, FlowChartAlternateProcess, FlowChartCard, FlowChartCollate,
		FlowChartConnector, FlowChartData, FlowChartDecision, FlowChartDelay, FlowChartDirectAccessStorage, FlowChartDisplay, FlowChartDocument,
		FlowChartExtract, FlowChartInternalStorage, FlowChartMagneticDisk, FlowChartManualInput, FlowChartManualOperation, FlowChartMerge,
		FlowChartMultiDocument, FlowChartOffPageConnector, FlowChartOr, FlowChartPredefinedProcess, FlowChartPreparation, FlowChartProcess,
		FlowChartPunchedTape, FlowChartSequentialAccessStorage, FlowChartSort, FlowChartStoredData, FlowChartSummingJunction, FlowChartTerminator,
		FoldedCorner, Frame, HalfFrame, Heart, Heptagon, Hexagon, IsoscelesTriangle, LShape, LeftArrow, LeftArrowCallout, LeftBrace, LeftBracket,
		LeftRightArrow, LeftRightArrowCallout, LeftRightUpArrow, LeftUpArrow, LightningBolt, LineCallout1, LineCallout1AccentBar,
		LineCallout1AccentBarNoBorder, LineCallout1Border, LineCallout2AccentBarNoBorder, LineCallout2Border, LineCallout2BorderandAccentBar,
		LineCallout2NoBorder, LineCallout3AccentBarNoBorder, LineCallout3Border, LineCallout3BorderandAccentBar, LineCallout3NoBorder, MathDivide,
		MathEqual, MathMinus, MathMultiply, MathNotEqual, MathPlus, Moon, NoSymbol, NotchedRightArrow, Octagon, Oval, OvalCallout, Parallelogram,
		Pentagon, Pie, Plaque, QuadArrow, QuadArrowCallout, RectangularCallout, RegularPentagon, RightArrow, RightArrowCallout, RightBrace,
		RightBracket, RightTriangle, RoundDiagonalCornerRectangle, RoundSameSideCornerRectangle, RoundSingleCornerRectangle, RoundedRectangle,
		RoundedRectangularCallout, SmileyFace, SnipAndRoundSingleCornerRectangle, SnipDiagonalCornerRectangle, SnipSameSideCornerRectangle,
		SnipSingleCornerRectangle, Star10Point, Star12Point, Star16Point, Star24Point, Star32Point, Star4Point, Star5Point, Star6Point, Star7Point,
		Star8Point, StripedRightArrow, Sun, Teardrop, Trapezoid, UTurnArrow, UpArrow, UpArrowCallout, UpDownArrow, UpDownArrowCallout, UpRibbon,
		Wave,
		Straight_ConnectorType = Line, StraightArrow_ConnectorType = StraightConnector, Bent_ConnectorType = ElbowConnector,
		Curved_ConnectorType = CurvedConnector, Bent_Connector_2 = BentConnector2, Bent_Connector_4 = BentConnector4,
		Bent_Connector_5 = BentConnector5, Curved_Connector_2 = CurvedConnector2, Curved_Connector_4 = CurvedConnector4,
		Curved_Connector_5 = CurvedConnector5, VerticalScrollType = VerticalScroll, HorizontalScrollType = HorizontalScroll,
		Rectangle = FlowChartProcess, RoundRectangle = RoundedRectangle, SnipDiagonolCornerRectangle = SnipDiagonalCornerRectangle,
		Triangle = IsoscelesTriangle, AlternateProcess = FlowChartAlternateProcess, Decision = FlowChartDecision,
		PreDefineFlowProcess = FlowChartPredefinedProcess, InternalStorage = FlowChartInternalStorage, Document = FlowChartDocument,
		MultiDocument = FlowChartMultiDocument, Terminator = FlowChartTerminator, Preparation = FlowChartPreparation,
		ManualInput = FlowChartManualInput, ManualOperation = FlowChartManualOperation, Connector = FlowChartConnector,
		OffPageConnector = FlowChartOffPageConnector, Card = FlowChartCard, PunchedTape = FlowChartPunchedTape,
		SummingJunction = FlowChartSummingJunction, OrDiagram = FlowChartOr, Collate = FlowChartCollate, Sort = FlowChartSort,
		Extract = FlowChartExtract, Merge = FlowChartMerge, OnlineStorage = FlowChartStoredData, Delay = FlowChartDelay,
		SequentialAccessStorage = FlowChartSequentialAccessStorage, MagneticDisk = FlowChartMagneticDisk,
		DirectAccessStorage = FlowChartDirectAccessStorage, Display = FlowChartDisplay, Folded_Corner = FoldedCorner,
		Double_BracketType = DoubleBracket, Double_BraceType = DoubleBrace, Left_BracketType = LeftBracket, Right_BracketType = RightBracket,
		Left_BraceType = LeftBrace, Right_BraceType = RightBrace, RightArrowType = RightArrow, LeftArrowType = LeftArrow, UpArrowType = UpArrow,
		DownArrowType = DownArrow, LeftRightArrowType = LeftRightArrow, UpDownArrowType = UpDownArrow, QuadArrowType = QuadArrow,
		BentArrowType = BentArrow, LeftRightUpArrowType = LeftRightUpArrow, UTurnArrowType = UTurnArrow, LeftUpArrowType = LeftUpArrow,
		BentUpArrowType = BentUpArrow, CurvedRightArrowType = CurvedRightArrow, CurvedLeftArrowType = CurvedLeftArrow,
		CurvedDownArrowType = CurvedDownArrow, CurvedUpArrowType = CurvedUpArrow, StripedRightArrowType = StripedRightArrow,
		NotchedRightArrowType = NotchedRightArrow, PentagonType = Pentagon, ChevronType = Chevron, RightArrowCalloutType = RightArrowCallout,
		DownArrowCalloutType = DownArrowCallout, LeftArrowCalloutType = LeftArrowCallout, UpArrowCalloutType = UpArrowCallout,
		LeftRightArrowCalloutType = LeftRightArrowCallout, QuadArrowCalloutType = QuadArrowCallout, CircularArrowType = CircularArrow,
		MathAdd = MathPlus, MathSubtract = MathMinus, RoundedRectangleCallout = RoundedRectangularCallout, Star4Points = Star4Point,
		Star5Points = Star5Point, Star8Points = Star8Point, UpRibbonType = UpRibbon, DownRibbonType = DownRibbon,
		CurvedUpRibbonType = CurvedUpRibbon, CurvedDownRibbonType = CurvedDownRibbon
	}
}
