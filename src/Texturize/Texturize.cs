using System;
using System.Collections.Generic;
using System.Linq;
using CamBam.UI;
using CamBam.CAD;
using System.Windows.Forms;
using CamBam.Geom;
using System.Drawing;
using Region = CamBam.CAD.Region;

namespace Texturize
{
	public class Texturize
	{
		public const double PiDiv180 = Math.PI / 180d;

		/// <summary>
		/// Static menu item for the texture generation tool
		/// </summary>
		static ToolStripMenuItem mnuTexture;

		/// <summary>
		/// Reference to the CamBam UI
		/// </summary>
		static CamBamUI UI;

		/// <summary>
		/// Properties for this plugin
		/// </summary>
		static TexturizeProperties Props = new TexturizeProperties();

		/// <summary>
		/// Random number generator attached to this plugin
		/// </summary>
		static Random Rnd = new Random();

		/// <summary>
		/// The length of each texture segment along X, taken from the settings
		/// </summary>
		static double SegmentLength;

		#region Plugin initialization
		static Texturize()
		{
			// Initialize the menu item
			mnuTexture = new ToolStripMenuItem();
			mnuTexture.Text = Localization.Get("Texturize.Texturize");
			mnuTexture.ShortcutKeys = Keys.Control | Keys.Shift | Keys.T;
			mnuTexture.ShowShortcutKeys = true;
		}

		/// <summary>
		/// Initializes the plugin with the CamBam UI context
		/// </summary>
		/// <param name="ui"></param>
		public static void InitPlugin(CamBamUI ui)
		{
			UI = ui;
			mnuTexture.Click += new EventHandler(mnuTexture_Click);

			// Location to the menu item
			ToolStripMenuItem menu = MenuPositionToItem(Props.MenuPosition);
			// Inserting at Count appends the item at the end of the chosen menu.
			menu.DropDownItems.Insert(menu.DropDownItems.Count, mnuTexture);
		}

		private static ToolStripMenuItem MenuPositionToItem(TexturizeProperties.MenuPositions menuPosition)
		{
			switch (menuPosition)
			{
				case TexturizeProperties.MenuPositions.File:
					return UI.Menus.mnuFile;
				case TexturizeProperties.MenuPositions.Edit:
					return UI.Menus.mnuEdit;
				case TexturizeProperties.MenuPositions.Draw:
					return UI.Menus.mnuDraw;
				case TexturizeProperties.MenuPositions.View:
					return UI.Menus.mnuView;
				case TexturizeProperties.MenuPositions.Machining:
					return UI.Menus.mnuMachining;
				case TexturizeProperties.MenuPositions.Script:
					return UI.Menus.mnuScript;
				case TexturizeProperties.MenuPositions.Plugins:
					return UI.Menus.mnuPlugins;
				case TexturizeProperties.MenuPositions.Tools:
					return UI.Menus.mnuTools;
				case TexturizeProperties.MenuPositions.Help:
					return UI.Menus.mnuHelp;
				default:
					return UI.Menus.mnuDraw;
			}
		}
		#endregion
		
		#region Interface operations
		private static void mnuTexture_Click(object sender, EventArgs e)
		{
			// Generate a texture on the shapes selected
			try
			{
				bool toolpathSelected = false;
				object[] selected = UI.ActiveView.SelectedEntities;

				foreach (object entity in selected)
				{
					Region region = entity as Region;
					Polyline polyline = entity as Polyline;
					MText text = entity as MText;

					if (region != null)
						toolpathSelected = true;

					if (polyline != null && polyline.Closed && polyline.Points.Count > 2)
						toolpathSelected = true;

					if (text != null)
						toolpathSelected = true;
				}

				// Captured before the dialog so a changed menu position can move the item
				// afterwards, even if nothing usable is selected.
				TexturizeProperties.MenuPositions oldPosition = Props.MenuPosition;

				// Cancelling the dialog discards both the move and the generation.
				if (Props.ShowDialog() != DialogResult.OK)
					return;

				// Move the menu item if its position was changed
				if (oldPosition != Props.MenuPosition)
				{
					ToolStripMenuItem oldMenu = MenuPositionToItem(oldPosition);
					ToolStripMenuItem newMenu = MenuPositionToItem(Props.MenuPosition);
					oldMenu.DropDownItems.Remove(mnuTexture);
					newMenu.DropDownItems.Insert(newMenu.DropDownItems.Count, mnuTexture);
				}

				if (toolpathSelected)
				{
					GenerateTexture();
				}
				else
				{
					MessageBox.Show(Localization.Get("Texturize.NoToolpath"),
						Localization.Get("Texturize.NoToolpath.Caption"));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Localization.Get("Texturize.Error") + ex.Message, Localization.Get("Texturize.Error.Caption"));
			}
		}
		#endregion

		#region Generate Texture
		private static void GenerateTexture()
		{
			List<Polyline> polylines = new List<Polyline>();
			List<Polyline> extras = new List<Polyline>();

			Point3F min = new Point3F(double.MaxValue, double.MaxValue, double.MaxValue);
			Point3F max = new Point3F(double.MinValue, double.MinValue, double.MinValue);

			// Get all polylines (outlines plus inner areas) of the selection
			object[] shapes = GetAllPolylines();

			// Compute bounds of the selection
			GetBounds(shapes, ref min, ref max);

			// A zero segment size makes each raw segment as long as the selection's right edge
			// coordinate, so each row starts with a segment reaching past the bounds; where that
			// edge is not right of zero, as long as the selection is wide. The comparison against
			// double.Epsilon only matches an exact zero.
			if (Math.Abs(Props.SegmentSize - 0d) < double.Epsilon)
				SegmentLength = max.X > 0d ? max.X : max.X - min.X;
			else
				SegmentLength = Props.SegmentSize;

			// Rows that do not advance would never end, so this is reported before anything is added
			if (Props.FillStepover <= 0d)
				throw new ArgumentOutOfRangeException("FillStepover");

			// Replace the shapes by their margin offsets
			if (Math.Abs(Props.FillMargin - 0d) > double.Epsilon)
				shapes = createMargins(Props.FillMargin, shapes);

			// Lay out the raw segments over the bounding rectangle
			for (double y = min.Y + Props.FillMargin; y <= max.Y - Props.FillMargin; y += Props.FillStepover)
			{
				for (double x = min.X; x < max.X; x += SegmentLength)
				{
					createSegment(x, y, extras);

					if (Props.DoubleXDensity)
					{
						// The extra row is shifted half a segment right and half a stepover up,
						// giving a staggered pattern; on the first column one more is added half a
						// segment to the left so the left edge is also covered.
						createSegment(x + SegmentLength / 2d, y + Props.FillStepover / 2d, extras);

						if (Math.Abs(x - min.X) < double.Epsilon)
							createSegment(x - SegmentLength / 2d, y + Props.FillStepover / 2d, extras);
					}
				}
			}

			// Clip each segment against the shapes
			foreach (Polyline segment in extras)
			{
				Point3F start = segment.Points[0].Point;
				Point3F end = segment.Points[1].Point;

				List<Point3F> crossings = new List<Point3F>();
				Line2F line = new Line2F(start.X, start.Y, end.X, end.Y);

				foreach (object shape in shapes)
				{
					Region region = shape as Region;
					Polyline polyline = shape as Polyline;

					if (region != null)
					{
						addIntersectionPoints(line, region.OutlineCurve, crossings);

						foreach (Polyline hole in region.HoleCurves)
							addIntersectionPoints(line, hole, crossings);
					}

					if (polyline != null && polyline.Closed && polyline.Points.Count > 2)
						addIntersectionPoints(line, polyline, crossings);
				}

				Point3F mid = midpoint(start, end);

				if (crossings.Count == 0)
				{
					// With no crossings the whole segment is on one side of every boundary, so one
					// midpoint test decides it.
					if (isInsideAPolyline(mid, min.X, max.X, shapes))
						createTexturedLine(segment, polylines);

					continue;
				}

				// Crossings are ordered by X only, which assumes the raw segment is close to
				// horizontal, as createSegment makes it; each sub-piece between consecutive
				// crossings is kept only if its midpoint tests inside.
				crossings.Sort(ComparePointX);

				foreach (Point3F crossing in crossings)
				{
					// Skips zero-length pieces when a crossing coincides with the current start,
					// such as a duplicate crossing where two shapes touch.
					if (Math.Abs(start.X - crossing.X) > double.Epsilon || Math.Abs(start.Y - crossing.Y) > double.Epsilon)
					{
						mid = midpoint(start, crossing);

						if (isInsideAPolyline(mid, min.X, max.X, shapes))
						{
							Polyline piece = new Polyline();
							piece.Add(start);
							piece.Add(crossing);
							createTexturedLine(piece, polylines);
						}
					}

					start = crossing;
				}

				if (Math.Abs(start.X - end.X) > double.Epsilon || Math.Abs(start.Y - end.Y) > double.Epsilon)
				{
					mid = midpoint(start, end);

					if (isInsideAPolyline(mid, min.X, max.X, shapes))
					{
						Polyline piece = new Polyline();
						piece.Add(start);
						piece.Add(end);
						createTexturedLine(piece, polylines);
					}
				}
			}

			UI.ActiveView.CADFile.Add(polylines, UI.ActiveView.CADFile.ActiveLayer);

			// Refresh view
			UI.ActiveView.RefreshView();
		}

		private static object[] GetAllPolylines()
		{
			List<object> all_polylines = new List<object>();
			object[] selected = UI.ActiveView.SelectedEntities;

			foreach (object entity in selected)
			{
				Region region = entity as Region;
				IToPolylines poly = entity as IToPolylines;

				// Add the outline and each inner area
				if (region != null)
				{
					all_polylines.Add(GetTransformedPolyline(region.OutlineCurve));

					foreach (Polyline hole in region.HoleCurves)
						all_polylines.Add(GetTransformedPolyline(hole));
				}

				// Convert the entity to an array of polylines
				if (poly != null)
				{
					// A region that also converts to polylines is added twice, once through its
					// curves and once through this conversion.
					Polyline[] p_to_add = poly.ConvertToPolylines(true);

					foreach (Polyline p_f in p_to_add)
					{
						all_polylines.Add(p_f);
					}
				}
			}

			return all_polylines.ToArray();
		}

		/// <summary>
		/// Returns the polyline with its transformation applied, or null if it can't be applied
		/// </summary>
		private static Polyline GetTransformedPolyline(Polyline polyline)
		{
			// Untransformed polylines are returned as they are; transformed ones are cloned first
			// so the entity in the drawing is not modified.
			if (polyline.Transform.IsIdentity())
				return polyline;

			Polyline transformed = (Polyline)polyline.Clone();

			if (!transformed.ApplyTransformation())
				return null;

			// The transform is already baked into the points, so it is reset to avoid applying it
			// twice.
			transformed.Transform = Matrix4x4F.Identity;

			return transformed;
		}

		private static void GetBounds(IEnumerable<object> polylines, ref Point3F min, ref Point3F max)
		{
			foreach (object p in polylines)
			{
				Region r = p as Region;
				Polyline po = p as Polyline;
				MText text = p as MText;

				if (r != null)
					GetBounds(r.OutlineCurve, ref min, ref max);

				if (po != null)
					GetBounds(po, ref min, ref max);

				if (text != null)
					GetBounds(text, ref min, ref max);
			}
		}

		private static void GetBounds(Entity entity, ref Point3F min, ref Point3F max)
		{
			// Compute the bounds
			Point3F min_c = new Point3F(double.MaxValue, double.MaxValue, double.MaxValue);
			Point3F max_c = new Point3F(double.MinValue, double.MinValue, double.MinValue);

			entity.GetExtrema(ref min_c, ref max_c);

			// Import to current minimum set
			if (min_c.X < min.X)
				min.X = min_c.X;

			if (min_c.Y < min.Y)
				min.Y = min_c.Y;

			if (min_c.Z < min.Z)
				min.Z = min_c.Z;

			if (max_c.X > max.X)
				max.X = max_c.X;

			if (max_c.Y > max.Y)
				max.Y = max_c.Y;

			if (max_c.Z > max.Z)
				max.Z = max_c.Z;
		}

		#region SEGMENTS
		/// <summary>
		/// Creates a raw segment starting at X:Y, jittered as set in the properties
		/// </summary>
		private static void createSegment(double x, double y, List<Polyline> segments)
		{
			double jitterX = RandomRange(Props.JitterMinX, Props.JitterMaxX);
			double jitterY = RandomRange(Props.JitterMinY, Props.JitterMaxY);
			Point3F start = new Point3F(x + jitterX, y + jitterY, 0d);

			// Unless FlatX is set the end gets its own X jitter, so segment lengths vary; likewise
			// FlatY keeps the segment horizontal by reusing the start's Y jitter.
			if ((Props.Flatness & TexturizeProperties.Flat.FlatX) != TexturizeProperties.Flat.FlatX)
				jitterX = RandomRange(Props.JitterMinX, Props.JitterMaxX);

			if ((Props.Flatness & TexturizeProperties.Flat.FlatY) != TexturizeProperties.Flat.FlatY)
				jitterY = RandomRange(Props.JitterMinY, Props.JitterMaxY);

			Point3F end = new Point3F(x + SegmentLength + jitterX, y + jitterY, 0d);

			Polyline segment = new Polyline();
			segment.Add(start);
			segment.Add(end);
			segments.Add(segment);
		}

		/// <summary>
		/// Creates the final textured line with depth for a clipped segment
		/// </summary>
		private static void createTexturedLine(Polyline line, List<Polyline> output)
		{
			Point3F a = line.Points[0].Point;
			Point3F b = line.Points[1].Point;

			double z = RandomRange(Props.JitterMinZ, Props.JitterMaxZ);
			Polyline textured = new Polyline();

			double dx = a.X - b.X;
			double dy = a.Y - b.Y;
			double length = Math.Sqrt(dx * dx + dy * dy);

			if (Props.UseGouge)
			{
				// Limit the gouge depth to a third of its length
				if (length / 3d < Math.Abs(z))
					z = length / 3d * Math.Sign(z);

				createGouge(a, b, textured, z);
			}
			else
			{
				foreach (PolylineItem item in line.Points)
				{
					textured.Add(new Point3F(item.Point.X, item.Point.Y, z));

					// Without FlatZ each point after the first takes a fresh depth, so the line
					// slopes; with FlatZ both ends share one depth.
					if ((Props.Flatness & TexturizeProperties.Flat.FlatZ) != TexturizeProperties.Flat.FlatZ)
						z = RandomRange(Props.JitterMinZ, Props.JitterMaxZ);
				}
			}

			output.Add(textured);
		}

		/// <summary>
		/// Adds a sine shaped gouge from start to end to the polyline
		/// </summary>
		private static void createGouge(Point3F start, Point3F end, Polyline polyline, double depth)
		{
			// GougeDetail 1 gives 1 interior point, 2 gives 5; stepping by segs+1 means start and
			// end sit at angle 0 and 180 degrees, so the profile begins and ends at zero depth
			// with the full depth at the middle.
			int segs = Props.GougeDetail * 4 - 3;
			double stepX = (end.X - start.X) / (segs + 1);
			double stepY = (end.Y - start.Y) / (segs + 1);
			double angleStep = 180d / (segs + 1);

			polyline.Add(start);

			for (int i = 1; i <= segs; i++)
			{
				double xPos = i * stepX + start.X;
				double yPos = i * stepY + start.Y;
				// The sine is nonnegative over 0 to 180 degrees, so depth's sign sets whether the
				// gouge goes up or down.
				double zPos = Math.Sin(i * angleStep * PiDiv180) * depth;

				polyline.Add(xPos, yPos, zPos);
			}

			polyline.Add(end.X, end.Y, 0d);
		}

		private static double RandomRange(double min, double max)
		{
			// Uniform in [min, max); if min exceeds max the range is simply reversed.
			return Rnd.NextDouble() * (max - min) + min;
		}

		private static Point3F midpoint(Point3F a, Point3F b)
		{
			// Z is dropped because the inside tests work only in the XY plane.
			return new Point3F((b.X - a.X) / 2d + a.X, (b.Y - a.Y) / 2d + a.Y, 0d);
		}

		private static int ComparePointX(Point3F a, Point3F b)
		{
			// Sorting by X alone leaves crossings with equal X in unspecified order.
			return Math.Sign(a.X - b.X);
		}
		#endregion

		#region FILL MARGINS
		/// <summary>
		/// Creates the margin offsets of all shapes
		/// </summary>
		private static object[] createMargins(double margin, object[] shapes)
		{
			List<Polyline> margins = new List<Polyline>();

			Point3F min = new Point3F(double.MaxValue, double.MaxValue, double.MaxValue);
			Point3F max = new Point3F(double.MinValue, double.MinValue, double.MinValue);

			GetBounds(shapes, ref min, ref max);

			foreach (object shape in shapes)
			{
				Region region = shape as Region;
				Polyline polyline = shape as Polyline;

				if (region != null)
				{
					createFillMargins(margin, region.OutlineCurve, min, max, margins, shapes);

					foreach (Polyline hole in region.HoleCurves)
						createFillMargins(margin, hole, min, max, margins, shapes);
				}

				if (polyline != null && polyline.Closed && polyline.Points.Count > 2)
					createFillMargins(margin, polyline, min, max, margins, shapes);
			}

			return margins.ToArray();
		}

		/// <summary>
		/// Offsets the polyline inwards by the margin; the parity of its first crossing with a scan line
		/// tells whether it is an outer or an inner boundary
		/// </summary>
		private static void createFillMargins(
			double margin,
			Polyline polyline,
			Point3F min, Point3F max,
			List<Polyline> margins,
			IEnumerable<object> shapes)
		{
			Layer layer = null;

			if (Props.ShowMargins)
			{
				// Set up layer
				layer = (from Layer p in UI.ActiveView.CADFile.Layers where p.Name == Localization.Get("Texturize.MarginLayer") select p).FirstOrDefault();

				if (layer == null)
				{
					layer = new Layer(Localization.Get("Texturize.MarginLayer"), Color.Black, 0.1f, true);
					UI.ActiveView.CADFile.Layers.Add(layer);
				}
			}

			List<Point3F> crossings = new List<Point3F>();
			// The scan line runs through the centroid's Y, which must cross the polyline;
			// otherwise crossings is empty and crossings[0] throws, which the menu handler reports
			// as an error.
			double startY = polyline.GetCentroid().Y;
			List<double> intersections = getIntersections(startY, min.X, max.X, shapes);

			Line2F boundingLine = new Line2F(min.X - 1d, startY, max.X + 1d, startY);
			addIntersectionPoints(boundingLine, polyline, crossings);

			crossings.Sort(ComparePointX);

			int count = 0;
			bool found = false;

			foreach (double x in intersections)
			{
				count++;

				// The match is exact within double.Epsilon, so a crossing computed slightly
				// differently by the two intersection calls leaves found false and the polyline
				// gets no margin offset.
				if (Math.Abs(x - crossings[0].X) < double.Epsilon)
				{
					found = true;
					break;
				}
			}

			if (!found)
				return;

			// An odd count means the polyline's leftmost crossing is the first, third, and so on,
			// crossing of the scan line, so the polyline bounds filled area from outside and is
			// offset by the negative margin; an even count means it bounds a hole and the margin
			// is positive.
			double offset = (count & 1) == 1 ? -margin : margin;
			Polyline[] offsets = polyline.CreateOffsetPolyline(offset, 0d, false, false);

			if (offsets == null)
				return;

			foreach (Polyline p in offsets)
			{
				if (layer != null && Props.ShowMargins)
					UI.ActiveView.CADFile.Add(p, layer);

				margins.Add(p);
			}
		}

		/// <summary>
		/// Determines the X positions where a horizontal line at position Y crosses the shapes, in sorted order
		/// </summary>
		/// <param name="startY"></param>
		/// <param name="minX"></param>
		/// <param name="maxX"></param>
		/// <param name="shapes"></param>
		/// <returns>An empty list if no intersections are detected</returns>
		private static List<double> getIntersections(double startY, double minX, double maxX, IEnumerable<object> shapes)
		{
			List<double> intersections = new List<double>();

			foreach (object shape in shapes)
			{
				Region region = shape as Region;
				Polyline polyline = shape as Polyline;
				Line2F boundingLine = new Line2F(minX - 1d, startY, maxX + 1d, startY);

				if (region != null)
				{
					pushIntersections(region.OutlineCurve, boundingLine, intersections);

					foreach (Polyline p in region.HoleCurves)
					{
						pushIntersections(p, boundingLine, intersections);
					}
				}

				if (polyline != null && polyline.Closed && polyline.Points.Count > 2)
					pushIntersections(polyline, boundingLine, intersections);
			}

			intersections.Sort();

			return intersections;
		}

		/// <summary>
		/// Adds the points where the line crosses the polyline
		/// </summary>
		private static void addIntersectionPoints(Line2F line, Polyline polyline, List<Point3F> points)
		{
			Point2F[] found = polyline.LineIntersections(line, 0d);

			foreach (Point2F pt in found)
			{
				points.Add(new Point3F(pt.X, pt.Y, 0d));
			}
		}

		/// <summary>
		/// Detects if the point lies between a pair of intersections of the shapes
		/// </summary>
		/// <param name="point"></param>
		/// <param name="minX"></param>
		/// <param name="maxX"></param>
		/// <param name="shapes"></param>
		/// <returns></returns>
		private static bool isInsideAPolyline(Point3F point, double minX, double maxX, IEnumerable<object> shapes)
		{
			if (point.X < minX)
				return false;

			if (point.X > maxX)
				return false;

			List<double> intersections = getIntersections(point.Y, minX, maxX, shapes);

			// Intersections pair up as enter/exit spans in sorted order, so a point is inside when
			// it falls within any even-odd pair; an odd count makes the last pair index past the
			// end, which counts as outside.
			for (int i = 0; i < intersections.Count; i += 2)
			{
				try
				{
					if (point.X >= intersections[i] && point.X <= intersections[i + 1])
						return true;
				}
				catch (Exception)
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Pushes intersections of the specified line across the polyline (for inside-outside calculation.)
		/// </summary>
		/// <param name="p"></param>
		/// <param name="boundingLine"></param>
		/// <param name="intersections"></param>
		private static void pushIntersections(Polyline p, Line2F boundingLine, List<double> intersections)
		{
			// Compute all intersections of current bounding line with this polyline
			Point2F[] point = p.LineIntersections(boundingLine, 0d);

			// A single intersection at the height of an arc's center: mirror it to the other side of the arc
			if (point.Length == 1 && p.Points.Count == 3)
			{
				Arc arc = ((object)p.Points[0]) as Arc;

				if (arc != null && Math.Abs(point[0].Y - arc.Point.Y) <= 1e-12)
				{
					double pt_x = arc.Point.X + arc.Radius;
					Point2F[] pts_for_arc = new Point2F[2];
					pts_for_arc[0] = point[0];
					pts_for_arc[1] = new Point2F(pt_x, point[0].Y);
					point = pts_for_arc;
				}
			}

			foreach (Point2F ptA in point)
			{
				// Determine the vertex this intersection is on
				int segment = IndexOfVertex(ptA, p);

				if (segment < 0)
				{
					intersections.Add(ptA.X);

					// With a single crossing not on a vertex the X is added twice, treating it as
					// a tangent touch so parity is unchanged.
					if (point.Length == 1)
						intersections.Add(ptA.X);

					continue;
				}

				// Neighbours wrap around, treating the polyline as closed: vertex 0's previous is
				// the last vertex.
				int previous = segment > 0 ? segment - 1 : p.Points.Count - 1;
				int next = segment < p.Points.Count - 1 ? segment + 1 : 0;

				Point3F MinusOne = p.Points[previous].Point;
				Point3F PlusOne = p.Points[next].Point;

				// The line only touches the vertex: count it twice
				if (MinusOne.Y > ptA.Y && PlusOne.Y > ptA.Y ||
					MinusOne.Y < ptA.Y && PlusOne.Y < ptA.Y)
				{
					intersections.Add(ptA.X);
					intersections.Add(ptA.X);
				}
				else
				{
					intersections.Add(ptA.X);
				}
			}
		}

		/// <summary>
		/// Returns the index of the vertex at the point, or -1 if the point is not on a vertex
		/// </summary>
		private static int IndexOfVertex(Point2F pt, Polyline p)
		{
			for (int i = 0; i < p.Points.Count; i++)
			{
				Point3F vertex = p.Points[i].Point;

				if (Math.Abs(pt.X - vertex.X) <= double.Epsilon && Math.Abs(pt.Y - vertex.Y) <= double.Epsilon)
					return i;
			}

			return -1;
		}
		#endregion
		#endregion
	}
}
