/*
 * Builds vector outlines for spreadsheet auto shapes so they can be rendered to PDF, and paints
 * the backgrounds of merged cells. GetGraphicsPath switches on the shape's AutoShapeType. A few
 * simple shapes are built directly from the bounds, and most are delegated to a ShapePath made
 * from the bounds and the shape's guide values. Three multi-part shapes (smiley face, arc,
 * horizontal scroll) are instead filled and stroked at once on the graphics stored in the shared
 * _pdfGraphics field. GetGDIGraphicsPath is a narrower counterpart that yields GraphicsPath
 * objects for connector shapes only. DrawMergeBackground collects the merged regions inside a row
 * and column window, computes each region's rectangle, mirrors it for right-to-left output, and
 * draws its fill and any data bar through DrawBackground.
 */
using System;
using System.Collections.Generic;

using Syncfusion.Drawing;
using Syncfusion.Drawing.SkiaSharpHelper;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Implementation.Collections;
using Syncfusion.XlsIO.Implementation.PivotAnalysis;
using Syncfusion.XlsIO.Implementation.PivotAnalysis.Cache;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Implementation.Tables;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.XlsIO.Parser.Biff_Records;

namespace Syncfusion.XlsIORenderer
{
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Internal Functions

        /// <summary>
        /// Returns a PdfPath for the shape's outline in the coordinates given by bounds. Paths
        /// returned straight from a ShapePath method are used as they are. Cases that break out of
        /// the switch return the local path, which stays empty for the smiley face, arc and
        /// horizontal scroll because those cases draw their parts themselves. An unlisted type
        /// without custom geometry also yields an empty path. The pen is only read here, to stroke
        /// the self-drawn shapes.
        /// </summary>
        internal PdfPath GetGraphicsPath(RectangleF bounds, ref PdfPen pen, PdfGraphics gr, AutoShapeImpl shapeImpl)
        {
            // Stored in the shared field before anything else because the self-drawing cases below
            // paint through _pdfGraphics rather than through the gr argument.
            _pdfGraphics = gr;
            // Geometry for most shape types comes from this helper, which sees the same bounds
            // plus the shape's guide values.
            ShapePath shapePath = new ShapePath(bounds, shapeImpl.ShapeExt.ShapeGuide);
            PdfPath path = new PdfPath();
            // Each self-drawing case resets this before use, so a colour chosen in one case or
            // pass never carries into another.
            PdfColor fillColor = PdfColor.Empty;
            switch( shapeImpl.ShapeExt.AutoShapeType )
            {
                // Both types render as the plain bounding rectangle.
                case AutoShapeType.Rectangle:
                case AutoShapeType.AccentBorderCallout1:
                    path.AddRectangle( bounds );
                    break;
                case AutoShapeType.RoundRectangle:
                    path = shapePath.GetRoundedRectanglePath();
                    break;
                case AutoShapeType.SnipSingleCornerRectangle:
                    path = shapePath.GetSnipSingleCornerRectanglePath();
                    break;
                case AutoShapeType.SnipSameSideCornerRectangle:
                    path = shapePath.GetSnipSameSideCornerRectanglePath();
                    break;
                case AutoShapeType.SnipDiagonolCornerRectangle:
                    path = shapePath.GetSnipDiagonalCornerRectanglePath();
                    break;
                case AutoShapeType.SnipAndRoundSingleCornerRectangle:
                    path = shapePath.GetSnipAndRoundSingleCornerRectanglePath();
                    break;
                case AutoShapeType.RoundSingleCornerRectangle:
                    path = shapePath.GetRoundSingleCornerRectanglePath();
                    break;
                case AutoShapeType.RoundSameSideCornerRectangle:
                    path = shapePath.GetRoundSameSideCornerRectanglePath();
                    break;
                case AutoShapeType.RoundDiagonalCornerRectangle:
                    path = shapePath.GetRoundDiagonalCornerRectanglePath();
                    break;
                // Straight connectors are a single diagonal from the top-left to the bottom-right
                // corner of the bounds. No arrowhead is added to the path for the arrow variant.
                case AutoShapeType.Straight_ConnectorType:
                {
                    path.AddLine( bounds.X, bounds.Y, bounds.Right, bounds.Bottom );
                    break;
                }
                case AutoShapeType.StraightArrow_ConnectorType:
                {
                    path.AddLine( bounds.X, bounds.Y, bounds.Right, bounds.Bottom );
                    break;
                }
                // This and most later cases return at once and skip the shared return at the end
                // of the method.
                case AutoShapeType.Bent_ConnectorType:
                    return shapePath.GetBentConnectorPath();
                case AutoShapeType.Curved_ConnectorType:
                    return shapePath.GetCurvedConnectorPath();
                case AutoShapeType.Curved_Connector_2:
                    return shapePath.GetCurvedConnector2Path();
                case AutoShapeType.Curved_Connector_4:
                    return shapePath.GetCurvedConnector4Path();
                case AutoShapeType.Curved_Connector_5:
                    return shapePath.GetCurvedConnector5Path();
                case AutoShapeType.Bent_Connector_2:
                    return shapePath.GetBentConnector2Path();
                case AutoShapeType.Bent_Connector_4:
                    return shapePath.GetBentConnector4Path();
                case AutoShapeType.Bent_Connector_5:
                    return shapePath.GetBentConnector5Path();
                // The ellipse is inscribed in the bounds, touching the midpoint of each side.
                case AutoShapeType.Oval:
                    path.AddEllipse( bounds );
                    break;
                // The right angle sits at the bottom-left. Points go bottom-left, top-left,
                // bottom-right.
                case AutoShapeType.RightTriangle:
                {
                    PointF[] shapePts = new PointF[3];
                    shapePts[0] = new PointF( bounds.X, bounds.Bottom );
                    shapePts[1] = new PointF( bounds.X, bounds.Y );
                    shapePts[2] = new PointF( bounds.Right, bounds.Bottom );

                    // AddLines joins the points in order as one open figure; CloseFigure adds the
                    // closing edge back to the first point.
                    path.AddLines( shapePts );
                    path.CloseFigure();
                    break;
                }
                case AutoShapeType.Triangle:
                    return shapePath.GetTrianglePath();
                // AccentCallout1 reuses the parallelogram outline.
                case AutoShapeType.Parallelogram:
                case AutoShapeType.AccentCallout1:
                    return shapePath.GetParallelogramPath();
                case AutoShapeType.Trapezoid:
                    return shapePath.GetTrapezoidPath();
                case AutoShapeType.Diamond:
                // Diamond vertices are the midpoints of the four sides. For bounds (0,0,100,60)
                // the points are (0,30), (50,0), (100,30) and (50,60), closed back to (0,30).
                case AutoShapeType.Decision:
                {
                    PointF[] shapePts = new PointF[4];
                    shapePts[0] = new PointF( bounds.X, bounds.Y + bounds.Height / 2.0f );
                    shapePts[1] = new PointF( bounds.X + bounds.Width / 2.0f, bounds.Y );
                    shapePts[2] = new PointF( bounds.Right, bounds.Y + bounds.Height / 2.0f );
                    shapePts[3] = new PointF( bounds.X + bounds.Width / 2.0f, bounds.Bottom );
                    path.AddLines( shapePts );
                    path.CloseFigure();
                    break;
                }
                case AutoShapeType.RegularPentagon:
                    return shapePath.GetRegularPentagonPath();
                case AutoShapeType.Hexagon:
                    return shapePath.GetHexagonPath();
                case AutoShapeType.Heptagon:
                    return shapePath.GetHeptagonPath();
                case AutoShapeType.Octagon:
                    return shapePath.GetOctagonPath();
                case AutoShapeType.Decagon:
                    return shapePath.GetDecagonPath();
                case AutoShapeType.Dodecagon:
                    return shapePath.GetDodecagonPath();
                case AutoShapeType.Pie:
                    return shapePath.GetPiePath();
                case AutoShapeType.Chord:
                    return shapePath.GetChordPath();
                case AutoShapeType.Teardrop:
                    return shapePath.GetTearDropPath();
                case AutoShapeType.Frame:
                    return shapePath.GetFramePath();
                case AutoShapeType.HalfFrame:
                    return shapePath.GetHalfFramePath();
                case AutoShapeType.LShape:
                    return shapePath.GetL_ShapePath();
                case AutoShapeType.DiagonalStripe:
                    return shapePath.GetDiagonalStripePath();
                case AutoShapeType.Cross:
                    return shapePath.GetCrossPath();
                case AutoShapeType.Plaque:
                    return shapePath.GetPlaquePath();
                case AutoShapeType.Can:
                    return shapePath.GetCanPath();
                case AutoShapeType.Cube:
                    return shapePath.GetCubePath();
                case AutoShapeType.Bevel:
                    return shapePath.GetBevelPath();
                case AutoShapeType.Donut:
                    return shapePath.GetDonutPath();
                case AutoShapeType.NoSymbol:
                    return shapePath.GetNoSymbolPath();
                case AutoShapeType.BlockArc:
                    return shapePath.GetBlockArcPath();
                case AutoShapeType.Folded_Corner:
                    return shapePath.GetFoldedCornerPath();
                // The smiley face is drawn in two passes. Index 0 paints the normal parts, and
                // index 1 asks ShapePath for the darker parts and shades them, so the face is
                // complete only after both passes.
                case AutoShapeType.SmileyFace:
                    for( int index = 0; index < 2; index++ )
                    {
                        bool isDarker = index == 1;
                        PdfPath[] result = shapePath.GetSmileyFacePath( isDarker );
                        // Fill colour is chosen by fill type. A visible solid fill uses the
                        // shape's fill colour, a visible gradient falls back to its fore colour,
                        // and a visible pattern replaces the brush with a hatch brush below.
                        IFill shapeFill = ( shapeImpl ).Fill;
                        fillColor = PdfColor.Empty;
                        if( shapeFill.FillType == ExcelFillType.SolidColor )
                        {
                            if( ( shapeImpl ).Fill.Visible )
                                fillColor = NormalizeColor( ( shapeImpl ).GetFillColor() );
                            // Transparency is applied whenever the fill is solid, even if the fill
                            // is hidden. A Transparency of 0.25 sets an opacity of 0.75, and it
                            // stays set on _pdfGraphics after this method returns.
                            _pdfGraphics.SetTransparency( (float)( 1 - shapeFill.Transparency ) );
                        }
                        if( shapeFill.FillType == ExcelFillType.Gradient && ( shapeImpl ).Fill.Visible )
                        {
                            // A gradient is approximated by its fore colour painted as a flat
                            // solid brush.
                            fillColor = NormalizeColor( shapeFill.ForeColor );
                        }
                        // On the darker pass each channel is scaled to 80 percent, so a fill of
                        // (200, 150, 100) becomes (160, 120, 80).
                        if( isDarker && shapeImpl.Fill.Visible )
                            fillColor = GetDarkerColor( fillColor, 80 );
                        // The brush is built even when fillColor is empty; the condition below
                        // decides whether it is used at all.
                        PdfBrush brush = new PdfSolidBrush( fillColor );
                        if( ( shapeImpl ).Fill.Visible && shapeFill.FillType == ExcelFillType.Pattern )
                        {
                            brush = GetPdfHatchBrush( shapeFill );
                        }
                        int i = 0;
                        foreach( PdfPath resultPath in result )
                        {
                            // With auto-tagging on, an empty second path on the darker pass is
                            // skipped. Because continue bypasses i++, any path after it is also
                            // checked as index 1.
                            if( ( ExcelToPdfSettings.AutoTag && isDarker ) && ( i == 1 ))
                            {
                                if( resultPath.PathPoints.Length == 0 )
                                    continue;
                            }
                            // Fill when a real colour was found. For a visible pattern with a fore
                            // colour, fill only the first path of each pass.
                            if( ( fillColor != PdfColor.Empty && !fillColor.IsEmpty ) || ( ( shapeImpl ).Fill.Visible && shapeFill.FillType == ExcelFillType.Pattern && ( !shapeFill.ForeColor.IsEmpty && i == 0 ) ) )
                                _pdfGraphics.DrawPath( brush, resultPath );
                            // The outline is drawn when the line is visible, or when the shape was
                            // created in code and its line setting was not preserved. A loaded
                            // shape with a hidden line gets no outline.
                            if( shapeImpl.ShapeExt.IsCreated && !shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) || shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) && shapeImpl.ShapeExt.Line.Visible || !shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Line.Visible )
                                _pdfGraphics.DrawPath( pen, resultPath );
                            i++;
                        }
                    }
                    break;
                case AutoShapeType.Heart:
                    return shapePath.GetHeartPath();
                case AutoShapeType.LightningBolt:
                    return shapePath.GetLightningBoltPath();
                case AutoShapeType.Sun:
                    return shapePath.GetSunPath();
                case AutoShapeType.Moon:
                    return shapePath.GetMoonPath();
                case AutoShapeType.Cloud:
                    return shapePath.GetCloudPath();
                case AutoShapeType.Arc:
                {
                    // GetArcPath returns two paths. Index 1 is the filled region and index 0 is
                    // the arc outline stroked with the pen.
                    PdfPath[] result = shapePath.GetArcPath();
                    IFill shapeFill = ( shapeImpl ).Fill;
                    Color solidColor = ColorExtension.Empty;
                    fillColor = PdfColor.Empty;

                    // Only solid fills set a colour here, and visibility is not checked for them.
                    // Gradient fills leave fillColor empty, so the arc gets no fill unless a
                    // visible pattern with a fore colour applies.
                    if( shapeFill.FillType == ExcelFillType.SolidColor )
                    {
                        solidColor = ( shapeImpl ).GetFillColor();

                        fillColor = NormalizeColor( solidColor );
                        _pdfGraphics.SetTransparency( (float)( 1 - shapeFill.Transparency ) );

                    }
                    PdfBrush brush = new PdfSolidBrush( fillColor );
                    if( ( shapeImpl ).Fill.Visible && shapeFill.FillType == ExcelFillType.Pattern )
                    {
                        brush = GetPdfHatchBrush( shapeFill );
                    }
                    // The solid case fills only when both the converted colour and the raw fill
                    // colour are non-empty.
                    if( fillColor != PdfColor.Empty && solidColor != ColorExtension.Empty || ( shapeImpl.Fill.Visible && shapeImpl.Fill.FillType == ExcelFillType.Pattern && !shapeImpl.Fill.ForeColor.IsEmpty ))
                        _pdfGraphics.DrawPath( brush, result[1] );
                    // Same outline visibility rule as the smiley face: a visible line, or a
                    // created shape whose line setting was not preserved.
                    if( shapeImpl.ShapeExt.IsCreated && !shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) || shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) && shapeImpl.ShapeExt.Line.Visible || !shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Line.Visible )
                        _pdfGraphics.DrawPath( pen, result[0] );
                    break;
                }
                case AutoShapeType.Double_BracketType:
                    return shapePath.GetDoubleBracketPath();
                case AutoShapeType.Double_BraceType:
                    return shapePath.GetDoubleBracePath();
                case AutoShapeType.Left_BracketType:
                    return shapePath.GetLeftBracketPath();
                case AutoShapeType.Right_BracketType:
                    return shapePath.GetRightBracketPath();
                case AutoShapeType.Left_BraceType:
                    return shapePath.GetLeftBracePath();
                case AutoShapeType.Right_BraceType:
                    return shapePath.GetRightBracePath();
                case AutoShapeType.RightArrowType:
                    return shapePath.GetRightArrowPath();
                case AutoShapeType.LeftArrowType:
                    return shapePath.GetLeftArrowPath();
                case AutoShapeType.UpArrowType:
                    return shapePath.GetUpArrowPath();
                case AutoShapeType.DownArrowType:
                    return shapePath.GetDownArrowPath();
                case AutoShapeType.LeftRightArrowType:
                    return shapePath.GetLeftRightArrowPath();
                case AutoShapeType.UpDownArrowType:
                    return shapePath.GetUpDownArrowPath();
                case AutoShapeType.QuadArrowType:
                    return shapePath.GetQuadArrowPath();
                case AutoShapeType.BentArrowType:
                    return shapePath.GetBentArrowPath();
                case AutoShapeType.LeftRightUpArrowType:
                    return shapePath.GetLeftRightUpArrowPath();
                case AutoShapeType.UTurnArrowType:
                    return shapePath.GetUTrunArrowPath();
                case AutoShapeType.LeftUpArrowType:
                    return shapePath.GetLeftUpArrowPath();
                case AutoShapeType.BentUpArrowType:
                    return shapePath.GetBentUpArrowPath();
                case AutoShapeType.CurvedRightArrowType:
                    return shapePath.GetCurvedRightArrowPath();
                case AutoShapeType.CurvedLeftArrowType:
                    return shapePath.GetCurvedLeftArrowPath();
                case AutoShapeType.CurvedDownArrowType:
                    return shapePath.GetCurvedDownArrowPath();
                case AutoShapeType.CurvedUpArrowType:
                    return shapePath.GetCurvedUpArrowPath();
                case AutoShapeType.StripedRightArrowType:
                    return shapePath.GetStripedRightArrowPath();
                case AutoShapeType.NotchedRightArrowType:
                    return shapePath.GetNotchedRightArrowPath();
                case AutoShapeType.PentagonType:
                    return shapePath.GetPentagonPath();
                case AutoShapeType.ChevronType:
                    return shapePath.GetChevronPath();
                case AutoShapeType.RightArrowCalloutType:
                    return shapePath.GetRightArrowCalloutPath();
                case AutoShapeType.DownArrowCalloutType:
                    return shapePath.GetDownArrowCalloutPath();
                case AutoShapeType.LeftArrowCalloutType:
                    return shapePath.GetLeftArrowCalloutPath();
                case AutoShapeType.UpArrowCalloutType:
                    return shapePath.GetUpArrowCalloutPath();
                case AutoShapeType.LeftRightArrowCalloutType:
                    return shapePath.GetLeftRightArrowCalloutPath();
                case AutoShapeType.QuadArrowCalloutType:
                    return shapePath.GetQuadArrowCalloutPath();
                case AutoShapeType.CircularArrowType:
                    return shapePath.GetCircularArrowPath();
                case AutoShapeType.MathAdd:
                    return shapePath.GetMathPlusPath();
                case AutoShapeType.MathSubtract:
                    return shapePath.GetMathMinusPath();
                case AutoShapeType.MathMultiply:
                    return shapePath.GetMathMultiplyPath();
                case AutoShapeType.MathDivide:
                    return shapePath.GetMathDivisionPath();
                case AutoShapeType.MathEqual:
                    return shapePath.GetMathEqualPath();
                case AutoShapeType.MathNotEqual:
                    return shapePath.GetMathNotEqualPath();
                case AutoShapeType.AlternateProcess:
                    return shapePath.GetFlowChartAlternateProcessPath();
                case AutoShapeType.PreDefineFlowProcess:
                    return shapePath.GetFlowChartPredefinedProcessPath();
                case AutoShapeType.InternalStorage:
                    return shapePath.GetFlowChartInternalStoragePath();
                case AutoShapeType.Document:
                    return shapePath.GetFlowChartDocumentPath();
                case AutoShapeType.MultiDocument:
                    return shapePath.GetFlowChartMultiDocumentPath();
                case AutoShapeType.Preparation:
                    return shapePath.GetFlowChartPreparationPath();
                case AutoShapeType.ManualInput:
                    return shapePath.GetFlowChartManualInputPath();
                case AutoShapeType.ManualOperation:
                    return shapePath.GetFlowChartManualOperationPath();
                case AutoShapeType.Connector:
                    return shapePath.GetFlowChartConnectorPath();
                case AutoShapeType.OffPageConnector:
                    return shapePath.GetFlowChartOffPageConnectorPath();
                case AutoShapeType.Card:
                    return shapePath.GetFlowChartCardPath();
                case AutoShapeType.Terminator:
                    return shapePath.GetFlowChartTerminatorPath();
                case AutoShapeType.PunchedTape:
                    return shapePath.GetFlowChartPunchedTapePath();
                case AutoShapeType.SummingJunction:
                    return shapePath.GetFlowChartSummingJunctionPath();
                case AutoShapeType.OrDiagram:
                    return shapePath.GetFlowChartOrPath();
                case AutoShapeType.Collate:
                    return shapePath.GetFlowChartCollatePath();
                case AutoShapeType.Sort:
                    return shapePath.GetFlowChartSortPath();
                case AutoShapeType.Extract:
                    return shapePath.GetFlowChartExtractPath();
                case AutoShapeType.Merge:
                    return shapePath.GetFlowChartMergePath();
                case AutoShapeType.OnlineStorage:
                    return shapePath.GetFlowChartOnlineStoragePath();
                case AutoShapeType.Delay:
                    return shapePath.GetFlowChartDelayPath();
                case AutoShapeType.SequentialAccessStorage:
                    return shapePath.GetFlowChartSequentialAccessStoragePath();
                case AutoShapeType.MagneticDisk:
                    return shapePath.GetFlowChartMagneticDiskPath();
                case AutoShapeType.DirectAccessStorage:
                    return shapePath.GetFlowChartDirectAccessStoragePath();
                case AutoShapeType.Display:
                    return shapePath.GetFlowChartDisplayPath();
                case AutoShapeType.RectangularCallout:
                    return shapePath.GetRectangularCalloutPath();
                case AutoShapeType.RoundedRectangleCallout:
                    return shapePath.GetRoundedRectangularCalloutPath();
                case AutoShapeType.OvalCallout:
                    return shapePath.GetOvalCalloutPath();
                case AutoShapeType.CloudCallout:
                    return shapePath.GetCloudCalloutPath();
                // Callout types are paired onto shared outlines. Each LineCallout1/2/3 shares a
                // path with its AccentBar or BorderandAccentBar variant, and each
                // AccentBarNoBorder variant shares one with the matching Border variant.
                case AutoShapeType.LineCallout1:
                case AutoShapeType.LineCallout1AccentBar:
                    return shapePath.GetLineCallout1Path();
                case AutoShapeType.LineCallout2NoBorder:
                case AutoShapeType.LineCallout2BorderandAccentBar:
                    return shapePath.GetLineCallout2Path();
                case AutoShapeType.LineCallout3NoBorder:
                case AutoShapeType.LineCallout3BorderandAccentBar:
                    return shapePath.GetLineCallout3Path();
                case AutoShapeType.LineCallout1AccentBarNoBorder:
                case AutoShapeType.LineCallout1Border:
                    return shapePath.GetLineCallout1AccentBarPath();
                case AutoShapeType.LineCallout2AccentBarNoBorder:
                case AutoShapeType.LineCallout2Border:
                    return shapePath.GetLineCallout2AccentBarPath();
                case AutoShapeType.LineCallout3AccentBarNoBorder:
                case AutoShapeType.LineCallout3Border:
                    return shapePath.GetLineCallout3AccentBarPath();
                case AutoShapeType.Explosion1:
                    return shapePath.GetExplosion1();
                case AutoShapeType.Explosion2:
                    return shapePath.GetExplosion2();
                case AutoShapeType.Star4Points:
                    return shapePath.GetStar4Point();
                case AutoShapeType.Star5Points:
                    return shapePath.GetStar5Point();
                case AutoShapeType.Star6Point:
                    return shapePath.GetStar6Point();
                case AutoShapeType.Star7Point:
                    return shapePath.GetStar7Point();
                case AutoShapeType.Star8Points:
                    return shapePath.GetStar8Point();
                case AutoShapeType.Star10Point:
                    return shapePath.GetStar10Point();
                case AutoShapeType.Star12Point:
                    return shapePath.GetStar12Point();
                case AutoShapeType.Star16Point:
                    return shapePath.GetStar16Point();
                case AutoShapeType.Star24Point:
                    return shapePath.GetStar24Point();
                case AutoShapeType.Star32Point:
                    return shapePath.GetStar32Point();
                case AutoShapeType.UpRibbonType:
                    return shapePath.GetUpRibbon();
                case AutoShapeType.DownRibbonType:
                    return shapePath.GetDownRibbon();
                case AutoShapeType.CurvedUpRibbonType:
                    return shapePath.GetCurvedUpRibbon();
                case AutoShapeType.CurvedDownRibbonType:
                    return shapePath.GetCurvedDownRibbon();
                case AutoShapeType.VerticalScrollType:
                    // The vertical scroll's geometry depends on whether PDF auto-tagging is
                    // enabled, so the setting is passed through.
                    return shapePath.GetVerticalScroll(ExcelToPdfSettings.AutoTag);
                // The horizontal scroll uses the same fill selection as the smiley face, in one
                // pass without darkening. It then fills and strokes every returned part in order.
                case AutoShapeType.HorizontalScrollType:
                {
                    PdfPath[] result = shapePath.GetHorizontalScroll();
                    fillColor = PdfColor.Empty;
                    IFill shapeFill = ( shapeImpl ).Fill;
                    if( shapeFill.FillType == ExcelFillType.SolidColor )
                    {
                        if( ( shapeImpl ).Fill.Visible )
                            fillColor = NormalizeColor( ( shapeImpl ).GetFillColor() );
                        _pdfGraphics.SetTransparency( (float)( 1 - shapeFill.Transparency ) );
                    }
                    if( shapeFill.FillType == ExcelFillType.Gradient && ( shapeImpl ).Fill.Visible )
                    {
                        fillColor = NormalizeColor( shapeFill.ForeColor );
                    }
                    PdfBrush brush = new PdfSolidBrush( fillColor );
                    if( ( shapeImpl ).Fill.Visible && shapeFill.FillType == ExcelFillType.Pattern )
                    {
                        // The pattern's hatch brush takes the place of the solid brush.
                        brush = GetPdfHatchBrush( shapeFill );
                    }
                    foreach( PdfPath resultPath in result )
                    {
                        // Unlike the smiley face, a visible pattern fill is painted on every part,
                        // not just the first.
                        if( ( fillColor != PdfColor.Empty && !fillColor.IsEmpty ) || ( ( shapeImpl ).Fill.Visible && shapeFill.FillType == ExcelFillType.Pattern && !shapeFill.ForeColor.IsEmpty ) )
                            _pdfGraphics.DrawPath( brush, resultPath );
                        if( shapeImpl.ShapeExt.IsCreated && !shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) || shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Logger.GetPreservedItem( PreservedFlag.Line ) && shapeImpl.ShapeExt.Line.Visible || !shapeImpl.ShapeExt.IsCreated && shapeImpl.ShapeExt.Line.Visible )
                            _pdfGraphics.DrawPath( pen, resultPath );
                    }
                    break;
                }
                case AutoShapeType.Wave:
                    return shapePath.GetWave();
                case AutoShapeType.DoubleWave:
                    return shapePath.GetDoubleWave();
                // Types not listed are rendered from custom geometry when the shape carries it.
                // Otherwise the empty path is returned and nothing is drawn for the shape.
                default:
                    if (shapeImpl.ShapeExt.IsCustomGeometry == true)
                    {
                        return GetCustomGeomentryPath( bounds, path, shapeImpl );
                    }
                    break;
            }

            return path;
        }

        /// <summary>
        /// Scales each RGB channel by correctionfactory percent. With factor 80 and R=200 this
        /// gives (200/100)*80 = 160, and the cast to int drops any fraction. Only R, G and B are
        /// passed to FromArgb.
        /// </summary>
        Color GetDarkerColor( Color color, float correctionfactory )
        {
            return Color.FromArgb( (int)( ( (float)color.R / 100 ) * correctionfactory ), (int)( ( (float)color.G / 100 ) * correctionfactory ), (int)( ( (float)color.B / 100 ) * correctionfactory ) );
        }
        /// <summary>
        /// A GDI-style counterpart that covers only straight, bent and curved connectors; every
        /// other shape type gets an empty GraphicsPath. The straight variants build the
        /// corner-to-corner line here, and the rest come from the GDI methods of ShapePath.
        /// </summary>
        internal GraphicsPath GetGDIGraphicsPath( RectangleF bounds, ref Pen pen, Graphics gr, AutoShapeImpl shapeImpl )
        {
            ShapePath shapePath = new ShapePath( bounds, shapeImpl.ShapeExt.ShapeGuide );
            GraphicsPath path = new GraphicsPath();
            switch( shapeImpl.ShapeExt.AutoShapeType )
            {
                case AutoShapeType.Straight_ConnectorType:
                {
                    path.AddLine( bounds.X, bounds.Y, bounds.Right, bounds.Bottom );
                    break;
                }
                case AutoShapeType.StraightArrow_ConnectorType:
                {
                    path.AddLine( bounds.X, bounds.Y, bounds.Right, bounds.Bottom );
                    break;
                }
                case AutoShapeType.Bent_ConnectorType:
                    return shapePath.GetGDIBentConnectorPath();
                case AutoShapeType.Curved_ConnectorType:
                    return shapePath.GetGDICurvedConnectorPath();
                case AutoShapeType.Curved_Connector_2:
                    return shapePath.GetGDICurvedConnector2Path();
                case AutoShapeType.Curved_Connector_4:
                    return shapePath.GetGDICurvedConnector4Path();
                case AutoShapeType.Curved_Connector_5:
                    return shapePath.GetGDICurvedConnector5Path();
                case AutoShapeType.Bent_Connector_2:
                    return shapePath.GetGDIBentConnector2Path();
                case AutoShapeType.Bent_Connector_4:
                    return shapePath.GetGDIBentConnector4Path();
                case AutoShapeType.Bent_Connector_5:
                    return shapePath.GetGDIBentConnector5Path();
            }
            return path;
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Paints the background of each merged region within the given first and last row and
        /// column. It does nothing unless the sheet has merged cells.
        /// </summary>
        void DrawMergeBackground( WorksheetImpl sheet, int firstRow, int firstColumn, int lastRow, int lastColumn, PdfGraphics graphics, float originalWidth, float startX, float startY )
        {
            if( sheet.HasMergedCells )
            {
                // The region list is recreated on every call and kept in the field _lstRegions,
                // which CacheMerges fills for the window passed in.
                _lstRegions = new List<MergeCellsRecord.MergedRegion>();
                MergeCellsImpl merge = sheet.MergeCells;
                CacheMerges( firstRow, firstColumn, lastRow, lastColumn, _lstRegions );

                if( _lstRegions.Count > 0 )
                {
                    for( int i = 0, count = _lstRegions.Count; i < count; i++ )
                    {
                        ExtendedFormatImpl format = merge.GetFormat( _lstRegions[i] );
                        // startX and startY place the window on the page, so the rectangle comes
                        // out in drawing coordinates.
                        RectangleF mergeBounds = GetMergedRectangle( sheet, _lstRegions[i], firstRow, firstColumn, lastRow, lastColumn, startX, startY );
                        // Mirrors the rectangle across the drawing width for right-to-left output.
                        // With originalWidth 500, X 100 and Width 50, X becomes 400 and then 350,
                        // so the right edge lands at 400.
                        if( ExcelToPdfSettings.EnableRTL )
                        {
                            mergeBounds.X = originalWidth - mergeBounds.X;
                            mergeBounds.X = mergeBounds.X - mergeBounds.Width;
                        }
                        // Region rows and columns are zero-based. Adding 1 turns them into the
                        // one-based indices used by the sheet indexer and GetCellIndex. Formatting
                        // is read from the region's top-left cell.
                        IRange baseRange = sheet[_lstRegions[i].RowFrom + 1, _lstRegions[i].ColumnFrom + 1];
                        // The background is drawn when the top-left cell has a fill pattern or the
                        // sheet has any conditional formats.
                        if( baseRange.CellStyle.FillPattern != ExcelPattern.None || sheet.ConditionalFormats.Count > 0 )
                        {
                            DrawBackground( baseRange, mergeBounds, _pdfGraphics );
                        }
                        // This key looks up the cell's conditional format in _sortedListCf, built
                        // from the same one-based column and row.
                        long index = RangeImpl.GetCellIndex( _lstRegions[i].ColumnFrom + 1, _lstRegions[i].RowFrom + 1 );
                        if(_sortedListCf.TryGetValue( index, out format ) && format is ExtendedFormatStandAlone && ( format as ExtendedFormatStandAlone ).HasDataBar)
                        {
                            // _isDataBar is true only for the duration of this call, so
                            // DrawBackground can tell a data-bar pass from the ordinary fill drawn
                            // above.
                            _isDataBar = true;
                            DrawBackground( baseRange, mergeBounds, _pdfGraphics);
                            _isDataBar = false;
                        }
                    }
                }
            }
        }
        #endregion
    
    }
}
