// The converter's own auto-shape outlines: preset shape geometry (adjust values, guide formulas and
// path lists in the manner of the open DrawingML preset shape definitions, see ShapePath.Presets.cs) evaluated
// for a bounds rectangle into PDF paths (and GDI-style paths for connectors).
using System;
using System.Collections.Generic;
using System.Globalization;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.XlsIO.Implementation.Shapes;

namespace Syncfusion.XlsIORenderer
{
	internal partial class ShapePath
	{
		// One drawn segment: a line to P, or a cubic curve through C1, C2 to P.
		struct Seg
		{
			/// <summary>
			/// When true, the segment is a cubic Bézier from the previous end point through C1 and
			/// C2 to P; otherwise it is a straight line to P and C1 and C2 are unused.
			/// </summary>
			public bool Curve;
			/// <summary>
			/// All three points are already in page coordinates: Pt has applied the flips, the axis
			/// swap and the bounds offset before a segment is stored.
			/// </summary>
			public PointF C1, C2, P;
		}

		// One figure. Detail figures are stroke-only marks: they are written forward and back again,
		// so they enclose no area and a fill of the whole path leaves them out.
		class Fig
		{
			/// <summary>
			/// Page coordinate where the figure begins; each segment then runs on from the previous
			/// segment's end point.
			/// </summary>
			public PointF Start;
			public List<Seg> Segs = new List<Seg>();
			/// <summary>
			/// Closed is set by the Z command or by the code-built shapes; Detail is taken from the
			/// pending flag at the moment MoveTo creates the figure.
			/// </summary>
			public bool Closed, Detail;
			/// <summary>
			/// Group number from the most recent G command, so callers such as GetArcPath and
			/// GetSmileyFacePath can turn different groups into separate paths.
			/// </summary>
			public int Part;
		}

		/// <summary>
		/// Converts angles in 60000ths of a degree to radians, e.g. 5400000 * ToRad = π/2, and
		/// 21600000 * ToRad = 2π.
		/// </summary>
		const double ToRad = Math.PI / 180.0 / 60000.0;
		RectangleF _bounds;
		/// <summary>
		/// Per-shape overrides keyed by guide name; only entries whose name starts with "adj" are
		/// consulted, and their values are themselves formulas.
		/// </summary>
		Dictionary<string, string> _shapeGuide;
		/// <summary>
		/// Guide values by name, rebuilt on every Evaluate call; V falls back to this table for any
		/// token that is not a number.
		/// </summary>
		Dictionary<string, double> _g;
		List<Fig> _figs;
		Fig _fig;
		/// <summary>
		/// _mode holds bit 1 = flip horizontally, 2 = flip vertically, 4 = swap axes, applied in
		/// Pt; _part is the group stamped on new figures.
		/// </summary>
		int _mode, _part;
		/// <summary>
		/// _w and _h are the evaluated frame's size (swapped for transposed shapes); _sx and _sy
		/// are the scale factors set by the P command.
		/// </summary>
		double _w, _h, _sx = 1, _sy = 1;
		/// <summary>
		/// Pending flag set by N and cleared by the next M, so it marks only the one figure that
		/// follows.
		/// </summary>
		bool _detail;

		/// <summary>
		/// Only stores its inputs; guides and figures are computed by each public call, which
		/// resets the shared fields, so one call must finish before the next begins.
		/// </summary>
		internal ShapePath(RectangleF bounds, Dictionary<string, string> shapeGuide)
		{
			_bounds = bounds;
			_shapeGuide = shapeGuide;
		}

		#region Guides

		/// <summary>Evaluates the guides of the preset geometry of the given shape type (coordinates relative to the bounds' top-left corner).</summary>
		internal Dictionary<string, float> ParseShapeFormula(AutoShapeType shapeType)
		{
			// An unknown shape type leaves this empty rather than throwing.
			Dictionary<string, float> result = new Dictionary<string, float>();
			string name = PresetName(shapeType.ToString());
			if (name == null)
				return result;
			// Only the guide section is evaluated, untransposed; no path is built, but star
			// presets still get their extra text-area guides through Prepare.
			Prepare(Defs[name].Split('|'), false);
			// The result holds the built-in guides (w, h, hc, ss, ...) as well as the preset's
			// own.
			foreach (KeyValuePair<string, double> pair in _g)
				result[pair.Key] = (float)pair.Value;
			return result;
		}

		static string PresetName(string typeName)
		{
			// Underscores are removed first, then a trailing "Type" is dropped unless the whole
			// name is "Type".
			string s = typeName.Replace("_", "");
			if (s.EndsWith("Type") && s != "Type")
				s = s.Substring(0, s.Length - 4);
			// The alias table is checked before "Point" is stripped; an alias whose target has no
			// definition yields null, with no further fallback.
			if (Aliases.TryGetValue(s, out string alias))
				return Defs.ContainsKey(alias) ? alias : null;
			// E.g. "Star5Points" becomes "Star5"; if that key does not exist, the name is retried
			// with a "flowChart" prefix.
			s = s.Replace("Points", "").Replace("Point", "");
			if (Defs.ContainsKey(s))
				return s;
			return Defs.ContainsKey("flowChart" + s) ? "flowChart" + s : null;
		}

		// Sets up the built-in guides for the bounds (width and height swapped for transposed shapes)
		// and evaluates "name=formula" guides separated by ';'. Adjust values stored on the shape win.
		void Evaluate(string guides, bool transposed)
		{
			// For transposed shapes the geometry is computed in a frame whose width is the bounds'
			// height, and Pt swaps the axes back.
			double w = transposed ? _bounds.Height : _bounds.Width, h = transposed ? _bounds.Width : _bounds.Height;
			double ss = Math.Min(w, h);
			_w = w;
			_h = h;
			// Angle constants are in 60000ths of a degree: cd2 = 10800000 is 180°, cd4 is 90°, and
			// 3cd4 is 270°.
			_g = new Dictionary<string, double>
			{
				["w"] = w, ["h"] = h, ["l"] = 0, ["t"] = 0, ["r"] = w, ["b"] = h, ["hc"] = w / 2, ["vc"] = h / 2,
				["ss"] = ss, ["ls"] = Math.Max(w, h), ["cd2"] = 10800000, ["cd4"] = 5400000, ["cd8"] = 2700000,
				["3cd4"] = 16200000, ["3cd8"] = 8100000, ["5cd8"] = 13500000, ["7cd8"] = 18900000
			};
			foreach (int d in new[] { 2, 3, 4, 5, 6, 8, 10, 12, 32 })
			{
				_g["wd" + d] = w / d;
				_g["hd" + d] = h / d;
			}
			foreach (int d in new[] { 2, 4, 6, 8, 16, 32 })
				_g["ssd" + d] = ss / d;
			// Guides are evaluated in order, so a formula can use only guides defined before it; a
			// later or unknown name reads as 0 through V.
			foreach (string guide in guides.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = guide.IndexOf('=');
				string name = guide.Substring(0, eq).Trim();
				string formula = guide.Substring(eq + 1);
				// An override replaces the formula text, not the value. For example, "val 30000"
				// reaches Formula's default branch and yields 30000. A blank override keeps the
				// preset's formula.
				if (name.StartsWith("adj") && _shapeGuide != null && _shapeGuide.TryGetValue(name, out string own) && !string.IsNullOrWhiteSpace(own))
					formula = own;
				_g[name] = Formula(formula);
			}
		}

		void Prepare(string[] def, bool transposed)
		{
			Evaluate(def[0], transposed);
			// For a "*star n" path list, "*star " is six characters, so Substring(6) leaves the
			// point count; StarGuides then adds the sx/sy/il/it/ir/ib guides.
			if (def[1].StartsWith("*star"))
				StarGuides(int.Parse(def[1].Substring(6)));
		}

		double V(string token)
		{
			// Numbers are parsed with the invariant culture so that "0.5" reads the same under
			// every locale.
			if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
				return value;
			return _g.TryGetValue(token, out value) ? value : 0;
		}

		double Formula(string formula)
		{
			// The first token is the operator and up to three operands follow; a single token is
			// taken as a plain value or guide name.
			string[] p = formula.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 1)
				return V(p[0]);
			double x = V(p[1]), y = p.Length > 2 ? V(p[2]) : 0, z = p.Length > 3 ? V(p[3]) : 0;
			switch (p[0])
			{
				case "*/": return z == 0 ? 0 : x * y / z;
				case "+-": return x + y - z;
				case "+/": return z == 0 ? 0 : (x + y) / z;
				// x > 0 selects y; zero or negative x selects z.
				case "?:": return x > 0 ? y : z;
				case "abs": return Math.Abs(x);
				// Returns an angle in 60000ths of a degree: at2 1 1 = π/4 / ToRad = 2700000 (45°).
				case "at2": return Math.Atan2(y, x) / ToRad;
				case "cat2": return x * Math.Cos(Math.Atan2(z, y));
				case "sat2": return x * Math.Sin(Math.Atan2(z, y));
				case "cos": return x * Math.Cos(y * ToRad);
				case "sin": return x * Math.Sin(y * ToRad);
				case "tan": return x * Math.Tan(y * ToRad);
				case "max": return Math.Max(x, y);
				case "min": return Math.Min(x, y);
				// Despite its name this is the Euclidean length: "mod 3 4 0" gives 5.
				case "mod": return Math.Sqrt(x * x + y * y + z * z);
				// Clamps y into [x, z]: "pin 0 70000 50000" gives 50000.
				case "pin": return y < x ? x : y > z ? z : y;
				// Negative arguments are clamped to 0, so no NaN enters the guides.
				case "sqrt": return Math.Sqrt(Math.Max(0, x));
				// Unknown operators, including "val", return the first operand.
				default: return x;
			}
		}

		#endregion

		#region Path building

		// Builds the figures of a preset. The path list section holds commands: M x y, L x y,
		// A wR hR stAng swAng, C x1 y1 x2 y2 x y, Q x1 y1 x y, Z (close), N (the next figure is a
		// stroke-only detail), P pw ph (later coordinates are in a pw x ph space; P 0 0 resets), G n (part).
		// "@base mode" reuses the path of another preset: mode 1 flips horizontally, 2 vertically,
		// 4 swaps the axes.
		List<Fig> Build(string name, int mode = 0)
		{
			// Field 0 holds the guides and field 1 holds the path list.
			string[] def = Defs[name].Split('|');
			if (def[1].StartsWith("@"))
			{
				string[] b = def[1].Substring(1).Split(' ');
				// Modes combine by XOR, so a horizontal flip inherited twice cancels out: 1 ^ 1 =
				// 0. The base preset's own guides are the ones evaluated.
				return Build(b[0], mode ^ int.Parse(b[1]));
			}
			_mode = mode;
			// Guides must be evaluated before the commands are read, because every coordinate
			// token is resolved through _g.
			Prepare(def, (mode & 4) != 0);
			_figs = new List<Fig>();
			_fig = null;
			// State from a previous Build on this instance is cleared so that one shape's scale,
			// part, detail flag or creases cannot leak into the next.
			_sx = _sy = 1;
			_part = 0;
			_detail = false;
			_creases.Clear();
			string[] p = def[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < p.Length;)
			{
				string cmd = p[i++];
				switch (cmd)
				{
					case "M":
						MoveTo(V(p[i]) * _sx, V(p[i + 1]) * _sy, _detail);
						// The N flag is consumed here, so only the figure started by this M is a
						// detail.
						_detail = false;
						i += 2;
						break;
					case "L":
						LineTo(V(p[i]) * _sx, V(p[i + 1]) * _sy);
						i += 2;
						break;
					case "A":
						// Radii are scaled by P, but the angles are taken as written.
						ArcTo(V(p[i]) * _sx, V(p[i + 1]) * _sy, V(p[i + 2]), V(p[i + 3]));
						i += 4;
						break;
					case "C":
						CurveTo(V(p[i]) * _sx, V(p[i + 1]) * _sy, V(p[i + 2]) * _sx, V(p[i + 3]) * _sy, V(p[i + 4]) * _sx, V(p[i + 5]) * _sy);
						i += 6;
						break;
					case "Q":
					{
						// _cur is in the evaluated frame, so the control-point arithmetic happens
						// before Pt maps anything to the page.
						double x0 = _cur.X, y0 = _cur.Y, qx = V(p[i]) * _sx, qy = V(p[i + 1]) * _sy, x = V(p[i + 2]) * _sx, y = V(p[i + 3]) * _sy;
						// Degree elevation: each cubic control point lies two thirds of the way
						// from an end point towards the quadratic control point, e.g. (0,0), Q
						// (30,60) to (90,0) gives C1 (20,40) and C2 (50,40).
						CurveTo(x0 + (qx - x0) * 2 / 3, y0 + (qy - y0) * 2 / 3, x + (qx - x) * 2 / 3, y + (qy - y) * 2 / 3, x, y);
						i += 4;
						break;
					}
					case "Z":
						if (_fig != null)
							_fig.Closed = true;
						break;
					case "N":
						_detail = true;
						break;
					case "K":
						// Remembers the arc drawn most recently; its crease is emitted after the
						// whole path list has been processed.
						_creases.Add(_lastArc);
						break;
					case "*star":
						Star((int)V(p[i++]));
						break;
					case "*sun":
						SunRays();
						break;
					case "*circularArrow":
						CircularArrow();
						break;
					case "G":
						_part = (int)V(p[i++]);
						break;
					case "P":
					{
						double pw = V(p[i]), ph = V(p[i + 1]);
						// E.g. "P 21600 21600" with _w = 200 gives _sx = 200 / 21600, so x = 10800
						// maps to 100; "P 0 0" restores a scale of 1.
						_sx = pw == 0 ? 1 : _w / pw;
						_sy = ph == 0 ? 1 : _h / ph;
						i += 2;
						break;
					}
				}
			}
			// A crease continues its arc by a quarter of the arc's sweep, as a detail line inside the shape.
			foreach (double[] c in _creases)
			{
				// c[4] is the arc's end parametric angle, so this is the point where the arc
				// stopped; the crease starts there as its own detail figure.
				MoveTo(c[0] + c[2] * Math.Cos(c[4]), c[1] + c[3] * Math.Sin(c[4]), true);
				EllipseArc(c[0], c[1], c[2], c[3], c[4], c[5] / 4);
			}
			return _figs;
		}

		// The last arc (centre, radii, end angle, sweep) and the crease lines that continue arcs inwards.
		double[] _lastArc;
		List<double[]> _creases = new List<double[]>();

		// Current point in the evaluated (untransformed) frame.
		PointF _cur;

		// Maps a point of the evaluated frame to page coordinates.
		PointF Pt(double x, double y)
		{
			// The swap comes first, so the flips that follow act on page axes with the bounds' own
			// width and height.
			if ((_mode & 4) != 0)
			{
				double s = x;
				x = y;
				y = s;
			}
			if ((_mode & 1) != 0)
				x = _bounds.Width - x;
			if ((_mode & 2) != 0)
				y = _bounds.Height - y;
			return new PointF((float)(_bounds.X + x), (float)(_bounds.Y + y));
		}

		void LineTo(double x, double y)
		{
			// Needs a figure started by MoveTo; LineTo and CurveTo always append to _fig.
			_fig.Segs.Add(new Seg { P = Pt(x, y) });
			// The untransformed point is kept for the next relative computation (Q controls, arc
			// centres).
			_cur = new PointF((float)x, (float)y);
		}

		void CurveTo(double x1, double y1, double x2, double y2, double x, double y)
		{
			_fig.Segs.Add(new Seg { Curve = true, C1 = Pt(x1, y1), C2 = Pt(x2, y2), P = Pt(x, y) });
			_cur = new PointF((float)x, (float)y);
		}

		// Arc on the ellipse of radii wR, hR that passes through the current point at the (visual)
		// angle stAng, sweeping swAng; angles in 60000ths of a degree, positive clockwise on the page.
		void ArcTo(double wR, double hR, double stAng, double swAng)
		{
			// A zero sweep, or two zero radii, draws nothing and leaves the current point and
			// _lastArc unchanged.
			if (swAng == 0 || wR == 0 && hR == 0)
				return;
			double a0 = stAng * ToRad, a1 = (stAng + swAng) * ToRad;
			// Converts the visual angle into the ellipse's parametric angle: for wR = 2, hR = 1
			// and 45°, t0 = atan2(1.414, 0.707) ≈ 63.4°. For a circle the two are equal.
			double t0 = Math.Atan2(wR * Math.Sin(a0), hR * Math.Cos(a0));
			double t1 = Math.Atan2(wR * Math.Sin(a1), hR * Math.Cos(a1));
			double dt = t1 - t0;
			// A sweep within one unit of 360° is drawn as a full turn, which the atan2 difference
			// (zero) could not express.
			if (Math.Abs(swAng) >= 21600000 - 1)
				dt = Math.Sign(swAng) * 2 * Math.PI;
			else if (swAng > 0)
			{
				// For a clockwise sweep dt is moved into (0, 2π]. E.g. a start of 90° and a sweep
				// of 180° on a circle give t1 − t0 = −π, which becomes π.
				while (dt <= 0)
					dt += 2 * Math.PI;
				while (dt > 2 * Math.PI)
					dt -= 2 * Math.PI;
			}
			else
			{
				// The counter-clockwise case mirrors this, moving dt into [−2π, 0).
				while (dt >= 0)
					dt -= 2 * Math.PI;
				while (dt < -2 * Math.PI)
					dt += 2 * Math.PI;
			}
			// The current point lies on the ellipse at t0, so the centre is found by stepping back
			// along the radius.
			double cx = _cur.X - wR * Math.Cos(t0), cy = _cur.Y - hR * Math.Sin(t0);
			EllipseArc(cx, cy, wR, hR, t0, dt);
			// Stored for the K command: centre, radii, end angle and sweep.
			_lastArc = new[] { cx, cy, wR, hR, t0 + dt, dt };
		}

		// Appends the arc of parametric angles t0 .. t0 + dt (radians) of the ellipse centred at
		// (cx, cy) as cubic curves.
		void EllipseArc(double cx, double cy, double rx, double ry, double t0, double dt)
		{
			// Each cubic spans at most 90°; the small tolerance keeps an exact 90° sweep at one
			// piece instead of two. A sweep of π gives n = 2.
			int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(dt) / (Math.PI / 2) - 1e-9));
			// k = 4/3·tan(d/4) is the standard tangent length for approximating an elliptical arc
			// of angle d with a single cubic.
			double d = dt / n, k = 4.0 / 3 * Math.Tan(d / 4);
			for (int i = 0; i < n; i++)
			{
				double a = t0 + d * i, b = a + d;
				double ca = Math.Cos(a), sa = Math.Sin(a), cb = Math.Cos(b), sb = Math.Sin(b);
				// The control points lie along the ellipse's tangents at a and b, scaled by k and
				// by each axis radius.
				CurveTo(cx + rx * (ca - k * sa), cy + ry * (sa + k * ca), cx + rx * (cb + k * sb), cy + ry * (sb - k * cb), cx + rx * cb, cy + ry * sb);
			}
		}

		// Starts a new figure at (x, y) of the evaluated frame (for shapes finished in code).
		void MoveTo(double x, double y, bool detail = false)
		{
			// The figure takes the current group, so G must come before the M that starts the
			// figures it should cover.
			_fig = new Fig { Start = Pt(x, y), Detail = detail, Part = _part };
			_cur = new PointF((float)x, (float)y);
			_figs.Add(_fig);
		}

		static PdfPath ToPdf(List<Fig> figs, Predicate<Fig> take = null)
		{
			PdfPath path = new PdfPath();
			bool first = true;
			foreach (Fig fig in figs)
			{
				// Figures that have only a starting point are skipped; a predicate, when given,
				// keeps only the figures it accepts.
				if (fig.Segs.Count == 0 || take != null && !take(fig))
					continue;
				// A new figure is started only between emitted figures, so the path never begins
				// with an empty figure.
				if (!first)
					path.StartFigure();
				first = false;
				PointF cur = fig.Start;
				List<Seg> segs = new List<Seg>(fig.Segs);
				if (fig.Detail)
				{
					// A closed detail first gets its closing edge, so that the backward pass
					// retraces it too.
					if (fig.Closed)
						segs.Add(new Seg { P = fig.Start });
					PointF from = fig.Start;
					List<Seg> back = new List<Seg>();
					foreach (Seg s in segs)
					{
						// Each segment is reversed by swapping its control points and ending at
						// its former start. A line A→B followed by a curve B→C yields the tail C→B
						// (with C2, C1) and then B→A.
						back.Insert(0, new Seg { Curve = s.Curve, C1 = s.C2, C2 = s.C1, P = from });
						from = s.P;
					}
					segs.AddRange(back);
				}
				foreach (Seg s in segs)
				{
					if (s.Curve)
						path.AddBeziers(new PointF[] { cur, s.C1, s.C2, s.P });
					else
						path.AddLine(cur, s.P);
					cur = s.P;
				}
				// Detail figures end where they began, so closing them adds nothing but keeps the next figure apart.
				if (fig.Closed || fig.Detail)
					path.CloseFigure();
			}
			return path;
		}

		// GDI-style path of straight lines (curves flattened).
		static Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath ToGdi(List<Fig> figs)
		{
			Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath path = new Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath();
			foreach (Fig fig in figs)
			{
				PointF cur = fig.Start;
				foreach (Seg s in fig.Segs)
				{
					// Closed and Detail are not consulted here, so only the listed segments become
					// lines.
					if (!s.Curve)
						path.AddLine(cur.X, cur.Y, s.P.X, s.P.Y);
					else
					{
						PointF prev = cur;
						// Each cubic is sampled at 16 even parameter steps with the Bernstein form
						// and joined by straight lines.
						for (int i = 1; i <= 16; i++)
						{
							float t = i / 16f, u = 1 - t;
							PointF q = new PointF(u * u * u * cur.X + 3 * u * u * t * s.C1.X + 3 * u * t * t * s.C2.X + t * t * t * s.P.X,
								u * u * u * cur.Y + 3 * u * u * t * s.C1.Y + 3 * u * t * t * s.C2.Y + t * t * t * s.P.Y);
							path.AddLine(prev.X, prev.Y, q.X, q.Y);
							prev = q;
						}
					}
					cur = s.P;
				}
			}
			return path;
		}

		/// <summary>
		/// Builds the named preset and converts every figure into a single PDF path.
		/// </summary>
		PdfPath Pdf(string name, int mode = 0) => ToPdf(Build(name, mode));

		#endregion

		#region Shapes

		/// <summary>
		/// Each accessor names the preset definition for one shape type; the bounds and adjust
		/// overrides given to the constructor decide the geometry.
		/// </summary>
		internal PdfPath GetRoundedRectanglePath() => Pdf("roundRect");
		internal PdfPath GetSnipSingleCornerRectanglePath() => Pdf("snip1Rect");
		internal PdfPath GetSnipSameSideCornerRectanglePath() => Pdf("snip2SameRect");
		internal PdfPath GetSnipDiagonalCornerRectanglePath() => Pdf("snip2DiagRect");
		internal PdfPath GetSnipAndRoundSingleCornerRectanglePath() => Pdf("snipRoundRect");
		internal PdfPath GetRoundSingleCornerRectanglePath() => Pdf("round1Rect");
		internal PdfPath GetRoundSameSideCornerRectanglePath() => Pdf("round2SameRect");
		internal PdfPath GetRoundDiagonalCornerRectanglePath() => Pdf("round2DiagRect");
		internal PdfPath GetBentConnectorPath() => Pdf("bentConnector3");
		internal PdfPath GetBentConnector2Path() => Pdf("bentConnector2");
		internal PdfPath GetBentConnector4Path() => Pdf("bentConnector4");
		internal PdfPath GetBentConnector5Path() => Pdf("bentConnector5");
		internal PdfPath GetCurvedConnectorPath() => Pdf("curvedConnector3");
		internal PdfPath GetCurvedConnector2Path() => Pdf("curvedConnector2");
		internal PdfPath GetCurvedConnector4Path() => Pdf("curvedConnector4");
		internal PdfPath GetCurvedConnector5Path() => Pdf("curvedConnector5");
		internal PdfPath GetTrianglePath() => Pdf("triangle");
		internal PdfPath GetParallelogramPath() => Pdf("parallelogram");
		internal PdfPath GetTrapezoidPath() => Pdf("trapezoid");
		internal PdfPath GetRegularPentagonPath() => Pdf("pentagon");
		internal PdfPath GetHexagonPath() => Pdf("hexagon");
		internal PdfPath GetHeptagonPath() => Pdf("heptagon");
		internal PdfPath GetOctagonPath() => Pdf("octagon");
		internal PdfPath GetDecagonPath() => Pdf("decagon");
		internal PdfPath GetDodecagonPath() => Pdf("dodecagon");
		internal PdfPath GetPiePath() => Pdf("pie");
		internal PdfPath GetChordPath() => Pdf("chord");
		internal PdfPath GetTearDropPath() => Pdf("teardrop");
		internal PdfPath GetFramePath() => Pdf("frame");
		internal PdfPath GetHalfFramePath() => Pdf("halfFrame");
		internal PdfPath GetL_ShapePath() => Pdf("corner");
		internal PdfPath GetDiagonalStripePath() => Pdf("diagStripe");
		internal PdfPath GetCrossPath() => Pdf("plus");
		internal PdfPath GetPlaquePath() => Pdf("plaque");
		internal PdfPath GetCanPath() => Pdf("can");
		internal PdfPath GetCubePath() => Pdf("cube");
		internal PdfPath GetBevelPath() => Pdf("bevel");
		internal PdfPath GetDonutPath() => Pdf("donut");
		internal PdfPath GetNoSymbolPath() => Pdf("noSmoking");
		internal PdfPath GetBlockArcPath() => Pdf("blockArc");
		internal PdfPath GetFoldedCornerPath() => Pdf("foldedCorner");
		internal PdfPath GetHeartPath() => Pdf("heart");
		internal PdfPath GetLightningBoltPath() => Pdf("lightningBolt");
		internal PdfPath GetMoonPath() => Pdf("moon");
		internal PdfPath GetCloudPath() => Pdf("cloud");
		internal PdfPath GetDoubleBracketPath() => Pdf("bracketPair");
		internal PdfPath GetDoubleBracePath() => Pdf("bracePair");
		internal PdfPath GetLeftBracketPath() => Pdf("leftBracket");
		internal PdfPath GetRightBracketPath() => Pdf("rightBracket");
		internal PdfPath GetLeftBracePath() => Pdf("leftBrace");
		internal PdfPath GetRightBracePath() => Pdf("rightBrace");
		internal PdfPath GetRightArrowPath() => Pdf("rightArrow");
		internal PdfPath GetLeftArrowPath() => Pdf("leftArrow");
		internal PdfPath GetUpArrowPath() => Pdf("upArrow");
		internal PdfPath GetDownArrowPath() => Pdf("downArrow");
		internal PdfPath GetLeftRightArrowPath() => Pdf("leftRightArrow");
		internal PdfPath GetUpDownArrowPath() => Pdf("upDownArrow");
		internal PdfPath GetQuadArrowPath() => Pdf("quadArrow");
		internal PdfPath GetBentArrowPath() => Pdf("bentArrow");
		internal PdfPath GetLeftRightUpArrowPath() => Pdf("leftRightUpArrow");
		internal PdfPath GetUTrunArrowPath() => Pdf("uturnArrow");
		internal PdfPath GetLeftUpArrowPath() => Pdf("leftUpArrow");
		internal PdfPath GetBentUpArrowPath() => Pdf("bentUpArrow");
		internal PdfPath GetCurvedRightArrowPath() => Pdf("curvedRightArrow");
		internal PdfPath GetCurvedLeftArrowPath() => Pdf("curvedLeftArrow");
		internal PdfPath GetCurvedDownArrowPath() => Pdf("curvedDownArrow");
		internal PdfPath GetCurvedUpArrowPath() => Pdf("curvedUpArrow");
		internal PdfPath GetStripedRightArrowPath() => Pdf("stripedRightArrow");
		internal PdfPath GetNotchedRightArrowPath() => Pdf("notchedRightArrow");
		internal PdfPath GetPentagonPath() => Pdf("homePlate");
		internal PdfPath GetChevronPath() => Pdf("chevron");
		internal PdfPath GetRightArrowCalloutPath() => Pdf("rightArrowCallout");
		internal PdfPath GetDownArrowCalloutPath() => Pdf("downArrowCallout");
		internal PdfPath GetLeftArrowCalloutPath() => Pdf("leftArrowCallout");
		internal PdfPath GetUpArrowCalloutPath() => Pdf("upArrowCallout");
		internal PdfPath GetLeftRightArrowCalloutPath() => Pdf("leftRightArrowCallout");
		internal PdfPath GetQuadArrowCalloutPath() => Pdf("quadArrowCallout");
		internal PdfPath GetMathPlusPath() => Pdf("mathPlus");
		internal PdfPath GetMathMinusPath() => Pdf("mathMinus");
		internal PdfPath GetMathMultiplyPath() => Pdf("mathMultiply");
		internal PdfPath GetMathDivisionPath() => Pdf("mathDivide");
		internal PdfPath GetMathEqualPath() => Pdf("mathEqual");
		internal PdfPath GetMathNotEqualPath() => Pdf("mathNotEqual");
		internal PdfPath GetFlowChartAlternateProcessPath() => Pdf("flowChartAlternateProcess");
		internal PdfPath GetFlowChartPredefinedProcessPath() => Pdf("flowChartPredefinedProcess");
		internal PdfPath GetFlowChartInternalStoragePath() => Pdf("flowChartInternalStorage");
		internal PdfPath GetFlowChartDocumentPath() => Pdf("flowChartDocument");
		internal PdfPath GetFlowChartMultiDocumentPath() => Pdf("flowChartMultidocument");
		internal PdfPath GetFlowChartPreparationPath() => Pdf("flowChartPreparation");
		internal PdfPath GetFlowChartManualInputPath() => Pdf("flowChartManualInput");
		internal PdfPath GetFlowChartManualOperationPath() => Pdf("flowChartManualOperation");
		internal PdfPath GetFlowChartConnectorPath() => Pdf("flowChartConnector");
		internal PdfPath GetFlowChartOffPageConnectorPath() => Pdf("flowChartOffpageConnector");
		internal PdfPath GetFlowChartCardPath() => Pdf("flowChartPunchedCard");
		internal PdfPath GetFlowChartTerminatorPath() => Pdf("flowChartTerminator");
		internal PdfPath GetFlowChartPunchedTapePath() => Pdf("flowChartPunchedTape");
		internal PdfPath GetFlowChartSummingJunctionPath() => Pdf("flowChartSummingJunction");
		internal PdfPath GetFlowChartOrPath() => Pdf("flowChartOr");
		internal PdfPath GetFlowChartCollatePath() => Pdf("flowChartCollate");
		internal PdfPath GetFlowChartSortPath() => Pdf("flowChartSort");
		internal PdfPath GetFlowChartExtractPath() => Pdf("flowChartExtract");
		internal PdfPath GetFlowChartMergePath() => Pdf("flowChartMerge");
		internal PdfPath GetFlowChartOnlineStoragePath() => Pdf("flowChartOnlineStorage");
		internal PdfPath GetFlowChartDelayPath() => Pdf("flowChartDelay");
		internal PdfPath GetFlowChartSequentialAccessStoragePath() => Pdf("flowChartMagneticTape");
		internal PdfPath GetFlowChartMagneticDiskPath() => Pdf("flowChartMagneticDisk");
		internal PdfPath GetFlowChartDirectAccessStoragePath() => Pdf("flowChartMagneticDrum");
		internal PdfPath GetFlowChartDisplayPath() => Pdf("flowChartDisplay");
		internal PdfPath GetRectangularCalloutPath() => Pdf("wedgeRectCallout");
		internal PdfPath GetRoundedRectangularCalloutPath() => Pdf("wedgeRoundRectCallout");
		internal PdfPath GetOvalCalloutPath() => Pdf("wedgeEllipseCallout");
		internal PdfPath GetCloudCalloutPath() => Pdf("cloudCallout");
		internal PdfPath GetLineCallout1Path() => Pdf("borderCallout1");
		internal PdfPath GetLineCallout2Path() => Pdf("borderCallout2");
		internal PdfPath GetLineCallout3Path() => Pdf("borderCallout3");
		internal PdfPath GetLineCallout1AccentBarPath() => Pdf("accentCallout1");
		internal PdfPath GetLineCallout2AccentBarPath() => Pdf("accentCallout2");
		internal PdfPath GetLineCallout3AccentBarPath() => Pdf("accentCallout3");
		internal PdfPath GetExplosion1() => Pdf("irregularSeal1");
		internal PdfPath GetExplosion2() => Pdf("irregularSeal2");
		internal PdfPath GetStar4Point() => Pdf("star4");
		internal PdfPath GetStar5Point() => Pdf("star5");
		internal PdfPath GetStar6Point() => Pdf("star6");
		internal PdfPath GetStar7Point() => Pdf("star7");
		internal PdfPath GetStar8Point() => Pdf("star8");
		internal PdfPath GetStar10Point() => Pdf("star10");
		internal PdfPath GetStar12Point() => Pdf("star12");
		internal PdfPath GetStar16Point() => Pdf("star16");
		internal PdfPath GetStar24Point() => Pdf("star24");
		internal PdfPath GetStar32Point() => Pdf("star32");
		internal PdfPath GetUpRibbon() => Pdf("ribbon2");
		internal PdfPath GetDownRibbon() => Pdf("ribbon");
		internal PdfPath GetCurvedUpRibbon() => Pdf("ellipseRibbon2");
		internal PdfPath GetCurvedDownRibbon() => Pdf("ellipseRibbon");
		internal PdfPath GetWave() => Pdf("wave");
		internal PdfPath GetDoubleWave() => Pdf("doubleWave");
		/// <summary>
		/// Connector outlines are also offered as flattened GDI-style paths, built fresh from the
		/// same presets.
		/// </summary>
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDIBentConnectorPath() => ToGdi(Build("bentConnector3"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDIBentConnector2Path() => ToGdi(Build("bentConnector2"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDIBentConnector4Path() => ToGdi(Build("bentConnector4"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDIBentConnector5Path() => ToGdi(Build("bentConnector5"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDICurvedConnectorPath() => ToGdi(Build("curvedConnector3"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDICurvedConnector2Path() => ToGdi(Build("curvedConnector2"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDICurvedConnector4Path() => ToGdi(Build("curvedConnector4"));
		internal Syncfusion.Drawing.SkiaSharpHelper.GraphicsPath GetGDICurvedConnector5Path() => ToGdi(Build("curvedConnector5"));

		/// <summary>
		/// The sun's path list uses the *sun command, which draws its rays with SunRays.
		/// </summary>
		internal PdfPath GetSunPath() => Pdf("sun");

		/// <summary>
		/// The *circularArrow command builds this outline in code from the adj guides.
		/// </summary>
		internal PdfPath GetCircularArrowPath() => Pdf("circularArrow");

		/// <summary>
		/// The autoTag argument does not change the result.
		/// </summary>
		internal PdfPath GetVerticalScroll(bool autoTag) => Pdf("verticalScroll");

		/// <summary>[0] the arc line to stroke, [1] the pie between the arc and the centre to fill.</summary>
		internal PdfPath[] GetArcPath()
		{
			// Part 0 holds the arc stroke and part 1 holds the filled pie; the figures are built
			// once and split by their group.
			List<Fig> figs = Build("arc");
			return new PdfPath[] { ToPdf(figs, f => f.Part == 0), ToPdf(figs, f => f.Part == 1) };
		}

		/// <summary>Face and smile; with <paramref name="isDarker"/> the eyes (drawn darker) and an empty part.</summary>
		internal PdfPath[] GetSmileyFacePath(bool isDarker)
		{
			// Groups decide the split: part 1 is the eyes, part 0 the face and part 2 the smile.
			List<Fig> figs = Build("smileyFace");
			if (isDarker)
				return new PdfPath[] { ToPdf(figs, f => f.Part == 1), new PdfPath() };
			return new PdfPath[] { ToPdf(figs, f => f.Part == 0), ToPdf(figs, f => f.Part == 2) };
		}

		/// <summary>The scroll's body and, as a second part, its curl lines.</summary>
		internal PdfPath[] GetHorizontalScroll()
		{
			List<Fig> figs = Build("horizontalScroll");
			// The split is by the Detail flag: the body holds the normal figures and the second
			// path holds the curl marks.
			return new PdfPath[] { ToPdf(figs, f => !f.Detail), ToPdf(figs, f => f.Detail) };
		}

		// Vertices of an n-pointed star, outer and inner alternating, starting at the top.
		List<PointF> StarVertices(int n)
		{
			// The adj guide is clamped to [0, 50000], and the inner radius is adj / 50000 of the
			// outer one. Evaluation needs an adj guide, because the lookup throws without one.
			double a = Math.Max(0, Math.Min(50000, _g["adj"]));
			double hf = _g.TryGetValue("hf", out double f) ? f : 100000, vf = _g.TryGetValue("vf", out f) ? f : 100000;
			// hf and vf scale the radii in 1/100000 units, so the default of 100000 means full
			// half-size.
			double rx = _w / 2 * hf / 100000, ry = _h / 2 * vf / 100000, cy = _h / 2 * vf / 100000;
			List<PointF> pts = new List<PointF>();
			for (int i = 0; i < 2 * n; i++)
			{
				// Vertices are π/n apart starting at −90° (the top), even ones outer and odd ones
				// inner. For n = 5 and adj = 25000 there are 10 vertices 36° apart, and the inner
				// ones sit at half radius.
				double ang = -Math.PI / 2 + i * Math.PI / n, k = i % 2 == 0 ? 1 : a / 50000;
				pts.Add(new PointF((float)(_w / 2 + rx * k * Math.Cos(ang)), (float)(cy + ry * k * Math.Sin(ang))));
			}
			return pts;
		}

		// Text-area guides of a star: the distinct x (sx1, ...) and y (sy1, ...) values of its inner
		// vertices off the centre lines, ascending, and il, it, ir, ib at 45 degrees on the inner ellipse.
		void StarGuides(int n)
		{
			List<PointF> pts = StarVertices(n);
			double a = Math.Max(0, Math.Min(50000, _g["adj"]));
			double hf = _g.TryGetValue("hf", out double f) ? f : 100000, vf = _g.TryGetValue("vf", out f) ? f : 100000;
			// idx and idy are the inner radii times √0.5, the offsets of a point at 45° on the
			// inner ellipse.
			double cx = _w / 2, cy = _h / 2 * vf / 100000, idx = _w / 2 * hf / 100000 * a / 50000 * Math.Sqrt(0.5), idy = _h / 2 * vf / 100000 * a / 50000 * Math.Sqrt(0.5);
			List<double> xs = new List<double>(), ys = new List<double>();
			for (int i = 1; i < pts.Count; i += 2)
			{
				// Only odd indices, the inner vertices, are considered; a value within 0.01 of the
				// centre line or of one already kept is skipped.
				if (Math.Abs(pts[i].X - cx) > 0.01 && !xs.Exists(v => Math.Abs(v - pts[i].X) < 0.01))
					xs.Add(pts[i].X);
				if (Math.Abs(pts[i].Y - cy) > 0.01 && !ys.Exists(v => Math.Abs(v - pts[i].Y) < 0.01))
					ys.Add(pts[i].Y);
			}
			xs.Sort();
			ys.Sort();
			for (int i = 0; i < xs.Count; i++)
				_g["sx" + (i + 1)] = xs[i];
			for (int i = 0; i < ys.Count; i++)
				_g["sy" + (i + 1)] = ys[i];
			_g["il"] = cx - idx;
			_g["ir"] = cx + idx;
			_g["it"] = cy - idy;
			_g["ib"] = cy + idy;
		}

		void Star(int n)
		{
			List<PointF> pts = StarVertices(n);
			MoveTo(pts[0].X, pts[0].Y);
			for (int i = 1; i < pts.Count; i++)
				LineTo(pts[i].X, pts[i].Y);
			// Closing adds the edge from the last inner vertex back to the top point.
			_fig.Closed = true;
		}

		// Eight triangular rays around the sun's disc (guides cw, chh: the disc's radii).
		void SunRays()
		{
			// The ray base lies 30% of the way from the disc radius (cw, chh) out to the
			// half-size, and each tip touches the bounds.
			double cx = _w / 2, cy = _h / 2, rx = _g["cw"] + (_w / 2 - _g["cw"]) * 0.3, ry = _g["chh"] + (_h / 2 - _g["chh"]) * 0.3;
			// Each base corner is π/18 (10°) either side of the ray's axis, and the eight axes are
			// 45° apart.
			double d = Math.PI / 18;
			for (int k = 0; k < 8; k++)
			{
				double ang = k * Math.PI / 4;
				MoveTo(cx + _w / 2 * Math.Cos(ang), cy + _h / 2 * Math.Sin(ang));
				LineTo(cx + rx * Math.Cos(ang + d), cy + ry * Math.Sin(ang + d));
				LineTo(cx + rx * Math.Cos(ang - d), cy + ry * Math.Sin(ang - d));
				_fig.Closed = true;
			}
		}

		// A curved band along the ellipse from adj4 clockwise to adj3 ending in an arrowhead that is
		// adj2 long (angles), band thickness adj1 and arrowhead half width adj5 (of the shorter side).
		void CircularArrow()
		{
			double ss = Math.Min(_w, _h);
			// Thickness is clamped to [0, 25%] of the shorter side. The head half-width is never
			// less than half the thickness, so the head is at least as wide as the band.
			double th = ss * Math.Max(0, Math.Min(25000, _g["adj1"])) / 100000, aw = Math.Max(th / 2, ss * Math.Max(0, Math.Min(25000, _g["adj5"])) / 100000);
			double st = _g["adj4"] * ToRad, en = _g["adj3"] * ToRad, head = _g["adj2"] * ToRad;
			double sw = en - st;
			// The sweep from adj4 to adj3 is moved into (0, 2π]; the head may take at most 90% of
			// it, so some band always remains.
			while (sw <= 0)
				sw += 2 * Math.PI;
			while (sw > 2 * Math.PI)
				sw -= 2 * Math.PI;
			head = Math.Min(head, sw * 0.9);
			// The centre-line radii are shrunk by aw so that the outer barb just reaches the
			// bounds; hb is the angle where the head begins.
			double hb = st + sw - head, cx = _w / 2, cy = _h / 2, rx = _w / 2 - aw, ry = _h / 2 - aw;
			// Traces the outer edge forward, out to the outer barb, on to the tip on the centre
			// line at the end angle, back through the inner barb to the inner edge, and along the
			// inner edge back to the start angle.
			MoveTo(cx + (rx + th / 2) * Math.Cos(st), cy + (ry + th / 2) * Math.Sin(st));
			EllipseArc(cx, cy, rx + th / 2, ry + th / 2, st, sw - head);
			LineTo(cx + (rx + aw) * Math.Cos(hb), cy + (ry + aw) * Math.Sin(hb));
			LineTo(cx + rx * Math.Cos(st + sw), cy + ry * Math.Sin(st + sw));
			LineTo(cx + (rx - aw) * Math.Cos(hb), cy + (ry - aw) * Math.Sin(hb));
			LineTo(cx + (rx - th / 2) * Math.Cos(hb), cy + (ry - th / 2) * Math.Sin(hb));
			EllipseArc(cx, cy, rx - th / 2, ry - th / 2, hb, -(sw - head));
			_fig.Closed = true;
		}

		#endregion
	}
}
