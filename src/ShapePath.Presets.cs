// Preset auto-shape geometry for ShapePath: for each shape its adjust values and guide formulas
// ("name=formula" separated by ';', formulas as in the open DrawingML preset shape definitions)
// and, after '|', its path list (commands described at ShapePath.Build).
using System;
using System.Collections.Generic;

namespace Syncfusion.XlsIORenderer
{
	internal partial class ShapePath
	{
		// Shape type names (without "Type" and '_') whose preset name is not the name itself.
		static readonly Dictionary<string, string> Aliases = Parse("RoundRectangle=roundRect,RoundedRectangle=roundRect,SnipSingleCornerRectangle=snip1Rect,"
			+ "SnipSameSideCornerRectangle=snip2SameRect,SnipDiagonalCornerRectangle=snip2DiagRect,SnipDiagonolCornerRectangle=snip2DiagRect,"
			+ "SnipAndRoundSingleCornerRectangle=snipRoundRect,RoundSingleCornerRectangle=round1Rect,RoundSameSideCornerRectangle=round2SameRect,"
			+ "RoundDiagonalCornerRectangle=round2DiagRect,Rectangle=rect,FlowChartProcess=rect,Oval=ellipse,RightTriangle=rtTriangle,IsoscelesTriangle=triangle,"
			+ "RegularPentagon=pentagon,Pentagon=homePlate,LShape=corner,DiagonalStripe=diagStripe,Cross=plus,NoSymbol=noSmoking,DoubleBracket=bracketPair,"
			+ "DoubleBrace=bracePair,MathAdd=mathPlus,MathSubtract=mathMinus,FlowChartData=flowChartInputOutput,PreDefineFlowProcess=flowChartPredefinedProcess,"
			+ "Card=flowChartPunchedCard,FlowChartCard=flowChartPunchedCard,OrDiagram=flowChartOr,FlowChartStoredData=flowChartOnlineStorage,"
			+ "OnlineStorage=flowChartOnlineStorage,SequentialAccessStorage=flowChartMagneticTape,FlowChartSequentialAccessStorage=flowChartMagneticTape,"
			+ "DirectAccessStorage=flowChartMagneticDrum,FlowChartDirectAccessStorage=flowChartMagneticDrum,Explosion1=irregularSeal1,Explosion2=irregularSeal2,"
			+ "UpRibbon=ribbon2,DownRibbon=ribbon,CurvedUpRibbon=ellipseRibbon2,CurvedDownRibbon=ellipseRibbon,RectangularCallout=wedgeRectCallout,"
			+ "RoundedRectangularCallout=wedgeRoundRectCallout,RoundedRectangleCallout=wedgeRoundRectCallout,OvalCallout=wedgeEllipseCallout,"
			+ "LineCallout1=borderCallout1,LineCallout2=borderCallout2,LineCallout3=borderCallout3,AccentCallout1=accentCallout1,AccentBorderCallout1=accentBorderCallout1,"
			+ "Document=flowChartDocument,MultiDocument=flowChartMultidocument,OffPageConnector=flowChartOffpageConnector,FlowChartOffPageConnector=flowChartOffpageConnector,"
			+ "StraightConnector=line,Line=line,ElbowConnector=bentConnector3,BentConnector=bentConnector3,CurvedConnector=curvedConnector3");

		/// <summary>
		/// Parse turns a comma-separated list of "key=value" pairs into a lookup. For example,
		/// "RoundRectangle=roundRect,Oval=ellipse" gives two entries, RoundRectangle → roundRect
		/// and Oval → ellipse. It runs once, during static initialisation of Aliases, so any
		/// exception it throws surfaces as a type initialisation failure for ShapePath.
		/// </summary>
		static Dictionary<string, string> Parse(string list)
		{
			// The ordinal ignore-case comparer makes lookups match a key whatever its casing, so
			// "oval" and "OVAL" both find ellipse. Keys that differ only in case count as the same
			// key.
			Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// Each pair is cut at its first '=', so a value may itself contain '=' but a key
			// cannot. A pair with no '=' makes IndexOf return -1, and Substring(0, -1) throws. An
			// empty list or a trailing comma therefore fails too. Assigning through the indexer
			// means a repeated key keeps its last value instead of throwing.
			foreach (string pair in list.Split(','))
				map[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
			// Every value in the returned map is meant to be a key of Defs. An alias is only
			// useful if its target preset name is spelled as a Defs key, though not necessarily
			// with the same case.
			return map;
		}

		/// <summary>
		/// Idx finds the points where the 45-degree diagonals cross the shape's bounding ellipse.
		/// In DrawingML units, 2700000 sixty-thousandths of a degree is 45 degrees. Worked through
		/// for a 200 × 100 shape: wd2 = 100 and hd2 = 50, so idx = 100·cos45 ≈ 70.71 and idy ≈
		/// 35.36. That gives il ≈ 29.29, ir ≈ 170.71, it ≈ 14.64 and ib ≈ 85.36. In the DrawingML
		/// presets, il/it/ir/ib bound the text rectangle, and flowChartSummingJunction draws its
		/// cross between them. The fragment has no trailing ';', so anything appended after it must
		/// start with ';' (flowChartMagneticTape adds ";ang1=...").
		/// </summary>
		const string Idx = "idx=cos wd2 2700000;idy=sin hd2 2700000;il=+- hc 0 idx;ir=+- hc idx 0;it=+- vc 0 idy;ib=+- vc idy 0";
		/// <summary>
		/// EllipsePath starts at the left-middle point (l, vc). It draws a single arc with radii
		/// wd2 and hd2, starting at cd2 and sweeping 21600000, which is a full turn in DrawingML
		/// angle units, so the outline closes on its own start point. It is reused by ellipse,
		/// donut, noSmoking, smileyFace and the round flowchart symbols. Those appended pieces
		/// begin with a space so that "Z" stays a separate token.
		/// </summary>
		const string EllipsePath = "M l vc A wd2 hd2 cd2 21600000 Z";
		/// <summary>
		/// Wedge places the callout tip relative to the centre, as a fraction of the size in
		/// 100000ths. With the starting values on a 120 × 80 shape: dxPos = 120·(−20833)/100000 ≈
		/// −25 and dyPos = 80·62500/100000 = 50. That gives xPos = 60 − 25 = 35 and yPos = 40 + 50
		/// = 90, so the tip sits below the bottom edge (b = 80). The fragment ends in ';' because
		/// RectWedge, cloudCallout and wedgeEllipseCallout append guides after it.
		/// </summary>
		const string Wedge = "adj1=-20833;adj2=62500;dxPos=*/ w adj1 100000;dyPos=*/ h adj2 100000;xPos=+- hc dxPos 0;yPos=+- vc dyPos 0;";
		/// <summary>
		/// RectWedge decides which edge of the rectangle grows the wedge. dx = dxPos·h and dy =
		/// dyPos·w compare the tip offset in proportion to the shape's aspect ratio, and dq = |dx|
		/// − |dy| picks the edge: a positive dq means a side edge, otherwise top or bottom. Each
		/// "?: c a b" yields a when c &gt; 0 and b otherwise. With the Wedge example (dxPos = −25,
		/// dyPos = 50), dq = 2000 − 6000 &lt; 0, xg1 = 2 and xg2 = 5, so x1 = 20 and x2 = 50. Then
		/// xb = xPos = 35 and yb = yPos = 90, while every other edge point stays on its edge. The
		/// path's bottom run therefore goes (50, 80) → (35, 90) → (20, 80).
		/// </summary>
		const string RectWedge = Wedge + "dx=*/ dxPos h 1;dy=*/ dyPos w 1;adx=abs dx;ady=abs dy;dq=+- adx 0 ady;xg1=?: dxPos 7 2;xg2=?: dxPos 10 5;x1=*/ w xg1 12;x2=*/ w xg2 12;"
			+ "yg1=?: dyPos 7 2;yg2=?: dyPos 10 5;y1=*/ h yg1 12;y2=*/ h yg2 12;t1=?: dxPos l xPos;xl=?: dq t1 l;t2=?: dyPos x1 xPos;xt=?: dq x1 t2;t3=?: dxPos xPos r;xr=?: dq t3 r;"
			+ "t4=?: dyPos xPos x1;xb=?: dq x1 t4;t5=?: dxPos y1 yPos;yl=?: dq t5 y1;t6=?: dyPos t yPos;yt=?: dq t t6;t7=?: dxPos yPos y1;yr=?: dq t7 y1;t8=?: dyPos yPos b;yb=?: dq b t8;";
		/// <summary>
		/// Cloud is a fixed outline made of arcs, written in raw numbers rather than guides,
		/// between an opening "P 43200 43200" and a closing "P 0 0". The cloud preset uses it
		/// alone. cloudCallout appends three guide-based circles directly after its final "P 0 0",
		/// so anything added to the end of this fragment lands in front of those circles.
		/// </summary>
		const string Cloud = "P 43200 43200 M 3900 14370 A 6753 9190 -11429249 7426832 K A 5333 7267 -8646143 5396714 K A 4365 5945 -8748475 5983381 K A 4857 6595 -7859164 7034504 K "
			+ "A 5333 7273 -4722533 6541615 K A 6775 9220 -2776035 8586280 K A 5785 7867 37501 6843401 K A 6752 9215 1347096 6910353 K A 7720 10543 3974558 4542661 K "
			+ "A 4360 5918 -16496525 8804134 K A 4345 5945 -14809710 9151131 Z P 0 0";
		/// <summary>
		/// CloudText scales fixed fractions of a 21600 grid to the real size. For a 216 × 108
		/// shape, il = 216·2977/21600 = 29.77 and it = 108·3262/21600 = 16.31. There is no trailing
		/// ';', which is why cloudCallout continues it with ";ht=...".
		/// </summary>
		const string CloudText = "il=*/ w 2977 21600;it=*/ h 3262 21600;ir=*/ w 17087 21600;ib=*/ h 17337 21600";
		/// <summary>
		/// Pie expects stAng and enAng to be defined before it; pie, chord and arc each pin their
		/// adj1/adj2 into 0..21599999 first. The sweep is sw1 = enAng − stAng, wrapped to sw1 +
		/// 21600000 unless sw1 &gt; 0. This makes swAng positive, and a zero difference becomes a
		/// full turn. Pie's defaults (0 and 16200000) give swAng = 16200000. Arc's defaults
		/// (16200000 and 0) give sw1 = −16200000, which wraps to 5400000. cat2 and sat2 place x1/y1
		/// and x2/y2 on the ellipse in the direction of each angle. For example, stAng = 0 makes
		/// wt1 = 0 and ht1 = hd2, so x1 = hc + wd2 = r and y1 = vc.
		/// </summary>
		const string Pie = "sw1=+- enAng 0 stAng;sw2=+- sw1 21600000 0;swAng=?: sw1 sw1 sw2;wt1=sin wd2 stAng;ht1=cos hd2 stAng;dx1=cat2 wd2 ht1 wt1;dy1=sat2 hd2 ht1 wt1;"
			+ "x1=+- hc dx1 0;y1=+- vc dy1 0;wt2=sin wd2 enAng;ht2=cos hd2 enAng;dx2=cat2 wd2 ht2 wt2;dy2=sat2 hd2 ht2 wt2;x2=+- hc dx2 0;y2=+- vc dy2 0;" + Idx;
		/// <summary>
		/// Callout turns adjust values into leader-line points as fractions of h (odd adj) and w
		/// (even adj), in 100000ths. Values below 0 or above 100000 land outside the box. With
		/// borderCallout1's values on a 100 × 40 shape: (x1, y1) = (−8.33, 7.5) and (x2, y2) =
		/// (−38.33, 45), a line that leaves the left edge and ends below the bottom.
		/// borderCallout2/3 and accentCallout2/3 get the extra adj values from Callout2/Callout3.
		/// </summary>
		const string Callout = "y1=*/ h adj1 100000;x1=*/ w adj2 100000;y2=*/ h adj3 100000;x2=*/ w adj4 100000;y3=*/ h adj5 100000;x3=*/ w adj6 100000;y4=*/ h adj7 100000;x4=*/ w adj8 100000";
		/// <summary>
		/// Rect is the closed outline through the four corners, starting at the top left. Because
		/// it ends in "Z", every string appended after it (frame, bevel, the callouts) begins with
		/// a space before the next command.
		/// </summary>
		const string Rect = "M l t L r t L r b L l b Z";
		/// <summary>
		/// Callout2 holds the starting adj1–adj6 for the two-segment callouts. adj5 = 112500 puts
		/// the last point below the bottom edge, and negative x values put points left of the
		/// shape. It ends in ';' so Callout can follow directly.
		/// </summary>
		const string Callout2 = "adj1=18750;adj2=-8333;adj3=18750;adj4=-16667;adj5=112500;adj6=-46667;";
		/// <summary>
		/// Callout3 extends Callout2's pattern to adj1–adj8 for the three-segment callouts. Its
		/// last point (adj7 = 112963, adj8 = −8333) sits below and to the left of the box.
		/// </summary>
		const string Callout3 = "adj1=18750;adj2=-8333;adj3=18750;adj4=-16667;adj5=100000;adj6=-16667;adj7=112963;adj8=-8333;";
		/// <summary>
		/// Conn sets adj1–adj3 to the midpoint, 50000 each. bentConnector5 thus gets x1 = x3 = w/2
		/// and y2 = h/2, and bentConnector4 reads only adj1 and adj2. The fragment ends in ';' so
		/// each connector's own guides follow.
		/// </summary>
		const string Conn = "adj1=50000;adj2=50000;adj3=50000;";
		/// <summary>
		/// LeftBracket sizes the curled ends. maxAdj = 50000·h/ss caps the pinned a so that y1 =
		/// ss·a/100000 never exceeds half the height, which keeps the two curls from crossing. For
		/// a 20 × 100 bracket, ss = 20, maxAdj = 250000, a = 8333 and y1 ≈ 1.67. rightBracket
		/// shares these guides and references leftBracket's path.
		/// </summary>
		const string LeftBracket = "adj=8333;maxAdj=*/ 50000 h ss;a=pin 0 adj maxAdj;y1=*/ ss a 100000;y2=+- b 0 y1;dx1=cos w 2700000;dy1=sin y1 2700000;il=+- r 0 dx1;it=+- y1 0 dy1;ib=+- b dy1 y1;ir=+- l dx1 0";
		/// <summary>
		/// LeftBrace places the brace tip at y3 = h·a2/100000 and the curls at y2 = y3 − y1 and y4
		/// = y3 + y1. maxAdj1 is derived from min(a2, 100000 − a2)/2, which keeps both curls inside
		/// the shape even when the tip moves toward an end. With the defaults on a 20 × 100 brace:
		/// q3 = 25000, maxAdj1 = 125000, y1 ≈ 1.67, y3 = 50, y2 ≈ 48.33 and y4 ≈ 51.67.
		/// </summary>
		const string LeftBrace = "adj1=8333;adj2=50000;a2=pin 0 adj2 100000;q1=+- 100000 0 a2;q2=min q1 a2;q3=*/ q2 1 2;maxAdj1=*/ q3 h ss;a1=pin 0 adj1 maxAdj1;y1=*/ ss a1 100000;"
			+ "y3=*/ h a2 100000;y4=+- y3 y1 0;y2=+- y3 0 y1;dx1=cos wd2 2700000;dy1=sin y1 2700000;il=+- r 0 dx1;it=+- y1 0 dy1;ib=+- b dy1 y1;ir=+- l dx1 0";
		/// <summary>
		/// Arrow2 needs maxAdj2 defined first; each arrow prefixes it, with 100000, 50000 or 84375
		/// scaled by its long side over ss. a1 sets the shaft thickness as a share of the cross
		/// size, and a2 sets the head length as a share of ss. For a 200 × 100 rightArrow: maxAdj2
		/// = 200000, dx1 = 50 so the head starts at x1 = 150, and dy1 = 25 so the shaft runs from
		/// y1 = 25 to y2 = 75.
		/// </summary>
		const string Arrow2 = "adj1=50000;adj2=50000;a1=pin 0 adj1 100000;a2=pin 0 adj2 maxAdj2;";
		/// <summary>
		/// ArrowCallout supplies adj1–adj3 for the arrow callouts that prefix it. Each adds its own
		/// adj4 (64977 for the one-way callouts, 48123 for leftRightArrowCallout), which sizes the
		/// box against the arrow. The fragment ends in ';' so those additions can follow.
		/// </summary>
		const string ArrowCallout = "adj1=25000;adj2=25000;adj3=25000;";
		/// <summary>
		/// QuadBase runs after the caller's adj1–adj3. It pins a2 to at most 50000, then caps a1 at
		/// 2·a2 so the shaft is never wider than the head. It caps a3 at half of what remains, so
		/// opposite heads cannot overlap. For quadArrow's defaults on a 100 × 100 shape: x1 = 22.5,
		/// x2 = 27.5, x5 = 72.5, x3 = 38.75, x4 = 61.25 and x6 = 77.5. It ends in ';' because the
		/// caller appends its y guides.
		/// </summary>
		const string QuadBase = "a2=pin 0 adj2 50000;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;q1=+- 100000 0 maxAdj1;maxAdj3=*/ q1 1 2;a3=pin 0 adj3 maxAdj3;x1=*/ ss a3 100000;"
			+ "dx2=*/ ss a2 100000;x2=+- hc 0 dx2;x5=+- hc dx2 0;dx3=*/ ss a1 200000;x3=+- hc 0 dx3;x4=+- hc dx3 0;x6=+- r 0 x1;";
		/// <summary>
		/// CurvedRight builds the bent arrow from th (shaft thickness), aw (head width) and hR =
		/// hd2 − (th + aw)/4 (the radius of the curve). idx, computed from (2hR)² − th², bounds the
		/// head length through maxAdj3. Traced for a 100 × 200 shape: th = 25, aw = 50, q1 = 18.75,
		/// hR = 81.25, q11 ≈ 160.57, idx ≈ 98.81, maxAdj3 ≈ 98810, so a3 stays 25000 and ah = 25.
		/// The sweep angles swAng, swAng2 and swAng3 come from at2 of these lengths.
		/// curvedLeftArrow, curvedDownArrow and curvedUpArrow have no guides of their own and
		/// reference curvedRightArrow's entry.
		/// </summary>
		const string CurvedRight = "adj1=25000;adj2=50000;adj3=25000;maxAdj2=*/ 50000 h ss;a2=pin 0 adj2 maxAdj2;a1=pin 0 adj1 a2;th=*/ ss a1 100000;aw=*/ ss a2 100000;q1=+/ th aw 4;"
			+ "hR=+- hd2 0 q1;q7=*/ hR 2 1;q8=*/ q7 q7 1;q9=*/ th th 1;q10=+- q8 0 q9;q11=sqrt q10;idx=*/ q11 w q7;maxAdj3=*/ 100000 idx ss;a3=pin 0 adj3 maxAdj3;ah=*/ ss a3 100000;"
			+ "y3=+- hR th 0;q2=*/ w w 1;q3=*/ ah ah 1;q4=+- q2 0 q3;q5=sqrt q4;dy=*/ q5 hR w;y5=+- hR dy 0;y7=+- y3 dy 0;q6=+- aw 0 th;dh=*/ q6 1 2;y4=+- y5 0 dh;y8=+- y7 dh 0;"
			+ "aw2=*/ aw 1 2;y6=+- b 0 aw2;x1=+- r 0 ah;swAng=at2 ah dy;stAng=+- cd2 0 swAng;mswAng=+- 0 0 swAng;ix=+- r 0 idx;iy=+/ hR y3 2;q12=*/ th 1 2;dang2=at2 idx q12;"
			+ "swAng2=+- dang2 0 cd4;swAng3=+- cd4 dang2 0;stAng3=+- cd2 0 dang2";
		/// <summary>
		/// Ribbon pins a1 into 0..33333 and a2 into 25000..75000, so the centre band can neither
		/// vanish nor fill the whole width. For a 320 × 120 ribbon with defaults: the centre band
		/// spans x2 = 80 to x9 = 240, y1 ≈ 10, y2 ≈ 20, hR ≈ 5, y4 = 100 and y3 = 50. ribbon2
		/// appends "y2=+- b 0 y2", which reuses the y2 defined here, so renaming a guide in this
		/// fragment affects ribbon2 as well.
		/// </summary>
		const string Ribbon = "adj1=16667;adj2=50000;a1=pin 0 adj1 33333;a2=pin 25000 adj2 75000;x10=+- r 0 wd8;dx2=*/ w a2 200000;x2=+- hc 0 dx2;x9=+- hc dx2 0;x3=+- x2 wd32 0;"
			+ "x8=+- x9 0 wd32;x5=+- x2 wd8 0;x6=+- x9 0 wd8;x4=+- x5 0 wd32;x7=+- x6 wd32 0;y1=*/ h a1 200000;y2=*/ h a1 100000;y4=+- b 0 y2;y3=*/ y4 1 2;hR=*/ h a1 400000;"
			+ "y5=+- b 0 hR;y6=+- y2 0 hR";
		/// <summary>
		/// EllipseRibbon raises a3's lower bound to max(0, a1 − (100000 − a1)/2), which keeps the
		/// curve depth consistent with the band height. f1 = 4·dy1/w is the factor its curve points
		/// are multiplied by. For a 400 × 100 shape with defaults: minAdj3 = 0, dy1 = 12.5, f1 =
		/// 0.125, x2 = 100 and x3 = 150. q1 is defined twice in this fragment, and ellipseRibbon2
		/// appends new y6 and rh built from q1 and y6. Keep the order of these formulas unchanged
		/// when editing.
		/// </summary>
		const string EllipseRibbon = "adj1=25000;adj2=50000;adj3=12500;a1=pin 0 adj1 100000;a2=pin 25000 adj2 75000;q10=+- 100000 0 a1;q11=*/ q10 1 2;q12=+- a1 0 q11;minAdj3=max 0 q12;"
			+ "a3=pin minAdj3 adj3 a1;dx2=*/ w a2 200000;x2=+- hc 0 dx2;x3=+- x2 wd8 0;x4=+- r 0 x3;x5=+- r 0 x2;x6=+- r 0 wd8;dy1=*/ h a3 100000;f1=*/ 4 dy1 w;q1=*/ x3 x3 w;"
			+ "q2=+- x3 0 q1;y1=*/ f1 q2 1;cx1=*/ x3 1 2;cy1=*/ f1 cx1 1;cx2=+- r 0 cx1;q1=*/ h a1 100000;dy3=+- q1 0 dy1;q3=*/ x2 x2 w;q4=+- x2 0 q3;q5=*/ f1 q4 1;y3=+- q5 dy3 0;"
			+ "q6=+- dy1 dy3 y3;q7=+- q6 dy1 0;cy3=+- q7 dy3 0;rh=+- b 0 q1;q8=*/ dy1 14 16;y2=+/ q8 rh 2;y5=+- q5 rh 0;y6=+- y3 rh 0;cx4=*/ x2 1 2;q9=*/ f1 cx4 1;cy4=+- q9 rh 0;"
			+ "cx5=+- r 0 cx4;cy6=+- cy3 rh 0;y7=+- y1 dy3 0;cy7=+- q1 q1 y7;y8=+- b 0 dy1";
		/// <summary>
		/// Scroll sets the roll size: ch = ss·a/100000, with a capped at 25000, so the roll never
		/// exceeds a quarter of the short side. ch2 and ch4 are its half and quarter. For ss = 80
		/// at the default: ch = 10, ch2 = 5 and ch4 = 2.5. It ends in ';' because verticalScroll
		/// and horizontalScroll append their own guides.
		/// </summary>
		const string Scroll = "adj=12500;a=pin 0 adj 25000;ch=*/ ss a 100000;ch2=*/ ch 1 2;ch4=*/ ch 1 4;";

		static readonly Dictionary<string, string> Defs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			["rect"] = "|" + Rect,
			["line"] = "|M l t L r b",
			["ellipse"] = Idx + "|" + EllipsePath,
			["roundRect"] = "adj=16667;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1;il=*/ x1 29289 100000;ir=+- r 0 il;ib=+- b 0 il"
				+ "|M l x1 A x1 x1 cd2 cd4 L x2 t A x1 x1 3cd4 cd4 L r y2 A x1 x1 0 cd4 L x1 b A x1 x1 cd4 cd4 Z",
			["snip1Rect"] = "adj=16667;a=pin 0 adj 50000;dx1=*/ ss a 100000;x1=+- r 0 dx1;it=*/ dx1 1 2;ir=+/ x1 r 2|M l t L x1 t L r dx1 L r b L l b Z",
			["snip2SameRect"] = "adj1=16667;adj2=0;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;tx1=*/ ss a1 100000;tx2=+- r 0 tx1;bx1=*/ ss a2 100000;bx2=+- r 0 bx1;by1=+- b 0 bx1;"
				+ "d=+- tx1 0 bx1;dx=?: d tx1 bx1;il=*/ dx 1 2;ir=+- r 0 il;it=*/ tx1 1 2;ib=+/ by1 b 2|M tx1 t L tx2 t L r tx1 L r by1 L bx2 b L bx1 b L l by1 L l tx1 Z",
			["snip2DiagRect"] = "adj1=0;adj2=16667;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;lx1=*/ ss a1 100000;lx2=+- r 0 lx1;ly1=+- b 0 lx1;rx1=*/ ss a2 100000;rx2=+- r 0 rx1;"
				+ "ry1=+- b 0 rx1;d=+- lx1 0 rx1;dx=?: d lx1 rx1;il=*/ dx 1 2;ir=+- r 0 il;ib=+- b 0 il|M lx1 t L rx2 t L r rx1 L r ly1 L lx2 b L rx1 b L l ry1 L l lx1 Z",
			["snipRoundRect"] = "adj1=16667;adj2=16667;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;x1=*/ ss a1 100000;dx2=*/ ss a2 100000;x2=+- r 0 dx2;il=*/ x1 29289 100000;ir=+/ x2 r 2"
				+ "|M x1 t L x2 t L r dx2 L r b L l b L l x1 A x1 x1 cd2 cd4 Z",
			["round1Rect"] = "adj=16667;a=pin 0 adj 50000;dx1=*/ ss a 100000;x1=+- r 0 dx1;idx=*/ dx1 29289 100000;ir=+- r 0 idx|M l t L x1 t A dx1 dx1 3cd4 cd4 L r b L l b Z",
			["round2SameRect"] = "adj1=16667;adj2=0;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;tx1=*/ ss a1 100000;tx2=+- r 0 tx1;bx1=*/ ss a2 100000;bx2=+- r 0 bx1;by1=+- b 0 bx1;"
				+ "d=+- tx1 0 bx1;tdx=*/ tx1 29289 100000;bdx=*/ bx1 29289 100000;il=?: d tdx bdx;ir=+- r 0 il;ib=+- b 0 bdx"
				+ "|M tx1 t L tx2 t A tx1 tx1 3cd4 cd4 L r by1 A bx1 bx1 0 cd4 L bx1 b A bx1 bx1 cd4 cd4 L l tx1 A tx1 tx1 cd2 cd4 Z",
			["round2DiagRect"] = "adj1=16667;adj2=0;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;x1=*/ ss a1 100000;y1=+- b 0 x1;a=*/ ss a2 100000;x2=+- r 0 a;y2=+- b 0 a;"
				+ "dx1=*/ x1 29289 100000;dx2=*/ a 29289 100000;d=+- dx1 0 dx2;dx=?: d dx1 dx2;ir=+- r 0 dx;ib=+- b 0 dx"
				+ "|M x1 t L x2 t A a a 3cd4 cd4 L r y1 A x1 x1 0 cd4 L a b A a a cd4 cd4 L l x1 A x1 x1 cd2 cd4 Z",
			["triangle"] = "adj=50000;a=pin 0 adj 100000;x1=*/ w a 200000;x2=*/ w a 100000;x3=+- x1 wd2 0|M l b L x2 t L r b Z",
			["rtTriangle"] = "it=*/ h 7 12;ir=*/ w 7 12;ib=*/ h 11 12|M l b L l t L r b Z",
			["diamond"] = "ir=*/ w 3 4;ib=*/ h 3 4|M l vc L hc t L r vc L hc b Z",
			["parallelogram"] = "adj=25000;maxAdj=*/ 100000 w ss;a=pin 0 adj maxAdj;x1=*/ ss a 200000;x2=*/ ss a 100000;x6=+- r 0 x1;x5=+- r 0 x2;x3=*/ x5 1 2;x4=+- r 0 x3;"
				+ "q1=*/ 5 a maxAdj;q2=+/ 1 q1 12;il=*/ q2 w 1;it=*/ q2 h 1;ir=+- r 0 il;ib=+- b 0 it|M l b L x2 t L r t L x5 b Z",
			["trapezoid"] = "adj=25000;maxAdj=*/ 50000 w ss;a=pin 0 adj maxAdj;x1=*/ ss a 200000;x2=*/ ss a 100000;x3=+- r 0 x2;x4=+- r 0 x1;il=*/ wd3 a maxAdj;it=*/ hd3 a maxAdj;"
				+ "ir=+- r 0 il|M l b L x2 t L x3 t L r b Z",
			["pentagon"] = "hf=105146;vf=110557;swd2=*/ wd2 hf 100000;shd2=*/ hd2 vf 100000;svc=*/ vc vf 100000;dx1=cos swd2 1080000;dx2=cos swd2 18360000;dy1=sin shd2 1080000;"
				+ "dy2=sin shd2 18360000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;y1=+- svc 0 dy1;y2=+- svc 0 dy2;it=*/ y1 dx2 dx1|M x1 y1 L hc t L x4 y1 L x3 y2 L x2 y2 Z",
			["hexagon"] = "adj=25000;vf=115470;maxAdj=*/ 50000 w ss;a=pin 0 adj maxAdj;shd2=*/ hd2 vf 100000;x1=*/ ss a 100000;x2=+- r 0 x1;dy1=sin shd2 3600000;y1=+- vc 0 dy1;y2=+- vc dy1 0;"
				+ "q1=*/ maxAdj -1 2;q2=+- a q1 0;q3=?: q2 4 2;q4=?: q2 3 2;q5=?: q2 q1 0;q6=+/ a q5 q1;q7=*/ q6 q4 -1;q8=+- q3 q7 0;il=*/ w q8 24;it=*/ h q8 24;ir=+- r 0 il;ib=+- b 0 it"
				+ "|M l vc L x1 y1 L x2 y1 L r vc L x2 y2 L x1 y2 Z",
			["heptagon"] = "hf=102572;vf=105210;swd2=*/ wd2 hf 100000;shd2=*/ hd2 vf 100000;svc=*/ vc vf 100000;dx1=*/ swd2 97493 100000;dx2=*/ swd2 78183 100000;dx3=*/ swd2 43388 100000;"
				+ "dy1=*/ shd2 62349 100000;dy2=*/ shd2 22252 100000;dy3=*/ shd2 90097 100000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc 0 dx3;x4=+- hc dx3 0;x5=+- hc dx2 0;x6=+- hc dx1 0;"
				+ "y1=+- svc 0 dy1;y2=+- svc dy2 0;y3=+- svc dy3 0;ib=+- b 0 y1|M x1 y2 L x2 y1 L hc t L x5 y1 L x6 y2 L x4 y3 L x3 y3 Z",
			["octagon"] = "adj=29289;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1;il=*/ x1 1 2;it=*/ x1 1 2;ir=+- r 0 il;ib=+- b 0 it"
				+ "|M l x1 L x1 t L x2 t L r x1 L r y2 L x2 b L x1 b L l y2 Z",
			["decagon"] = "vf=105146;shd2=*/ hd2 vf 100000;dx1=cos wd2 2160000;dx2=cos wd2 4320000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;dy1=sin shd2 4320000;"
				+ "dy2=sin shd2 2160000;y1=+- vc 0 dy1;y2=+- vc 0 dy2;y3=+- vc dy2 0;y4=+- vc dy1 0|M l vc L x1 y2 L x2 y1 L x3 y1 L x4 y2 L r vc L x4 y3 L x3 y4 L x2 y4 L x1 y3 Z",
			["dodecagon"] = "x1=*/ w 2894 21600;x2=*/ w 7906 21600;x3=*/ w 13694 21600;x4=*/ w 18706 21600;y1=*/ h 2894 21600;y2=*/ h 7906 21600;y3=*/ h 13694 21600;y4=*/ h 18706 21600"
				+ "|M l y2 L x1 y1 L x2 t L x3 t L x4 y1 L r y2 L r y3 L x4 y4 L x3 b L x2 b L x1 y4 L l y3 Z",
			["pie"] = "adj1=0;adj2=16200000;stAng=pin 0 adj1 21599999;enAng=pin 0 adj2 21599999;" + Pie + "|M x1 y1 A wd2 hd2 stAng swAng L hc vc Z",
			["chord"] = "adj1=2700000;adj2=16200000;stAng=pin 0 adj1 21599999;enAng=pin 0 adj2 21599999;" + Pie + "|M x1 y1 A wd2 hd2 stAng swAng Z",
			["arc"] = "adj1=16200000;adj2=0;stAng=pin 0 adj1 21599999;enAng=pin 0 adj2 21599999;" + Pie + "|M x1 y1 A wd2 hd2 stAng swAng G 1 M x1 y1 A wd2 hd2 stAng swAng L hc vc Z",
			["teardrop"] = "adj=100000;a=pin 0 adj 200000;r2=sqrt 2;tw=*/ r2 wd2 1;th=*/ r2 hd2 1;sw=*/ tw a 100000;sh=*/ th a 100000;dx1=cos sw 2700000;dy1=sin sh 2700000;"
				+ "x1=+- hc dx1 0;y1=+- vc 0 dy1;x2=+/ hc x1 2;y2=+/ vc y1 2;" + Idx + "|M l vc A wd2 hd2 cd2 cd4 Q x2 t x1 y1 Q r y2 r vc A wd2 hd2 0 cd4 A wd2 hd2 cd4 cd4 Z",
			["frame"] = "adj1=12500;a1=pin 0 adj1 50000;x1=*/ ss a1 100000;x4=+- r 0 x1;y4=+- b 0 x1|" + Rect + " M x1 x1 L x1 y4 L x4 y4 L x4 x1 Z",
			["halfFrame"] = "adj1=33333;adj2=33333;maxAdj2=*/ 100000 w ss;a2=pin 0 adj2 maxAdj2;x1=*/ ss a2 100000;g1=*/ h x1 w;g2=+- h 0 g1;maxAdj1=*/ 100000 g2 ss;a1=pin 0 adj1 maxAdj1;"
				+ "y1=*/ ss a1 100000;dx2=*/ y1 w h;x2=+- r 0 dx2;dy2=*/ x1 h w;y2=+- b 0 dy2|M l t L r t L x2 y1 L x1 y1 L x1 y2 L l b Z",
			["corner"] = "adj1=50000;adj2=50000;maxAdj1=*/ 100000 h ss;maxAdj2=*/ 100000 w ss;a1=pin 0 adj1 maxAdj1;a2=pin 0 adj2 maxAdj2;x1=*/ ss a2 100000;dy1=*/ ss a1 100000;"
				+ "y1=+- b 0 dy1;d=+- w 0 h;it=?: d y1 t;ir=?: d r x1|M l t L x1 t L x1 y1 L r y1 L r b L l b Z",
			["diagStripe"] = "adj=50000;a=pin 0 adj 100000;x2=*/ w a 100000;x3=+/ x2 r 2;y2=*/ h a 100000;y3=+/ y2 b 2|M l y2 L x2 t L r t L l b Z",
			["plus"] = "adj=25000;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1;d=+- w 0 h;il=?: d l x1;ir=?: d r x2;it=?: d x1 t;ib=?: d y2 b"
				+ "|M l x1 L x1 x1 L x1 t L x2 t L x2 x1 L r x1 L r y2 L x2 y2 L x2 b L x1 b L x1 y2 L l y2 Z",
			["plaque"] = "adj=16667;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1;il=*/ x1 70711 100000;ir=+- r 0 il;ib=+- b 0 il"
				+ "|M l x1 A x1 x1 cd4 -5400000 L x2 t A x1 x1 cd2 -5400000 L r y2 A x1 x1 3cd4 -5400000 L x1 b A x1 x1 0 -5400000 Z",
			["can"] = "adj=25000;maxAdj=*/ 50000 h ss;a=pin 0 adj maxAdj;y1=*/ ss a 200000;y2=+- y1 y1 0;y3=+- b 0 y1"
				+ "|M l y1 A wd2 y1 cd2 cd2 L r y3 A wd2 y1 0 cd2 Z N M l y1 A wd2 y1 cd2 -10800000",
			["cube"] = "adj=25000;a=pin 0 adj 100000;y1=*/ ss a 100000;y4=+- b 0 y1;y2=*/ y4 1 2;y3=+/ y1 b 2;x4=+- r 0 y1;x2=*/ x4 1 2;x3=+/ y1 r 2"
				+ "|M l y1 L y1 t L r t L r y4 L x4 b L l b Z N M l y1 L x4 y1 L r t N M x4 y1 L x4 b",
			["bevel"] = "adj=12500;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1"
				+ "|" + Rect + " N M x1 x1 L x2 x1 L x2 y2 L x1 y2 Z N M l t L x1 x1 N M r t L x2 x1 N M r b L x2 y2 N M l b L x1 y2",
			["donut"] = "adj=25000;a=pin 0 adj 50000;dr=*/ ss a 100000;iwd2=+- wd2 0 dr;ihd2=+- hd2 0 dr;" + Idx + "|" + EllipsePath + " M dr vc A iwd2 ihd2 cd2 -21600000 Z",
			["noSmoking"] = "adj=18750;a=pin 0 adj 50000;dr=*/ ss a 100000;iwd2=+- wd2 0 dr;ihd2=+- hd2 0 dr;ang=at2 w h;ct=cos ihd2 ang;st=sin iwd2 ang;m=mod ct st 0;n=*/ iwd2 ihd2 m;"
				+ "drd2=*/ dr 1 2;dang=at2 n drd2;dang2=*/ dang 2 1;swAng=+- -10800000 dang2 0;t3=at2 w h;stAng1=+- t3 0 dang;stAng2=+- stAng1 0 cd2;ct1=cos ihd2 stAng1;"
				+ "st1=sin iwd2 stAng1;m1=mod ct1 st1 0;n1=*/ iwd2 ihd2 m1;dx1=cos n1 stAng1;dy1=sin n1 stAng1;x1=+- hc dx1 0;y1=+- vc dy1 0;x2=+- hc 0 dx1;y2=+- vc 0 dy1;" + Idx
				+ "|" + EllipsePath + " M x1 y1 A iwd2 ihd2 stAng1 swAng Z M x2 y2 A iwd2 ihd2 stAng2 swAng Z",
			["blockArc"] = "adj1=10800000;adj2=0;adj3=25000;stAng=pin 0 adj1 21599999;istAng=pin 0 adj2 21599999;a3=pin 0 adj3 50000;sw11=+- istAng 0 stAng;sw12=+- sw11 21600000 0;"
				+ "swAng=?: sw11 sw11 sw12;iswAng=+- 0 0 swAng;wt1=sin wd2 stAng;ht1=cos hd2 stAng;dx1=cat2 wd2 ht1 wt1;dy1=sat2 hd2 ht1 wt1;x1=+- hc dx1 0;y1=+- vc dy1 0;"
				+ "dr=*/ ss a3 100000;iwd2=+- wd2 0 dr;ihd2=+- hd2 0 dr;wt2=sin iwd2 istAng;ht2=cos ihd2 istAng;dx2=cat2 iwd2 ht2 wt2;dy2=sat2 ihd2 ht2 wt2;x2=+- hc dx2 0;y2=+- vc dy2 0;" + Idx
				+ "|M x1 y1 A wd2 hd2 stAng swAng L x2 y2 A iwd2 ihd2 istAng iswAng Z",
			["foldedCorner"] = "adj=16667;a=pin 0 adj 50000;dy2=*/ ss a 100000;dy1=*/ dy2 1 5;x1=+- r 0 dy2;x2=+- x1 dy1 0;y2=+- b 0 dy2;y1=+- y2 dy1 0"
				+ "|M l t L r t L r y2 L x1 b L l b Z N M x1 b L x2 y1 L r y2",
			["smileyFace"] = "adj=4653;a=pin -4653 adj 4653;x1=*/ w 4969 21699;x2=*/ w 6215 21600;x3=*/ w 13135 21600;x4=*/ w 16640 21600;y1=*/ h 7570 21600;y3=*/ h 16515 21600;"
				+ "dy2=*/ h a 100000;y2=+- y3 0 dy2;y4=+- y3 dy2 0;dy3=*/ h a 50000;y5=+- y4 dy3 0;wR=*/ w 1125 21600;hR=*/ h 1125 21600;" + Idx
				+ "|" + EllipsePath + " G 1 M x2 y1 A wR hR cd2 21600000 Z M x3 y1 A wR hR cd2 21600000 Z G 2 M x1 y2 Q hc y5 x4 y2",
			["heart"] = "dx1=*/ w 49 48;dx2=*/ w 10 48;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;y1=+- t 0 hd3;il=*/ w 1 6;ir=*/ w 5 6;ib=*/ h 2 3"
				+ "|M hc hd4 C x3 y1 x4 hd4 hc b C x1 hd4 x2 y1 hc hd4 Z",
			["lightningBolt"] = "x4=*/ w 4863 21600;y4=*/ h 6870 21600;x9=*/ w 14768 21600;y10=*/ h 12911 21600"
				+ "|P 21600 21600 M 8458 0 L 0 3923 L 7564 8416 L 4993 9720 L 12197 13904 L 9987 14934 L 21600 21600 L 14768 12911 L 16558 12016 L 11030 6840 L 12920 6121 L 8458 0 Z",
			["sun"] = "adj=25000;a=pin 12500 adj 46875;g0=+- 50000 0 a;cw=*/ wd2 g0 50000;chh=*/ hd2 g0 50000;dx=*/ cw 70711 100000;dy=*/ chh 70711 100000;x9=+- hc 0 dx;x8=+- hc dx 0;"
				+ "y9=+- vc 0 dy;y8=+- vc dy 0;x0=+- hc cw 0|M x0 vc A cw chh 0 21600000 Z *sun",
			["moon"] = "adj=50000;a=pin 0 adj 87500;g0=*/ ss a 100000;g0w=*/ g0 w ss;g1=+- ss 0 g0;g2=*/ g0 g0 g1;g3=*/ ss ss g1;g4=*/ g3 2 1;g5=+- g4 0 g2;g6=+- g5 0 g0;g6w=*/ g6 w ss;"
				+ "g7=*/ g5 1 2;g8=+- g7 0 g0;dy1=*/ g8 hd2 ss;g10h=+- vc 0 dy1;g11h=+- vc dy1 0;g12=*/ g0 9598 32768;g12w=*/ g12 w ss;g13=+- ss 0 g12;q1=*/ ss ss 1;q2=*/ g13 g13 1;"
				+ "q3=+- q1 0 q2;q4=sqrt q3;dy4=*/ q4 hd2 ss;g15h=+- vc 0 dy4;g16h=+- vc dy4 0;g17w=+- g6w 0 g0w;g18w=*/ g17w 1 2;dx2p=+- g0w g18w w;dx2=*/ dx2p -1 1;dy2=*/ hd2 -1 1;"
				+ "stAng1=at2 dx2 dy2;enAngp1=at2 dx2 hd2;enAng1=+- enAngp1 0 21600000;swAng1=+- enAng1 0 stAng1|M r b A w hd2 cd4 cd2 A g18w dy1 stAng1 swAng1 Z",
			["cloud"] = CloudText + "|" + Cloud,
			["cloudCallout"] = Wedge + CloudText + ";ht=cat2 hd2 dxPos dyPos;wt=sat2 wd2 dxPos dyPos;g2=cat2 wd2 ht wt;g3=sat2 hd2 ht wt;g4=+- hc g2 0;g5=+- vc g3 0;g6=+- g4 0 xPos;"
				+ "g7=+- g5 0 yPos;g8=mod g6 g7 0;g9=*/ ss 6600 21600;g10=+- g8 0 g9;g11=*/ g10 1 3;g12=*/ ss 1800 21600;g13=+- g11 g12 0;g14=*/ g13 g6 g8;g15=*/ g13 g7 g8;g16=+- g14 xPos 0;"
				+ "g17=+- g15 yPos 0;g18=*/ ss 4800 21600;g19=*/ g11 2 1;g20=+- g18 g19 0;g21=*/ g20 g6 g8;g22=*/ g20 g7 g8;g23=+- g21 xPos 0;g24=+- g22 yPos 0;g25=*/ ss 1200 21600;"
				+ "g26=*/ ss 600 21600;x23=+- xPos g26 0;x24=+- g16 g25 0;x25=+- g23 g12 0"
				+ "|" + Cloud + " M x23 yPos A g26 g26 0 21600000 Z M x24 g17 A g25 g25 0 21600000 Z M x25 g24 A g12 g12 0 21600000 Z",
			["wedgeRectCallout"] = RectWedge + "|M l t L x1 t L xt yt L x2 t L r t L r y1 L xr yr L r y2 L r b L x2 b L xb yb L x1 b L l b L l y2 L xl yl L l y1 Z",
			["wedgeRoundRectCallout"] = RectWedge + "adj3=16667;dr=*/ ss adj3 100000;rdr=+- r 0 dr;bdr=+- b 0 dr;il=*/ dr 29289 100000;ir=+- r 0 il;ib=+- b 0 il"
				+ "|M l dr A dr dr cd2 cd4 L x1 t L xt yt L x2 t L rdr t A dr dr 3cd4 cd4 L r y1 L xr yr L r y2 L r bdr A dr dr 0 cd4 L x2 b L xb yb L x1 b L dr b A dr dr cd4 cd4 "
				+ "L l y2 L xl yl L l y1 Z",
			["wedgeEllipseCallout"] = Wedge + "sdx=*/ dxPos h 1;sdy=*/ dyPos w 1;pang=at2 sdx sdy;stAng=+- pang 660000 0;enAng=+- pang 0 660000;dx1=cos wd2 stAng;dy1=sin hd2 stAng;"
				+ "x1=+- hc dx1 0;y1=+- vc dy1 0;dx2=cos wd2 enAng;dy2=sin hd2 enAng;x2=+- hc dx2 0;y2=+- vc dy2 0;stAng1=at2 dx1 dy1;enAng1=at2 dx2 dy2;swAng1=+- enAng1 0 stAng1;"
				+ "swAng2=+- swAng1 21600000 0;swAng=?: swAng1 swAng1 swAng2;" + Idx + "|M xPos yPos L x1 y1 A wd2 hd2 stAng1 swAng Z",
			["borderCallout1"] = "adj1=18750;adj2=-8333;adj3=112500;adj4=-38333;" + Callout + "|" + Rect + " N M x1 y1 L x2 y2",
			["borderCallout2"] = Callout2 + Callout + "|" + Rect + " N M x1 y1 L x2 y2 L x3 y3",
			["borderCallout3"] = Callout3 + Callout + "|" + Rect + " N M x1 y1 L x2 y2 L x3 y3 L x4 y4",
			["accentCallout1"] = "adj1=18750;adj2=-8333;adj3=112500;adj4=-38333;" + Callout + "|" + Rect + " N M x1 t L x1 b N M x1 y1 L x2 y2",
			["accentCallout2"] = Callout2 + Callout + "|" + Rect + " N M x1 t L x1 b N M x1 y1 L x2 y2 L x3 y3",
			["accentCallout3"] = Callout3 + Callout + "|" + Rect + " N M x1 t L x1 b N M x1 y1 L x2 y2 L x3 y3 L x4 y4",
			["irregularSeal1"] = "x5=*/ w 4627 21600;x21=*/ w 16702 21600;y3=*/ h 6320 21600;y9=*/ h 13937 21600|P 21600 21600 M 10800 5800 L 14522 0 L 14155 5325 L 18380 4457 L 16702 7315 "
				+ "L 21097 8137 L 17607 10475 L 21600 13290 L 16837 12942 L 18145 18095 L 14020 14457 L 13247 19737 L 10532 14935 L 8485 21600 L 7715 15627 L 4762 17617 L 5667 13937 "
				+ "L 135 14587 L 3722 11775 L 0 8615 L 4627 7617 L 370 2295 L 7312 6320 L 8352 2295 Z",
			["irregularSeal2"] = "x5=*/ w 5372 21600;x19=*/ w 16380 21600;y3=*/ h 6532 21600;y17=*/ h 15370 21600|P 21600 21600 M 11462 4342 L 14790 0 L 14525 5777 L 18007 3172 L 16380 6532 "
				+ "L 21600 6645 L 16985 9402 L 18270 11290 L 16380 12310 L 18877 15632 L 14640 14350 L 14942 17370 L 12180 15935 L 11612 18842 L 9872 17370 L 8700 19712 L 7527 18125 "
				+ "L 4917 21600 L 4805 18240 L 1285 17825 L 3330 15370 L 0 12877 L 3935 11592 L 1172 8270 L 5372 7817 L 4502 3625 L 8550 6382 L 9722 1887 Z",
			["star4"] = "adj=12500|*star 4",
			["star5"] = "adj=19098;hf=105146;vf=110557|*star 5",
			["star6"] = "adj=28868;hf=115470|*star 6",
			["star7"] = "adj=34601;hf=102572;vf=105210|*star 7",
			["star8"] = "adj=38250|*star 8",
			["star10"] = "adj=42533;hf=105146|*star 10",
			["star12"] = "adj=37500|*star 12",
			["star16"] = "adj=37500|*star 16",
			["star24"] = "adj=37500|*star 24",
			["star32"] = "adj=37500|*star 32",
			["rightArrow"] = "maxAdj2=*/ 100000 w ss;" + Arrow2 + "dx1=*/ ss a2 100000;x1=+- r 0 dx1;dy1=*/ h a1 200000;y1=+- vc 0 dy1;y2=+- vc dy1 0;dx2=*/ y1 dx1 hd2;x2=+- x1 dx2 0"
				+ "|M l y1 L x1 y1 L x1 t L r vc L x1 b L x1 y2 L l y2 Z",
			["leftArrow"] = "maxAdj2=*/ 100000 w ss;" + Arrow2 + "dx2=*/ ss a2 100000;x2=+- l dx2 0;dy1=*/ h a1 200000;y1=+- vc 0 dy1;y2=+- vc dy1 0;dx1=*/ y1 dx2 hd2;x1=+- x2 0 dx1"
				+ "|M l vc L x2 t L x2 y1 L r y1 L r y2 L x2 y2 L x2 b Z",
			["upArrow"] = "maxAdj2=*/ 100000 h ss;" + Arrow2 + "dy2=*/ ss a2 100000;y2=+- t dy2 0;dx1=*/ w a1 200000;x1=+- hc 0 dx1;x2=+- hc dx1 0;dy1=*/ x1 dy2 wd2;y1=+- y2 0 dy1"
				+ "|M l y2 L hc t L r y2 L x2 y2 L x2 b L x1 b L x1 y2 Z",
			["downArrow"] = "maxAdj2=*/ 100000 h ss;" + Arrow2 + "dy1=*/ ss a2 100000;y1=+- b 0 dy1;dx1=*/ w a1 200000;x1=+- hc 0 dx1;x2=+- hc dx1 0;dy2=*/ x1 dy1 wd2;y2=+- y1 dy2 0"
				+ "|M x1 t L x2 t L x2 y1 L r y1 L hc b L l y1 L x1 y1 Z",
			["leftRightArrow"] = "maxAdj2=*/ 50000 w ss;" + Arrow2 + "x2=*/ ss a2 100000;x3=+- r 0 x2;dy=*/ h a1 200000;y1=+- vc 0 dy;y2=+- vc dy 0;dx1=*/ y1 x2 hd2;x1=+- x2 0 dx1;x4=+- x3 dx1 0"
				+ "|M l vc L x2 t L x2 y1 L x3 y1 L x3 t L r vc L x3 b L x3 y2 L x2 y2 L x2 b Z",
			["upDownArrow"] = "maxAdj2=*/ 50000 h ss;" + Arrow2 + "y2=*/ ss a2 100000;y3=+- b 0 y2;dx1=*/ w a1 200000;x1=+- hc 0 dx1;x2=+- hc dx1 0;dy1=*/ x1 y2 wd2;y1=+- y2 0 dy1;y4=+- y3 dy1 0"
				+ "|M l y2 L hc t L r y2 L x2 y2 L x2 y3 L r y3 L hc b L l y3 L x1 y3 L x1 y2 Z",
			["quadArrow"] = "adj1=22500;adj2=22500;adj3=22500;" + QuadBase + "y2=+- vc 0 dx2;y5=+- vc dx2 0;y3=+- vc 0 dx3;y4=+- vc dx3 0;y6=+- b 0 x1;il=*/ dx3 x1 dx2;ir=+- r 0 il"
				+ "|M l vc L x1 y2 L x1 y3 L x3 y3 L x3 x1 L x2 x1 L hc t L x5 x1 L x4 x1 L x4 y3 L x6 y3 L x6 y2 L r vc L x6 y5 L x6 y4 L x4 y4 L x4 y6 L x5 y6 L hc b L x2 y6 L x3 y6 "
				+ "L x3 y4 L x1 y4 L x1 y5 Z",
			["leftRightUpArrow"] = "adj1=25000;adj2=25000;adj3=25000;" + QuadBase + "dy2=*/ ss a2 50000;y2=+- b 0 dy2;y4=+- b 0 dx2;y3=+- y4 0 dx3;y5=+- y4 dx3 0;il=*/ dx3 x1 dx2;ir=+- r 0 il"
				+ "|M l y4 L x1 y2 L x1 y3 L x3 y3 L x3 x1 L x2 x1 L hc t L x5 x1 L x4 x1 L x4 y3 L x6 y3 L x6 y2 L r y4 L x6 b L x6 y5 L x1 y5 L x1 b Z",
			["leftUpArrow"] = "adj1=25000;adj2=25000;adj3=25000;a2=pin 0 adj2 50000;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=+- 100000 0 maxAdj1;a3=pin 0 adj3 maxAdj3;x1=*/ ss a3 100000;"
				+ "dx2=*/ ss a2 50000;x2=+- r 0 dx2;y2=+- b 0 dx2;dx4=*/ ss a2 100000;x4=+- r 0 dx4;y4=+- b 0 dx4;dx3=*/ ss a1 200000;x3=+- x4 0 dx3;x5=+- x4 dx3 0;y3=+- y4 0 dx3;"
				+ "y5=+- y4 dx3 0;il=*/ dx3 x1 dx4|M l y4 L x1 y2 L x1 y3 L x3 y3 L x3 x1 L x2 x1 L x4 t L r x1 L x5 x1 L x5 y5 L x1 y5 L x1 b Z",
			["bentUpArrow"] = "adj1=25000;adj2=25000;adj3=25000;a1=pin 0 adj1 50000;a2=pin 0 adj2 50000;a3=pin 0 adj3 50000;y1=*/ ss a3 100000;dx1=*/ ss a2 50000;x1=+- r 0 dx1;"
				+ "dx3=*/ ss a2 100000;x3=+- r 0 dx3;dx2=*/ ss a1 200000;x2=+- x3 0 dx2;x4=+- x3 dx2 0;dy2=*/ ss a1 100000;y2=+- b 0 dy2"
				+ "|M l y2 L x2 y2 L x2 y1 L x1 y1 L x3 t L r y1 L x4 y1 L x4 b L l b Z",
			["bentArrow"] = "adj1=25000;adj2=25000;adj3=25000;adj4=43750;a2=pin 0 adj2 50000;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;a3=pin 0 adj3 50000;th=*/ ss a1 100000;aw2=*/ ss a2 100000;"
				+ "th2=*/ th 1 2;dh2=+- aw2 0 th2;ah=*/ ss a3 100000;bw=+- r 0 ah;bh=+- b 0 dh2;bs=min bw bh;maxAdj4=*/ 100000 bs ss;a4=pin 0 adj4 maxAdj4;bd=*/ ss a4 100000;bd3=+- bd 0 th;"
				+ "bd2=max bd3 0;x3=+- th bd2 0;x4=+- r 0 ah;y3=+- dh2 th 0;y4=+- y3 dh2 0;y5=+- dh2 bd 0;y6=+- y3 bd2 0"
				+ "|M l b L l y5 A bd bd cd2 cd4 L x4 dh2 L x4 t L r aw2 L x4 y4 L x4 y3 L x3 y3 A bd2 bd2 3cd4 -5400000 L th b Z",
			["uturnArrow"] = "adj1=25000;adj2=25000;adj3=25000;adj4=43750;adj5=75000;a2=pin 0 adj2 25000;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;q2=*/ a1 ss h;q3=+- 100000 0 q2;"
				+ "maxAdj3=*/ q3 h ss;a3=pin 0 adj3 maxAdj3;q1=+- a3 a1 0;minAdj5=*/ q1 ss h;a5=pin minAdj5 adj5 100000;th=*/ ss a1 100000;aw2=*/ ss a2 100000;th2=*/ th 1 2;"
				+ "dh2=+- aw2 0 th2;y5=*/ h a5 100000;ah=*/ ss a3 100000;y4=+- y5 0 ah;x9=+- r 0 dh2;bw=*/ x9 1 2;bs=min bw y4;maxAdj4=*/ bs 100000 ss;a4=pin 0 adj4 maxAdj4;"
				+ "bd=*/ ss a4 100000;bd3=+- bd 0 th;bd2=max bd3 0;x3=+- th bd2 0;x8=+- r 0 aw2;x6=+- x8 0 aw2;x7=+- x6 dh2 0;x4=+- x9 0 bd;x5=+- x7 0 bd2"
				+ "|M l b L l bd A bd bd cd2 cd4 L x4 t A bd bd 3cd4 cd4 L x9 y4 L r y4 L x8 y5 L x6 y4 L x7 y4 L x7 x3 A bd2 bd2 0 -5400000 L x3 th A bd2 bd2 3cd4 -5400000 L th b Z",
			["curvedRightArrow"] = CurvedRight + "|M l hR A w hR cd2 mswAng L x1 y4 L r y6 L x1 y8 L x1 y7 A w hR stAng swAng Z M r th A w hR 3cd4 swAng2 A w hR stAng3 swAng3 Z",
			["curvedLeftArrow"] = "|@curvedRightArrow 1",
			["curvedDownArrow"] = "|@curvedRightArrow 4",
			["curvedUpArrow"] = "|@curvedRightArrow 6",
			["notchedRightArrow"] = "maxAdj2=*/ 100000 w ss;" + Arrow2 + "dx2=*/ ss a2 100000;x2=+- r 0 dx2;dy1=*/ h a1 200000;y1=+- vc 0 dy1;y2=+- vc dy1 0;x1=*/ dy1 dx2 hd2;x3=+- r 0 x1"
				+ "|M l y1 L x2 y1 L x2 t L r vc L x2 b L x2 y2 L l y2 L x1 vc Z",
			["stripedRightArrow"] = "maxAdj2=*/ 84375 w ss;" + Arrow2 + "x4=*/ ss 5 32;dx5=*/ ss a2 100000;x5=+- r 0 dx5;dy1=*/ h a1 200000;y1=+- vc 0 dy1;y2=+- vc dy1 0;dx6=*/ dy1 dx5 hd2;"
				+ "x6=+- r 0 dx6;x1=*/ ss 1 32;x2=*/ ss 1 16;x3=*/ ss 1 8|M l y1 L x1 y1 L x1 y2 L l y2 Z M x2 y1 L x3 y1 L x3 y2 L x2 y2 Z M x4 y1 L x5 y1 L x5 t L r vc L x5 b L x5 y2 L x4 y2 Z",
			["homePlate"] = "adj=50000;maxAdj=*/ 100000 w ss;a=pin 0 adj maxAdj;dx1=*/ ss a 100000;x1=+- r 0 dx1;ir=+/ x1 r 2|M l t L x1 t L r vc L x1 b L l b Z",
			["chevron"] = "adj=50000;maxAdj=*/ 100000 w ss;a=pin 0 adj maxAdj;x1=*/ ss a 100000;x2=+- r 0 x1;dx=+- x2 0 x1;il=?: dx x1 l;ir=?: dx x2 r|M l t L x2 t L r vc L x2 b L l b L x1 vc Z",
			["rightArrowCallout"] = ArrowCallout + "adj4=64977;maxAdj2=*/ 50000 h ss;a2=pin 0 adj2 maxAdj2;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=*/ 100000 w ss;a3=pin 0 adj3 maxAdj3;"
				+ "q2=*/ a3 ss w;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dy1=*/ ss a2 100000;dy2=*/ ss a1 200000;y1=+- vc 0 dy1;y2=+- vc 0 dy2;y3=+- vc dy2 0;y4=+- vc dy1 0;"
				+ "dx3=*/ ss a3 100000;x3=+- r 0 dx3;x2=*/ w a4 100000|M l t L x2 t L x2 y2 L x3 y2 L x3 y1 L r vc L x3 y4 L x3 y3 L x2 y3 L x2 b L l b Z",
			["leftArrowCallout"] = ArrowCallout + "adj4=64977;maxAdj2=*/ 50000 h ss;a2=pin 0 adj2 maxAdj2;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=*/ 100000 w ss;a3=pin 0 adj3 maxAdj3;"
				+ "q2=*/ a3 ss w;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dy1=*/ ss a2 100000;dy2=*/ ss a1 200000;y1=+- vc 0 dy1;y2=+- vc 0 dy2;y3=+- vc dy2 0;y4=+- vc dy1 0;"
				+ "x1=*/ ss a3 100000;dx2=*/ w a4 100000;x2=+- r 0 dx2|M l vc L x1 y1 L x1 y2 L x2 y2 L x2 t L r t L r b L x2 b L x2 y3 L x1 y3 L x1 y4 Z",
			["upArrowCallout"] = ArrowCallout + "adj4=64977;maxAdj2=*/ 50000 w ss;a2=pin 0 adj2 maxAdj2;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=*/ 100000 h ss;a3=pin 0 adj3 maxAdj3;"
				+ "q2=*/ a3 ss h;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dx1=*/ ss a2 100000;dx2=*/ ss a1 200000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;"
				+ "y1=*/ ss a3 100000;dy2=*/ h a4 100000;y2=+- b 0 dy2|M l y2 L x2 y2 L x2 y1 L x1 y1 L hc t L x4 y1 L x3 y1 L x3 y2 L r y2 L r b L l b Z",
			["downArrowCallout"] = ArrowCallout + "adj4=64977;maxAdj2=*/ 50000 w ss;a2=pin 0 adj2 maxAdj2;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=*/ 100000 h ss;a3=pin 0 adj3 maxAdj3;"
				+ "q2=*/ a3 ss h;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dx1=*/ ss a2 100000;dx2=*/ ss a1 200000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;"
				+ "dy3=*/ ss a3 100000;y3=+- b 0 dy3;y2=*/ h a4 100000|M l t L r t L r y2 L x3 y2 L x3 y3 L x4 y3 L hc b L x1 y3 L x2 y3 L x2 y2 L l y2 Z",
			["leftRightArrowCallout"] = ArrowCallout + "adj4=48123;maxAdj2=*/ 50000 h ss;a2=pin 0 adj2 maxAdj2;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=*/ 50000 w ss;a3=pin 0 adj3 maxAdj3;"
				+ "q2=*/ a3 ss wd2;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dy1=*/ ss a2 100000;dy2=*/ ss a1 200000;y1=+- vc 0 dy1;y2=+- vc 0 dy2;y3=+- vc dy2 0;y4=+- vc dy1 0;"
				+ "x1=*/ ss a3 100000;x4=+- r 0 x1;dx2=*/ w a4 200000;x2=+- hc 0 dx2;x3=+- hc dx2 0"
				+ "|M l vc L x1 y1 L x1 y2 L x2 y2 L x2 t L x3 t L x3 y2 L x4 y2 L x4 y1 L r vc L x4 y4 L x4 y3 L x3 y3 L x3 b L x2 b L x2 y3 L x1 y3 L x1 y4 Z",
			["upDownArrowCallout"] = "adj3=25000;adj4=48123;maxAdj3=*/ 50000 h ss;a3=pin 0 adj3 maxAdj3;q2=*/ a3 ss hd2;maxAdj4=+- 100000 0 q2;a4=pin 0 adj4 maxAdj4;dy2=*/ h a4 200000;"
				+ "y2=+- vc 0 dy2;y3=+- vc dy2 0|@leftRightArrowCallout 4",
			["quadArrowCallout"] = "adj1=18515;adj2=18515;adj3=18515;adj4=48123;a2=pin 0 adj2 50000;maxAdj1=*/ a2 2 1;a1=pin 0 adj1 maxAdj1;maxAdj3=+- 50000 0 a2;a3=pin 0 adj3 maxAdj3;q2=*/ a3 2 1;"
				+ "maxAdj4=+- 100000 0 q2;a4=pin a1 adj4 maxAdj4;dx2=*/ ss a2 100000;dx3=*/ ss a1 200000;ah=*/ ss a3 100000;dx1=*/ w a4 200000;dy1=*/ h a4 200000;x8=+- r 0 ah;"
				+ "x2=+- hc 0 dx1;x7=+- hc dx1 0;x3=+- hc 0 dx2;x6=+- hc dx2 0;x4=+- hc 0 dx3;x5=+- hc dx3 0;y8=+- b 0 ah;y2=+- vc 0 dy1;y7=+- vc dy1 0;y3=+- vc 0 dx2;y6=+- vc dx2 0;"
				+ "y4=+- vc 0 dx3;y5=+- vc dx3 0|M l vc L ah y3 L ah y4 L x2 y4 L x2 y2 L x4 y2 L x4 ah L x3 ah L hc t L x6 ah L x5 ah L x5 y2 L x7 y2 L x7 y4 L x8 y4 L x8 y3 L r vc "
				+ "L x8 y6 L x8 y5 L x7 y5 L x7 y7 L x5 y7 L x5 y8 L x6 y8 L hc b L x3 y8 L x4 y8 L x4 y7 L x2 y7 L x2 y5 L ah y5 L ah y6 Z",
			["circularArrow"] = "adj1=12500;adj2=1142319;adj3=20457681;adj4=10800000;adj5=12500;" + Idx + "|*circularArrow",
			["mathPlus"] = "adj1=23520;a1=pin 0 adj1 73490;dx1=*/ w 73490 200000;dy1=*/ h 73490 200000;dx2=*/ ss a1 200000;x1=+- hc 0 dx1;x2=+- hc 0 dx2;x3=+- hc dx2 0;x4=+- hc dx1 0;"
				+ "y1=+- vc 0 dy1;y2=+- vc 0 dx2;y3=+- vc dx2 0;y4=+- vc dy1 0|M x1 y2 L x2 y2 L x2 y1 L x3 y1 L x3 y2 L x4 y2 L x4 y3 L x3 y3 L x3 y4 L x2 y4 L x2 y3 L x1 y3 Z",
			["mathMinus"] = "adj1=23520;a1=pin 0 adj1 100000;dy1=*/ h a1 200000;dx1=*/ w 73490 200000;y1=+- vc 0 dy1;y2=+- vc dy1 0;x1=+- hc 0 dx1;x2=+- hc dx1 0|M x1 y1 L x2 y1 L x2 y2 L x1 y2 Z",
			["mathEqual"] = "adj1=23520;adj2=11760;a1=pin 0 adj1 36745;2a1=*/ a1 2 1;mAdj2=+- 100000 0 2a1;a2=pin 0 adj2 mAdj2;dy1=*/ h a1 100000;dy2=*/ h a2 200000;dx1=*/ w 73490 200000;"
				+ "y2=+- vc 0 dy2;y3=+- vc dy2 0;y1=+- y2 0 dy1;y4=+- y3 dy1 0;x1=+- hc 0 dx1;x2=+- hc dx1 0|M x1 y1 L x2 y1 L x2 y2 L x1 y2 Z M x1 y3 L x2 y3 L x2 y4 L x1 y4 Z",
			["mathDivide"] = "adj1=23520;adj2=5880;adj3=11760;a1=pin 1000 adj1 36745;ma1=+- 0 0 a1;ma3h=+/ 73490 ma1 4;ma3w=*/ 36745 w h;maxAdj3=min ma3h ma3w;a3=pin 1000 adj3 maxAdj3;"
				+ "m4a3=*/ -4 a3 1;maxAdj2=+- 73490 m4a3 a1;a2=pin 0 adj2 maxAdj2;dy1=*/ h a1 200000;yg=*/ h a2 100000;rad=*/ h a3 100000;dx1=*/ w 73490 200000;y3=+- vc 0 dy1;"
				+ "y4=+- vc dy1 0;a=+- yg rad 0;y2=+- y3 0 a;y1=+- y2 0 rad;y5=+- b 0 y1;x1=+- hc 0 dx1;x3=+- hc dx1 0;x2=+- hc 0 rad"
				+ "|M hc y1 A rad rad 3cd4 21600000 Z M hc y5 A rad rad cd4 21600000 Z M x1 y3 L x3 y3 L x3 y4 L x1 y4 Z",
			["mathMultiply"] = "adj1=23520;a1=pin 0 adj1 51965;th=*/ ss a1 100000;a=at2 w h;sa=sin 1 a;ca=cos 1 a;ta=tan 1 a;dl=mod w h 0;rw=*/ dl 51965 100000;lM=+- dl 0 rw;xM=*/ ca lM 2;"
				+ "yM=*/ sa lM 2;dxAM=*/ sa th 2;dyAM=*/ ca th 2;xA=+- xM 0 dxAM;yA=+- yM dyAM 0;xB=+- xM dxAM 0;yB=+- yM 0 dyAM;xBC=+- hc 0 xB;yBC=*/ xBC ta 1;yC=+- yBC yB 0;"
				+ "xD=+- r 0 xB;xE=+- r 0 xA;yFE=+- vc 0 yA;xFE=*/ yFE 1 ta;xF=+- xE 0 xFE;xL=+- xA xFE 0;yG=+- b 0 yA;yH=+- b 0 yB;yI=+- b 0 yC"
				+ "|M xA yA L xB yB L hc yC L xD yB L xE yA L xF vc L xE yG L xD yH L hc yI L xB yH L xA yG L xL vc Z",
			["mathNotEqual"] = "adj1=23520;adj2=6600000;adj3=11760;a1=pin 0 adj1 50000;crAng=pin 4200000 adj2 6600000;2a1=*/ a1 2 1;maxAdj3=+- 100000 0 2a1;a3=pin 0 adj3 maxAdj3;"
				+ "dy1=*/ h a1 100000;dy2=*/ h a3 200000;dx1=*/ w 73490 200000;x1=+- hc 0 dx1;x8=+- hc dx1 0;y2=+- vc 0 dy2;y3=+- vc dy2 0;y1=+- y2 0 dy1;y4=+- y3 dy1 0;"
				+ "cadj2=+- crAng 0 cd4;xadj2=tan hd2 cadj2;len=mod xadj2 hd2 0;bhw=*/ len dy1 hd2;bhw2=*/ bhw 1 2;x7=+- hc xadj2 bhw2;dx67=*/ xadj2 y1 hd2;x6=+- x7 0 dx67;"
				+ "dx57=*/ xadj2 y2 hd2;x5=+- x7 0 dx57;dx47=*/ xadj2 y3 hd2;x4=+- x7 0 dx47;dx37=*/ xadj2 y4 hd2;x3=+- x7 0 dx37;dx27=*/ xadj2 2 1;x2=+- x7 0 dx27;rx7=+- x7 bhw 0;"
				+ "rx6=+- x6 bhw 0;rx5=+- x5 bhw 0;rx4=+- x4 bhw 0;rx3=+- x3 bhw 0;rx2=+- x2 bhw 0;dx7=*/ dy1 hd2 len;rxt=+- x7 dx7 0;lxt=+- rx7 0 dx7;rx=?: cadj2 rxt rx7;"
				+ "lx=?: cadj2 x7 lxt;dy3=*/ dy1 xadj2 len;dy4=+- 0 0 dy3;ry=?: cadj2 dy3 t;ly=?: cadj2 t dy4;dlx=+- w 0 rx;drx=+- w 0 lx;dly=+- h 0 ry;dry=+- h 0 ly"
				+ "|M x1 y1 L x6 y1 L lx ly L rx ry L rx6 y1 L x8 y1 L x8 y2 L rx5 y2 L rx4 y3 L x8 y3 L x8 y4 L rx3 y4 L drx dry L dlx dly L x3 y4 L x1 y4 L x1 y3 L x4 y3 L x5 y2 "
				+ "L x1 y2 Z",
			["bracketPair"] = "adj=16667;a=pin 0 adj 50000;x1=*/ ss a 100000;x2=+- r 0 x1;y2=+- b 0 x1;il=*/ x1 29289 100000;ir=+- r 0 il;ib=+- b 0 il"
				+ "|N M x1 b A x1 x1 cd4 cd4 L l x1 A x1 x1 cd2 cd4 N M x2 t A x1 x1 3cd4 cd4 L r y2 A x1 x1 0 cd4",
			["bracePair"] = "adj=8333;a=pin 0 adj 25000;x1=*/ ss a 100000;x2=*/ ss a 200000;x3=+- r 0 x2;x4=+- r 0 x1;y2=+- vc 0 x1;y3=+- vc x1 0;y4=+- b 0 x1;it=*/ x1 29289 100000;"
				+ "il=+- x1 it 0;ir=+- r 0 il;ib=+- b 0 it|N M x1 b A x2 x1 cd4 cd4 L x2 y3 A x2 x1 0 -5400000 A x2 x1 cd4 -5400000 L x2 x1 A x2 x1 cd2 cd4 "
				+ "N M x4 t A x2 x1 3cd4 cd4 L x3 y2 A x2 x1 cd2 -5400000 A x2 x1 3cd4 -5400000 L x3 y4 A x2 x1 0 cd4",
			["leftBracket"] = LeftBracket + "|M r b A w y1 cd4 cd4 L l y1 A w y1 cd2 cd4",
			["rightBracket"] = LeftBracket + "|@leftBracket 1",
			["leftBrace"] = LeftBrace + "|M r b A wd2 y1 cd4 cd4 L hc y4 A wd2 y1 0 -5400000 A wd2 y1 cd4 -5400000 L hc y1 A wd2 y1 cd2 cd4",
			["rightBrace"] = LeftBrace + "|@leftBrace 1",
			["flowChartAlternateProcess"] = "x2=+- r 0 ssd6;y2=+- b 0 ssd6;il=*/ ssd6 29289 100000;ir=+- r 0 il;ib=+- b 0 il"
				+ "|M l ssd6 A ssd6 ssd6 cd2 cd4 L x2 t A ssd6 ssd6 3cd4 cd4 L r y2 A ssd6 ssd6 0 cd4 L ssd6 b A ssd6 ssd6 cd4 cd4 Z",
			["flowChartDecision"] = "ir=*/ w 3 4;ib=*/ h 3 4|M l vc L hc t L r vc L hc b Z",
			["flowChartInputOutput"] = "x2=*/ w 2 5;x3=*/ w 3 5;x5=*/ w 4 5|P 5 5 M 0 5 L 1 0 L 5 0 L 4 5 Z",
			["flowChartPredefinedProcess"] = "x2=*/ w 7 8|P 8 8 M 0 0 L 8 0 L 8 8 L 0 8 Z N M 1 0 L 1 8 N M 7 0 L 7 8",
			["flowChartInternalStorage"] = "|P 8 8 M 0 0 L 8 0 L 8 8 L 0 8 Z N M 1 0 L 1 8 N M 0 1 L 8 1",
			["flowChartDocument"] = "y1=*/ h 17322 21600|P 21600 21600 M 0 0 L 21600 0 L 21600 17322 C 10800 17322 10800 23922 0 20172 Z",
			["flowChartMultidocument"] = "y2=*/ h 3675 21600;y8=*/ h 20782 21600;x5=*/ w 18595 21600"
				+ "|P 21600 21600 M 0 20782 C 9298 23542 9298 18022 18595 18022 L 18595 3675 L 0 3675 Z M 1532 3675 L 1532 1815 L 20000 1815 L 20000 16252 C 19298 16252 18595 16352 18595 16352 "
				+ "L 18595 3675 Z M 2972 1815 L 2972 0 L 21600 0 L 21600 14392 C 20800 14392 20000 14467 20000 14467 L 20000 1815 Z",
			["flowChartPreparation"] = "x2=*/ w 4 5|P 10 10 M 0 5 L 2 0 L 8 0 L 10 5 L 8 10 L 2 10 Z",
			["flowChartManualInput"] = "|P 5 5 M 0 1 L 5 0 L 5 5 L 0 5 Z",
			["flowChartManualOperation"] = "x3=*/ w 4 5|P 5 5 M 0 0 L 5 0 L 4 5 L 1 5 Z",
			["flowChartConnector"] = Idx + "|" + EllipsePath,
			["flowChartOffpageConnector"] = "y1=*/ h 4 5|P 10 10 M 0 0 L 10 0 L 10 8 L 5 10 L 0 8 Z",
			["flowChartPunchedCard"] = "|P 5 5 M 0 1 L 1 0 L 5 0 L 5 5 L 0 5 Z",
			["flowChartTerminator"] = "il=*/ w 1018 21600;ir=*/ w 20582 21600;it=*/ h 3163 21600;ib=*/ h 18437 21600|P 21600 21600 M 3475 0 L 18125 0 A 3475 10800 3cd4 cd2 L 3475 21600 A 3475 10800 cd4 cd2 Z",
			["flowChartPunchedTape"] = "ib=*/ h 4 5|P 20 20 M 0 2 A 5 2 cd2 -10800000 A 5 2 cd2 cd2 L 20 18 A 5 2 0 -10800000 A 5 2 0 cd2 Z",
			["flowChartSummingJunction"] = Idx + "|" + EllipsePath + " N M il it L ir ib N M ir it L il ib",
			["flowChartOr"] = Idx + "|" + EllipsePath + " N M hc t L hc b N M l vc L r vc",
			["flowChartCollate"] = "ir=*/ w 3 4;ib=*/ h 3 4|P 2 2 M 0 0 L 2 0 L 1 1 L 2 2 L 0 2 L 1 1 Z",
			["flowChartSort"] = "ir=*/ w 3 4;ib=*/ h 3 4|P 2 2 M 0 1 L 1 0 L 2 1 L 1 2 Z N M 0 1 L 2 1",
			["flowChartExtract"] = "x2=*/ w 3 4|P 2 2 M 0 2 L 1 0 L 2 2 Z",
			["flowChartMerge"] = "x2=*/ w 3 4|P 2 2 M 0 0 L 2 0 L 1 2 Z",
			["flowChartOnlineStorage"] = "x2=*/ w 5 6|P 6 6 M 1 0 L 6 0 A 1 3 3cd4 -10800000 L 1 6 A 1 3 cd4 cd2 Z",
			["flowChartDelay"] = Idx + "|M l t L hc t A wd2 hd2 3cd4 cd2 L l b Z",
			["flowChartMagneticTape"] = Idx + ";ang1=at2 w h|M hc b A wd2 hd2 cd4 cd4 A wd2 hd2 cd2 cd4 A wd2 hd2 3cd4 cd4 A wd2 hd2 0 ang1 L r ib L r b Z",
			["flowChartMagneticDisk"] = "y3=*/ h 5 6|P 6 6 M 0 1 A 3 1 cd2 cd2 L 6 5 A 3 1 0 cd2 Z N M 6 1 A 3 1 0 cd2",
			["flowChartMagneticDrum"] = "x2=*/ w 2 3|P 6 6 M 1 0 L 5 0 A 1 3 3cd4 cd2 L 1 6 A 1 3 cd4 cd2 Z N M 5 6 A 1 3 cd4 cd2",
			["flowChartDisplay"] = "x2=*/ w 5 6|P 6 6 M 0 3 L 1 0 L 5 0 A 1 3 3cd4 cd2 L 1 6 Z",
			["ribbon"] = Ribbon + "|M l t L x4 t A wd32 hR 3cd4 cd2 L x3 y1 A wd32 hR 3cd4 -10800000 L x8 y2 A wd32 hR cd4 -10800000 L x7 y1 A wd32 hR cd4 cd2 L r t L x10 y3 L r y4 L x9 y4 "
				+ "L x9 y5 A wd32 hR 0 cd4 L x3 b A wd32 hR cd4 cd4 L x2 y4 L l y4 L wd8 y3 Z N M x5 hR L x5 y4 N M x6 y4 L x6 hR N M x2 y4 L x2 y6 N M x9 y6 L x9 y4",
			["ribbon2"] = Ribbon + ";y2=+- b 0 y2|@ribbon 2",
			["ellipseRibbon"] = EllipseRibbon + "|M l t Q cx1 cy1 x3 y1 L x2 y3 Q hc cy3 x5 y3 L x4 y1 Q cx2 cy1 r t L x6 y2 L r rh Q cx5 cy4 x5 y5 L x5 y6 Q hc cy6 x2 y6 L x2 y5 Q cx4 cy4 l rh "
				+ "L wd8 y2 Z N M x3 y7 L x3 y1 N M x4 y1 L x4 y7",
			["ellipseRibbon2"] = EllipseRibbon + ";y6=+- b 0 y6;rh=+- b 0 q1|@ellipseRibbon 2",
			["verticalScroll"] = Scroll + "x3=+- ch ch2 0;x4=+- ch ch 0;x6=+- r 0 ch;x7=+- r 0 ch2;x5=+- x6 0 ch2;y3=+- b 0 ch;y4=+- b 0 ch2"
				+ "|M ch y3 L ch ch2 A ch2 ch2 cd2 cd4 L x7 t A ch2 ch2 3cd4 cd2 L x6 ch L x6 y4 A ch2 ch2 0 cd4 L ch2 b A ch2 ch2 cd4 cd2 Z "
				+ "N M x3 t A ch2 ch2 3cd4 cd2 A ch4 ch4 cd4 cd2 N M x3 ch L x6 ch N M ch2 y3 A ch2 ch2 3cd4 cd4 A ch4 ch4 0 cd2",
			["horizontalScroll"] = Scroll + "y3=+- ch ch2 0;y4=+- ch ch 0;y6=+- b 0 ch;y7=+- b 0 ch2;y5=+- y6 0 ch2;x3=+- r 0 ch;x4=+- r 0 ch2|@verticalScroll 4",
			["wave"] = "adj1=12500;adj2=0;a1=pin 0 adj1 20000;a2=pin -10000 adj2 10000;y1=*/ h a1 100000;dy2=*/ y1 10 3;y2=+- y1 0 dy2;y3=+- y1 dy2 0;y4=+- b 0 y1;y5=+- y4 0 dy2;"
				+ "y6=+- y4 dy2 0;dx1=*/ w a2 100000;of2=*/ w a2 50000;x1=abs dx1;dx2=?: of2 0 of2;x2=+- l 0 dx2;dx5=?: of2 of2 0;x5=+- r 0 dx5;dx3=+/ dx2 x5 3;x3=+- x2 dx3 0;"
				+ "x4=+/ x3 x5 2;x6=+- l dx5 0;x10=+- r dx2 0;x7=+- x6 dx3 0;x8=+/ x7 x10 2;il=max x2 x6;ir=min x5 x10;it=*/ h a1 50000;ib=+- b 0 it"
				+ "|M x2 y1 C x3 y2 x4 y3 x5 y1 L x10 y4 C x8 y6 x7 y5 x6 y4 Z",
			["doubleWave"] = "adj1=6250;adj2=0;a1=pin 0 adj1 12500;a2=pin -10000 adj2 10000;y1=*/ h a1 100000;dy2=*/ y1 10 3;y2=+- y1 0 dy2;y3=+- y1 dy2 0;y4=+- b 0 y1;y5=+- y4 0 dy2;"
				+ "y6=+- y4 dy2 0;dx1=*/ w a2 100000;of2=*/ w a2 50000;x1=abs dx1;dx2=?: of2 0 of2;x2=+- l 0 dx2;dx8=?: of2 of2 0;x8=+- r 0 dx8;dx3=+/ dx2 x8 6;x3=+- x2 dx3 0;"
				+ "dx4=+/ dx2 x8 3;x4=+- x2 dx4 0;x5=+/ x2 x8 2;x6=+- x5 dx3 0;x7=+/ x6 x8 2;x9=+- l dx8 0;x15=+- r dx2 0;x10=+- x9 dx3 0;x11=+- x9 dx4 0;x12=+/ x9 x15 2;"
				+ "x13=+- x12 dx3 0;x14=+/ x13 x15 2;il=max x2 x9;ir=min x8 x15;it=*/ h a1 50000;ib=+- b 0 it"
				+ "|M x2 y1 C x3 y2 x4 y3 x5 y1 C x6 y2 x7 y3 x8 y1 L x15 y4 C x14 y6 x13 y5 x12 y4 C x11 y6 x10 y5 x9 y4 Z",
			["bentConnector2"] = "|M l t L r t L r b",
			["bentConnector3"] = "adj1=50000;x1=*/ w adj1 100000|M l t L x1 t L x1 b L r b",
			["bentConnector4"] = Conn + "x1=*/ w adj1 100000;y2=*/ h adj2 100000|M l t L x1 t L x1 y2 L r y2 L r b",
			["bentConnector5"] = Conn + "x1=*/ w adj1 100000;x3=*/ w adj3 100000;y2=*/ h adj2 100000|M l t L x1 t L x1 y2 L x3 y2 L x3 b L r b",
			["curvedConnector2"] = "|M l t C wd2 t r hd2 r b",
			["curvedConnector3"] = "adj1=50000;x2=*/ w adj1 100000;x1=+/ l x2 2;x3=+/ r x2 2;y3=*/ h 3 4|M l t C x1 t x2 hd4 x2 vc C x2 y3 x3 b r b",
			["curvedConnector4"] = Conn + "x2=*/ w adj1 100000;x1=+/ l x2 2;x3=+/ r x2 2;x4=+/ x2 x3 2;x5=+/ x3 r 2;y4=*/ h adj2 100000;y1=+/ t y4 2;y2=+/ t y1 2;y3=+/ y1 y4 2;y5=+/ b y4 2"
				+ "|M l t C x1 t x2 y2 x2 y1 C x2 y3 x4 y4 x3 y4 C x5 y4 r y5 r b",
			["curvedConnector5"] = Conn + "x3=*/ w adj1 100000;x6=*/ w adj3 100000;x1=+/ x3 x6 2;x2=+/ l x3 2;x4=+/ x3 x1 2;x5=+/ x6 x1 2;x7=+/ x6 r 2;y4=*/ h adj2 100000;y1=+/ t y4 2;"
				+ "y2=+/ t y1 2;y3=+/ y1 y4 2;y5=+/ b y4 2;y6=+/ y5 y4 2;y7=+/ y5 b 2|M l t C x2 t x3 y2 x3 y1 C x3 y3 x4 y4 x1 y4 C x5 y4 x6 y6 x6 y5 C x6 y7 x7 b r b",
		};
	}
}
