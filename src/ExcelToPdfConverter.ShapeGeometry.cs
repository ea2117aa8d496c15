/*
 * Turns Excel shape geometry into PDF drawing: it picks the text area inside preset auto-shapes,
 * builds custom outlines and fills and strokes the finished path. GetBoundsToLayoutShapeTextBody
 * maps each preset AutoShapeType to the inner rectangle used to lay out its text, taking guide
 * values that ShapePath computes from the bounds and the shape's adjustment guides.
 * SetCustomGeometry parses custom path XML into the auto-shape's Path2DList, which
 * GetCustomGeomentryPath later walks. For each Path2D it hands the flat element list to
 * GetGeomentryPath, which scales coordinates into the bounds and appends lines, Béziers and arcs
 * to one PdfPath. DrawShapeFillAndLine then fills that path, except for line and connector types,
 * and strokes it with either the PDF pen or a SkiaSharp pen for line shapes. SetCustomGeometry
 * must therefore run before GetCustomGeomentryPath for the same shape.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO;
using Syncfusion.XlsIO.Implementation;
using Syncfusion.XlsIO.Parser;
using Syncfusion.XlsIO.Implementation.Charts;
using Syncfusion.XlsIO.Implementation.Shapes;
using Syncfusion.XlsIO.Interfaces;
using Syncfusion.XlsIO.Implementation.XmlSerialization;
using SkiaSharp;
using FontStyle = Syncfusion.Drawing.FontStyle;
using Syncfusion.XlsIO.Implementation.XmlReaders.Shapes;

namespace Syncfusion.XlsIORenderer
{
    /// <summary>
    /// Class to convert Excel to PDF.
    /// </summary>
    internal partial class ExcelToPdfConverter : IDisposable
    {
        #region Member functions

        /// <summary>
        /// Picks the text layout rectangle for a preset shape by reading named guide values or
        /// fixed fractions of the bounds, one case per shape family. The fixed cases use 0 as
        /// origin and bounds.Width/Height, so those results are relative to the shape's top-left
        /// corner rather than to bounds.X/Y. Each case reads only the guide names it expects
        /// ParseShapeFormula to produce for that shape type, so a new case needs guide names that
        /// the formula set for that type defines.
        /// </summary>
        private RectangleF GetBoundsToLayoutShapeTextBody(AutoShapeImpl shapeImpl, RectangleF bounds)
        {
            // Without an auto-shape there are no guides, so the incoming bounds are returned
            // unchanged, in the caller's coordinates rather than the shape-local form of the
            // default case.
            if (shapeImpl == null)
                return bounds;
            // ShapePath evaluates the shape's formulas against these bounds and its adjustment
            // guides, so every guide value below already scales with the shape's size.
            ShapePath path = new ShapePath(bounds, shapeImpl.ShapeExt.ShapeGuide);
            var guides = path.ParseShapeFormula(shapeImpl.ShapeExt.AutoShapeType);
            switch (shapeImpl.ShapeExt.AutoShapeType)
            {
                case AutoShapeType.Oval:
                case AutoShapeType.Donut:
                case AutoShapeType.BlockArc:
                case AutoShapeType.Arc:
                case AutoShapeType.CircularArrow:
                case AutoShapeType.FlowChartConnector:
                case AutoShapeType.FlowChartSequentialAccessStorage:
                case AutoShapeType.DoubleWave:
                case AutoShapeType.CloudCallout:
                case AutoShapeType.Chord:
                case AutoShapeType.Cloud:
                    // Round and curved outlines use the four inset guides il, it, ir and ib
                    // directly as the four rectangle arguments.
                    return new RectangleF(guides["il"], guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.DoubleBracket:
                case AutoShapeType.DoubleBrace:
                case AutoShapeType.FlowChartAlternateProcess:
                    // These shapes take the left inset guide for both the X and Y arguments.
                    return new RectangleF(guides["il"], guides["il"], guides["ir"], guides["ib"]);
                case AutoShapeType.BentUpArrow:
                    // Text starts below the arrow head (guide y2) and runs to the full height,
                    // across to guide x4.
                    return new RectangleF(0, guides["y2"], guides["x4"], bounds.Height);
                case AutoShapeType.Bevel:
                    return new RectangleF(guides["x1"], guides["x1"], guides["x2"], guides["y2"]);
                case AutoShapeType.Can:
                    // The cylinder's text sits between its top ellipse (y2) and guide y3, across
                    // the full width.
                    return new RectangleF(0, guides["y2"], bounds.Width, guides["y3"]);
                case AutoShapeType.LShape:
                    return new RectangleF(0, guides["it"], guides["ir"], bounds.Height);
                case AutoShapeType.FlowChartDelay:
                    return new RectangleF(0, guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.Cube:
                    return new RectangleF(0, guides["y1"], guides["x4"], bounds.Height);
                case AutoShapeType.Decagon:
                    return new RectangleF(guides["x1"], guides["y2"], guides["x4"], guides["y3"]);
                case AutoShapeType.DiagonalStripe:
                    return new RectangleF(0, 0, guides["x3"], guides["y3"]);
                case AutoShapeType.Diamond:
                case AutoShapeType.FlowChartDecision:
                case AutoShapeType.FlowChartCollate:
                    // Fixed quarter offsets place text inside the diamond; for 200x100 bounds X is
                    // 50 and Y is 25, with the other two values from guides ir and ib.
                    return new RectangleF(bounds.Width / 4, bounds.Height / 4, guides["ir"], guides["ib"]);
                case AutoShapeType.FlowChartDisplay:
                    // For 120-point-wide bounds the text starts 20 points in, which leaves room
                    // for the display shape's pointed left end.
                    return new RectangleF(bounds.Width / 6, 0, guides["x2"], bounds.Height);
                case AutoShapeType.Dodecagon:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x4"], guides["y4"]);
                case AutoShapeType.DownArrow:
                    return new RectangleF(guides["x1"], 0, guides["x2"], guides["y2"]);
                case AutoShapeType.DownArrowCallout:
                    return new RectangleF(0, 0, bounds.Width, guides["y2"]);
                case AutoShapeType.FlowChartDocument:
                    return new RectangleF(0, 0, bounds.Width, guides["y1"]);
                case AutoShapeType.FlowChartExtract:
                    // Text begins halfway down; for bounds 80 wide and 60 high that gives X 20 and
                    // Y 30, below the apex of the extract triangle.
                    return new RectangleF(bounds.Width / 4, bounds.Height / 2, guides["x2"], bounds.Height);
                case AutoShapeType.FlowChartData:
                    return new RectangleF(bounds.Width / 5, 0, guides["x5"], bounds.Height);
                case AutoShapeType.FlowChartInternalStorage:
                    // For 160x80 bounds the offsets are 20 and 10, which clears the internal
                    // storage divider lines; the other two arguments are the full width and
                    // height.
                    return new RectangleF(bounds.Width / 8, bounds.Height / 8, bounds.Width, bounds.Height);
                case AutoShapeType.FlowChartMagneticDisk:
                    // A third of the height skips the disk's top ellipse; with height 90 that is
                    // 30.
                    return new RectangleF(0, bounds.Height / 3, bounds.Width, guides["y3"]);
                case AutoShapeType.FlowChartDirectAccessStorage:
                    return new RectangleF(bounds.Width / 6, 0, guides["x2"], bounds.Height);
                case AutoShapeType.FlowChartManualInput:
                case AutoShapeType.FlowChartCard:
                    // Manual input and card both start a fifth of the way down; for height 50 that
                    // is 10.
                    return new RectangleF(0, bounds.Height / 5, bounds.Width, bounds.Height);
                case AutoShapeType.FlowChartManualOperation:
                    return new RectangleF(bounds.Width / 5, 0, guides["x3"], bounds.Height);
                case AutoShapeType.FlowChartMerge:
                    // Merge is a downward triangle, so text stays in the upper half; for height 80
                    // the fourth argument is 40.
                    return new RectangleF(bounds.Width / 4, 0, guides["x2"], bounds.Height / 2);
                case AutoShapeType.FlowChartMultiDocument:
                    // The multi-document stack uses guides y2 to y8 and x5, which follow the
                    // offset pages rather than the outer bounds.
                    return new RectangleF(0, guides["y2"], guides["x5"], guides["y8"]);
                case AutoShapeType.FlowChartOffPageConnector:
                    return new RectangleF(0, 0, bounds.Width, guides["y1"]);
                case AutoShapeType.FlowChartStoredData:
                    return new RectangleF(bounds.Width / 6, 0, guides["x2"], bounds.Height);
                case AutoShapeType.Parallelogram:
                case AutoShapeType.Hexagon:
                case AutoShapeType.Cross:
                case AutoShapeType.SmileyFace:
                case AutoShapeType.NoSymbol:
                case AutoShapeType.FlowChartTerminator:
                case AutoShapeType.FlowChartSummingJunction:
                case AutoShapeType.FlowChartOr:
                case AutoShapeType.Star16Point:
                case AutoShapeType.Star24Point:
                case AutoShapeType.Star32Point:
                case AutoShapeType.Wave:
                case AutoShapeType.OvalCallout:
                case AutoShapeType.SnipSameSideCornerRectangle:
                case AutoShapeType.Teardrop:
                    // These shapes share the generic inset guides, like the round group above.
                    return new RectangleF(guides["il"], guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.FlowChartPredefinedProcess:
                    return new RectangleF(bounds.Width / 8, 0, guides["x2"], bounds.Height);
                case AutoShapeType.FlowChartPreparation:
                    return new RectangleF(bounds.Width / 5, 0, guides["x2"], bounds.Height);
                case AutoShapeType.UTurnArrow:
                case AutoShapeType.FlowChartProcess:
                case AutoShapeType.RectangularCallout:
                case AutoShapeType.StraightConnector:
                    // These types lay text over the full shape area, the same result as the
                    // default case.
                    return new RectangleF(0, 0, bounds.Width, bounds.Height);
                case AutoShapeType.FlowChartPunchedTape:
                    return new RectangleF(0, bounds.Height / 5, bounds.Width, guides["ib"]);
                case AutoShapeType.FlowChartSort:
                    return new RectangleF(bounds.Width / 4, bounds.Height / 4, guides["ir"], guides["ib"]);
                case AutoShapeType.FoldedCorner:
                    return new RectangleF(0, 0, bounds.Width, guides["y2"]);
                case AutoShapeType.Frame:
                    return new RectangleF(guides["x1"], guides["x1"], guides["x4"], guides["y4"]);
                case AutoShapeType.Heart:
                    return new RectangleF(guides["il"], bounds.Height / 4, guides["ir"], guides["ib"]);
                case AutoShapeType.Heptagon:
                    // The heptagon mixes its vertex guides with the generic bottom inset ib.
                    return new RectangleF(guides["x2"], guides["y1"], guides["x5"], guides["ib"]);
                case AutoShapeType.Pentagon:
                case AutoShapeType.RoundSingleCornerRectangle:
                    return new RectangleF(0, 0, guides["ir"], bounds.Height);
                case AutoShapeType.HorizontalScroll:
                    // Scrolls use guide ch, the curl size, as both offsets, so text clears the
                    // rolled ends.
                    return new RectangleF(guides["ch"], guides["ch"], guides["x4"], guides["y6"]);
                case AutoShapeType.Explosion1:
                    // Explosions read vertex guides of the jagged outline instead of inset guides.
                    return new RectangleF(guides["x5"], guides["y3"], guides["x21"], guides["y9"]);
                case AutoShapeType.Explosion2:
                    return new RectangleF(guides["x5"], guides["y3"], guides["x19"], guides["y17"]);
                case AutoShapeType.LeftArrow:
                    return new RectangleF(guides["x1"], guides["y1"], bounds.Width, guides["y2"]);
                case AutoShapeType.LeftArrowCallout:
                    return new RectangleF(guides["x2"], 0, bounds.Width, bounds.Height);
                case AutoShapeType.LeftBracket:
                case AutoShapeType.LeftBrace:
                    return new RectangleF(guides["il"], guides["it"], bounds.Width, guides["ib"]);
                case AutoShapeType.LeftRightArrow:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x4"], guides["y2"]);
                case AutoShapeType.LeftRightArrowCallout:
                    return new RectangleF(guides["x2"], 0, guides["x3"], bounds.Height);
                case AutoShapeType.LeftRightUpArrow:
                    return new RectangleF(guides["il"], guides["y3"], guides["ir"], guides["y5"]);
                case AutoShapeType.LeftUpArrow:
                    return new RectangleF(guides["il"], guides["y3"], guides["x4"], guides["y5"]);
                case AutoShapeType.LightningBolt:
                    return new RectangleF(guides["x4"], guides["y4"], guides["x9"], guides["y10"]);
                case AutoShapeType.MathDivide:
                    return new RectangleF(guides["x1"], guides["y3"], guides["x3"], guides["y4"]);
                case AutoShapeType.UpArrow:
                case AutoShapeType.MathEqual:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x2"], bounds.Height);
                case AutoShapeType.UpDownArrow:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x2"], guides["y4"]);
                case AutoShapeType.MathMinus:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x2"], guides["y2"]);
                case AutoShapeType.MathMultiply:
                    // MathMultiply uses letter-suffixed guides (xA, yB, xE, yH) from its own
                    // formula set.
                    return new RectangleF(guides["xA"], guides["yB"], guides["xE"], guides["yH"]);
                case AutoShapeType.MathNotEqual:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x8"], guides["y4"]);
                case AutoShapeType.MathPlus:
                    return new RectangleF(guides["x1"], guides["y2"], guides["x4"], guides["y3"]);
                case AutoShapeType.Moon:
                    // The moon reads guides g12w, g15h, g0w and g16h from its own formula set.
                    return new RectangleF(guides["g12w"], guides["g15h"], guides["g0w"], guides["g16h"]);
                case AutoShapeType.Trapezoid:
                    return new RectangleF(guides["il"], guides["it"], guides["ir"], bounds.Height);
                case AutoShapeType.NotchedRightArrow:
                    return new RectangleF(guides["x1"], guides["y1"], guides["x3"], guides["y2"]);
                case AutoShapeType.RoundedRectangle:
                case AutoShapeType.Octagon:
                case AutoShapeType.Plaque:
                case AutoShapeType.RoundedRectangularCallout:
                case AutoShapeType.SnipDiagonalCornerRectangle:
                    return new RectangleF(guides["il"], guides["il"], guides["ir"], guides["ib"]);
                case AutoShapeType.RegularPentagon:
                    return new RectangleF(guides["x2"], guides["it"], guides["x3"], guides["y2"]);
                case AutoShapeType.Pie:
                    return new RectangleF(guides["il"], guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.QuadArrow:
                    return new RectangleF(guides["il"], guides["y3"], guides["ir"], guides["y4"]);
                case AutoShapeType.QuadArrowCallout:
                    return new RectangleF(guides["x2"], guides["y2"], guides["x7"], guides["y7"]);
                case AutoShapeType.DownRibbon:
                    return new RectangleF(guides["x2"], guides["y2"], guides["x9"], bounds.Height);
                case AutoShapeType.UpRibbon:
                    return new RectangleF(guides["x2"], 0, guides["x9"], guides["y2"]);
                case AutoShapeType.RightArrow:
                    return new RectangleF(0, guides["y1"], guides["x2"], guides["y2"]);
                case AutoShapeType.RightArrowCallout:
                    return new RectangleF(0, 0, guides["x2"], bounds.Height);
                case AutoShapeType.RightBracket:
                case AutoShapeType.RightBrace:
                    return new RectangleF(0, guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.RoundDiagonalCornerRectangle:
                    return new RectangleF(guides["dx"], guides["dx"], guides["ir"], guides["ib"]);
                case AutoShapeType.RoundSameSideCornerRectangle:
                    return new RectangleF(guides["il"], guides["tdx"], guides["ir"], guides["ib"]);
                case AutoShapeType.RightTriangle:
                    // A twelfth of the width shifts text right; for width 240 that is 20.
                    return new RectangleF(bounds.Width / 12, guides["it"], guides["ir"], guides["ib"]);
                case AutoShapeType.SnipSingleCornerRectangle:
                    return new RectangleF(0, guides["it"], guides["ir"], bounds.Height);
                case AutoShapeType.SnipAndRoundSingleCornerRectangle:
                    return new RectangleF(guides["il"], guides["il"], guides["ir"], bounds.Height);
                case AutoShapeType.Star10Point:
                    // Star cases read the sx and sy guides, the inner vertices, so text stays
                    // inside the star's core.
                    return new RectangleF(guides["sx2"], guides["sy2"], guides["sx5"], guides["sy3"]);
                case AutoShapeType.Star12Point:
                    return new RectangleF(guides["sx2"], guides["sy2"], guides["sx5"], guides["sy5"]);
                case AutoShapeType.Star4Point:
                    return new RectangleF(guides["sx1"], guides["sy1"], guides["sx2"], guides["sy2"]);
                case AutoShapeType.Star5Point:
                    return new RectangleF(guides["sx1"], guides["sy1"], guides["sx4"], guides["sy3"]);
                case AutoShapeType.Star6Point:
                    return new RectangleF(guides["sx1"], guides["sy1"], guides["sx4"], guides["sy2"]);
                case AutoShapeType.Star7Point:
                    return new RectangleF(guides["sx2"], guides["sy1"], guides["sx5"], guides["sy3"]);
                case AutoShapeType.Star8Point:
                    return new RectangleF(guides["sx1"], guides["sy1"], guides["sx4"], guides["sy4"]);
                case AutoShapeType.StripedRightArrow:
                    return new RectangleF(guides["x4"], guides["y1"], guides["x6"], guides["y2"]);
                case AutoShapeType.Sun:
                    return new RectangleF(guides["x9"], guides["y9"], guides["x8"], guides["y8"]);
                case AutoShapeType.IsoscelesTriangle:
                    // Text starts halfway down the isosceles triangle, where it is wide enough;
                    // for height 100 that is 50.
                    return new RectangleF(guides["x1"], bounds.Height / 2, guides["x3"], bounds.Height);
                case AutoShapeType.UpArrowCallout:
                    return new RectangleF(0, guides["y2"], bounds.Width, bounds.Height);
                case AutoShapeType.UpDownArrowCallout:
                    return new RectangleF(0, guides["y2"], bounds.Width, guides["y3"]);
                case AutoShapeType.VerticalScroll:
                    return new RectangleF(guides["ch"], guides["ch"], guides["x6"], guides["y4"]);
                case AutoShapeType.CurvedUpRibbon:
                    // Curved ribbons use guide rh or q1 on the vertical, which follow the curve of
                    // the ribbon band.
                    return new RectangleF(guides["x2"], guides["y6"], guides["x5"], guides["rh"]);
                case AutoShapeType.CurvedDownRibbon:
                    return new RectangleF(guides["x2"], guides["q1"], guides["x5"], guides["y6"]);
                case AutoShapeType.Chevron:
                    return new RectangleF(guides["il"], 0, guides["ir"], bounds.Height);
                // Any type without a case, including custom geometry, gets the full shape area at
                // the local origin.
                default:
                    return new RectangleF(0, 0, bounds.Width, bounds.Height);
            }
        }

        /// <summary>
        /// Reads custom path XML into the auto-shape's Path2DList for GetCustomGeomentryPath to
        /// draw. Each call gives a fresh list, so any earlier parsed paths are replaced, not
        /// merged. For shapes that are not AutoShapeImpl, nothing is stored.
        /// </summary>
        private void SetCustomGeometry(string pathList, ShapeImpl shapeImpl)
        {
            // Every apostrophe in the text is turned into a space before the text is read as XML
            // from a UTF-8 stream at position 0.
            XmlReader reader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(pathList.Replace('\'', ' '))) { Position = 0 });
            AutoShapeImpl autoShapeImpl = shapeImpl as AutoShapeImpl;
            if (autoShapeImpl != null)
            {
                autoShapeImpl.ShapeExt.Path2DList = new List<Path2D>();
                ShapeParser.ParsePath2D(reader, (autoShapeImpl.ShapeExt.Path2DList));
            }
        }

        /// <summary>
        /// Adds every parsed Path2D of an auto-shape to the given path and returns that same path.
        /// Each Path2D is scaled from its own width and height into the same bounds, so several
        /// subpaths share one frame. For shapes that are not AutoShapeImpl, the path comes back
        /// untouched. Path2DList must already be filled, as SetCustomGeometry does, because a
        /// foreach over a null list throws.
        /// </summary>
        private PdfPath GetCustomGeomentryPath(RectangleF bounds, PdfPath path, ShapeImpl shapeImpl)
        {
            AutoShapeImpl autoShapeImpl = shapeImpl as AutoShapeImpl;
            if (autoShapeImpl != null)
            {
                foreach (Path2D path2D in autoShapeImpl.ShapeExt.Path2DList)
                {
                    double width = path2D.Width;
                    double height = path2D.Height;
                    this.GetGeomentryPath(path, path2D.PathElements, width, height, bounds);
                }
            }
            return path;
        }

        /// <summary>
        /// Reads a flat command list and appends it to path. Each command is stored as its element
        /// code, a point count, then count x 2 coordinate values; ArcTo instead carries radii and
        /// angles in those slots. The loop adds pathLength + 1 and then 1 more, skipping code,
        /// count and data. For example, LineTo with count 1 (code, 1, x, y) advances 4, and
        /// CubicBezTo with count 3 advances 8.
        /// </summary>
        private void GetGeomentryPath(PdfPath path, List<double> pathElements, double pathWidth, double pathHeight, RectangleF bounds)
        {
            // Until a MoveTo sets it, the current point is (0,0) in page space, not the corner of
            // bounds.
            PointF lastPoint = PointF.Empty;
            double pathLength = 0;
            for (int i = 0; i < pathElements.Count; i += (int)pathLength + 1, i++)
            {
                // Element codes are held as doubles in the list, so they are cast through ushort
                // to the enum.
                switch ((Path2D.Path2DElements)((ushort)pathElements[i]))
                {
                    case Path2D.Path2DElements.LineTo:
                        pathLength = pathElements[i + 1] * 2;
                        PointF point = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 2], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 3], bounds));
                        // A straight segment runs from the current point to the scaled target,
                        // which then becomes the current point for the next command.
                        path.AddLine(lastPoint, point);
                            lastPoint = point;
                        break;
                    case Path2D.Path2DElements.MoveTo:
                        // Closing before the move ends the preceding figure, so each MoveTo starts
                        // a separate subpath.
                        path.CloseFigure();
                        pathLength = pathElements[i + 1] * 2;
                        lastPoint = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 2], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 3], bounds));
                        break;
                    case Path2D.Path2DElements.QuadBezTo:
                        pathLength = pathElements[i + 1] * 2;
                        // The quadratic curve is passed as the current point, its control point
                        // and its end point.
                        PointF[] points = new PointF[3];
                        points[0] = lastPoint;
                        points[1] = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 2], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 3], bounds));
                        points[2] = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 4], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 5], bounds));
                        path.AddBeziers(points);
                        lastPoint = points[2];
                        break;
                    case Path2D.Path2DElements.CubicBezTo:
                        pathLength = pathElements[i + 1] * 2;
                        // A cubic segment is the current point, two control points and the end
                        // point.
                        PointF[] cubicPoints = new PointF[4];
                        cubicPoints[0] = lastPoint;
                        cubicPoints[1] = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 2], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 3], bounds));
                        cubicPoints[2] = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 4], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 5], bounds));
                        cubicPoints[3] = new PointF(GetGeomentryPathXValue(pathWidth, pathElements[i + 6], bounds), GetGeomentryPathYValue(pathHeight, pathElements[i + 7], bounds));
                        path.AddBeziers(cubicPoints);
                        lastPoint = cubicPoints[3];
                        break;
                    case Path2D.Path2DElements.ArcTo:
                        pathLength = pathElements[i + 1] * 2;
                        RectangleF rectangle = new RectangleF();
                        // The stored values are radii in EMU. Doubling the converted size gives
                        // the width and height of the ellipse box passed to AddArc.
                        rectangle.Width = EmuToPoint((int)pathElements[i + 2]) * 2;
                        rectangle.Height = EmuToPoint((int)pathElements[i + 3]) * 2;
                        // Angles are stored in 60000ths of a degree, so 5400000 becomes 90 degrees
                        // for AddArc.
                        float startAngle = (float)pathElements[i + 4] / 60000f;
                        float sweepAngle = (float)pathElements[i + 5] / 60000f;
                        // The arc starts at the current point, so the ellipse's centre lies one
                        // radius back along the start angle from it.
                        rectangle.X = lastPoint.X - rectangle.Width / 2 * (1 + (float)Math.Cos(startAngle * Math.PI / 180));
                        // Worked example: radius 10 and start angle 0 give X = lastPoint.X - 20,
                        // so the centre is 10 to the left and the arc begins exactly at lastPoint.
                        // A start angle of 90 gives Y = lastPoint.Y - 20 in the same way.
                        rectangle.Y = lastPoint.Y - rectangle.Height / 2 * (1 + (float)Math.Sin(startAngle * Math.PI / 180));
                        path.AddArc(rectangle, startAngle, sweepAngle);
                        // The arc's end point is not computed here, so the last point the PDF path
                        // now holds becomes the current point.
                        lastPoint = path.PathPoints[path.PathPoints.Length - 1];
                        break;
                    case Path2D.Path2DElements.Close:
                        // Close ends the figure and resets the current point, and a pathLength of
                        // 0 means this entry advances the index by only 2.
                        path.CloseFigure();
                        lastPoint = PointF.Empty;
                        pathLength = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a path X value into the bounds in proportion to the path's width. For example,
        /// pathWidth 1000, x 250, bounds width 200 and X 50 give 25%, so the result is 50 + 50 =
        /// 100. A zero path width would divide by zero, so x is then read as an absolute EMU offset
        /// from bounds.X, truncated to int before conversion to points.
        /// </summary>
        private float GetGeomentryPathXValue(double pathWidth, double x, RectangleF bounds)
        {
            if (pathWidth != 0)
            {
                double percent = x * 100 / pathWidth;
                return (float)(bounds.Width * percent / 100) + bounds.X;
            }
            else
                return bounds.X + EmuToPoint((int)x);
        }

        /// <summary>
        /// Same mapping as the X method, on the vertical axis. For example, pathHeight 400, y 100
        /// and bounds height 80 at Y 10 give 25%, so the result is 20 + 10 = 30. A zero path height
        /// falls back to an EMU offset from bounds.Y.
        /// </summary>
        private float GetGeomentryPathYValue(double pathHeight, double y, RectangleF bounds)
        {
            if (pathHeight != 0)
            {
                double percent = y * 100 / pathHeight;
                return (float)(bounds.Height * percent / 100) + bounds.Y;
            }
            else
                return bounds.Y + EmuToPoint((int)y);
        }

        /// <summary>
        /// Converts a text direction to a rotation in degrees: 90 or 270 for the two rotate-all
        /// directions and 0 for every other value, including stacked text.
        /// </summary>
        private float GetRotationAngle(TextDirection textDirection)
        {
            float angle = 0;
            switch (textDirection)
            {
                case TextDirection.RotateAllText90:
                    angle = 90;
                    break;
                case TextDirection.RotateAllText270:
                    angle = 270;
                    break;
            }
            return angle;
        }

        /// <summary>
        /// Decides whether a shape gets a background fill. Auto-shapes in the enum ranges Line
        /// through StraightConnector and ElbowConnector through CurvedConnector5 are treated as
        /// open lines and return false. This relies on the enum's declaration order, so a type
        /// added inside those ranges is also left unfilled. All other auto-shapes, and any shape
        /// that is not an auto-shape, return true.
        /// </summary>
        private bool IsShapeNeedToBeFill(ShapeImpl shape)
        {
            if (shape is AutoShapeImpl)
            {
                AutoShapeType autoShapeType = (shape as AutoShapeImpl).ShapeExt.AutoShapeType;
                if ((autoShapeType >= AutoShapeType.Line && autoShapeType <= AutoShapeType.StraightConnector) || (autoShapeType >= AutoShapeType.ElbowConnector && autoShapeType <= AutoShapeType.CurvedConnector5))
                    return false;
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Paints the finished path: first the fill, then the outline. Nothing is drawn when the
        /// path has no points. The row, column and start arguments are passed only to
        /// FillBackground. Black-and-white page setup suppresses the fill entirely and forces
        /// outlines to black.
        /// </summary>
        private void DrawShapeFillAndLine(PdfPath pdfPath, ShapeImpl shape, PdfPen pdfPen, PdfGraphics graphics, RectangleF bounds, int firstRow, int firstColumn, int lastRow, int lastColumn, float startX, float startY)
        {
            AutoShapeImpl autoShape = shape as AutoShapeImpl;
            if (pdfPath.PointCount > 0)
            {
                // A fill is attempted when it is visible, or when the auto-shape type value is -1,
                // whatever the fill's visibility.
                if (shape.Fill.Visible || (shape is AutoShapeImpl && (int)(shape as AutoShapeImpl).ShapeExt.AutoShapeType == -1))
                {
                    if (IsShapeNeedToBeFill(shape) && !_workSheet.PageSetup.BlackAndWhite)
                    {
                        this.FillBackground(graphics, shape, pdfPath, shape.Fill, firstRow, firstColumn, lastRow, lastColumn, startX, startY);
                    }
                }
                // The outline is drawn when Line.Visible is set, when the type value is -1, or
                // when the shape was created and either its preserved Line flag is set with a
                // visible line or that flag is absent. The && binds tighter than ||, so autoShape
                // is only dereferenced after the shape is known to be an AutoShapeImpl.
                if (shape.Line.Visible || shape is AutoShapeImpl && ((int)(shape as AutoShapeImpl).ShapeExt.AutoShapeType == -1 
                    || (autoShape.ShapeExt.IsCreated && autoShape.ShapeExt.Logger.GetPreservedItem(PreservedFlag.Line) && autoShape.Line.Visible) 
                    || (autoShape.ShapeExt.IsCreated && !autoShape.ShapeExt.Logger.GetPreservedItem(PreservedFlag.Line))))
                {
                    // A null pen or one with alpha 0 draws nothing, so fully transparent outlines
                    // cost no drawing call.
                    if (pdfPen != null && pdfPen.Color.A > 0)
                    {
                        // Line shapes outside partial-trust mode go through a SkiaSharp pen built
                        // from the shape's line format instead of the PDF pen.
                        if (IsLine(shape) && !ApplicationImpl.EnablePartialTrustCodeStatic)
                        {
                            Syncfusion.Drawing.SkiaSharpHelper.Pen penImpl = CreateGDIPen(shape, shape.Line);
                            if (_workSheet.PageSetup.BlackAndWhite)
                            {
                                penImpl.Color = Drawing.Color.Black;
                            }
                            MemoryStream ms = new MemoryStream();
                            // The image is 100 units larger than the bounds in each direction, and
                            // the path is drawn at offset 50,50, leaving a 50-unit margin on every
                            // side of the stroke.
                            var rect = new RectangleF(bounds.X, bounds.Y, bounds.Width + 100, bounds.Height + 100);
                            var newImage = this.CreateImage(rect, ms);

                            using (Syncfusion.Drawing.SkiaSharpHelper.Graphics gr = Syncfusion.Drawing.SkiaSharpHelper.Graphics.FromImage(newImage))
                            {
                                // Point units keep the SkiaSharp coordinates on the same scale as
                                // the PDF bounds, and clearing to transparent leaves only the
                                // stroke visible.
                                gr.PageUnit = Drawing.GraphicsUnit.Point;
                                gr.Clear(Drawing.Color.Transparent);

                                gr.DrawPath(penImpl, GetGDIGraphicsPath(new RectangleF(50, 50, bounds.Width, bounds.Height), ref penImpl, gr, shape as AutoShapeImpl));
                            }
                            // The stream and image are released once drawing finishes, so neither
                            // outlives this call.
                            ms.Position = 0;
                            ms.Dispose();
                            newImage.Dispose();
                        }
                        else
                        {
                            // Line transparency is inverted into opacity: a transparency of 0.25
                            // gives 0.75.
                            graphics.SetTransparency(1f - (float)shape.Line.Transparency);
                            if (_workSheet.PageSetup.BlackAndWhite)
                                pdfPen.Color = new PdfColor(Syncfusion.Drawing.Color.Black);
                            graphics.DrawPath(pdfPen, pdfPath);
                        }
                    }
                }
                else if (autoShape != null && autoShape.ShapeExt != null && !autoShape.ShapeExt.PreservedElements.ContainsKey("Line") && autoShape.ShapeExt.PreservedElements.ContainsKey("Style"))
                {
                    if (_workSheet.PageSetup.BlackAndWhite)
                        pdfPen.Color = new PdfColor(Syncfusion.Drawing.Color.Black);
                    graphics.SetTransparency(1f - (float)shape.Line.Transparency);
                    graphics.DrawPath(pdfPen, pdfPath);
                }
            }
        }
#endregion
    }
}
