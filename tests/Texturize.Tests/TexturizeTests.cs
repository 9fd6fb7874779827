using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CamBam.CAD;
using CamBam.Geom;
using Host;
using Xunit;

namespace Texturize.Tests
{
	public class TexturizeTests
	{
		/// <summary>
		/// A 60 by 40 rectangle with a 20 by 20 hole in its middle.
		/// </summary>
		private static Region RegionWithHole()
		{
			return new Region
			{
				OutlineCurve = Rectangle(0, 0, 60, 40),
				HoleCurves = new[] { Rectangle(20, 10, 40, 30) },
			};
		}

		private static Polyline Rectangle(double x1, double y1, double x2, double y2)
		{
			Polyline p = new Polyline { Closed = true };
			p.Add(x1, y1, 0);
			p.Add(x2, y1, 0);
			p.Add(x2, y2, 0);
			p.Add(x1, y2, 0);
			return p;
		}

		private static CADView Drawing(params object[] shapes)
		{
			CADView view = new CADView();
			view.CADFile.ActiveLayer.Entities.AddRange(shapes);
			view.SelectedEntities = shapes;
			return view;
		}

		private static List<Polyline> Lines(CADView view)
		{
			// The input shapes are closed, so open polylines are exactly the generated lines.
			return view.CADFile.ActiveLayer.Entities.OfType<Polyline>().Where(p => !p.Closed).ToList();
		}

		/// <summary>
		/// Each line's points and the midpoints between them.
		/// </summary>
		private static IEnumerable<Point3F> Samples(Polyline line)
		{
			// Midpoints also catch a segment that crosses the hole while both its ends lie outside
			// it.
			for (int i = 0; i < line.Points.Count; i++)
			{
				Point3F a = line.Points[i].Point;
				yield return a;
				if (i + 1 < line.Points.Count)
				{
					Point3F b = line.Points[i + 1].Point;
					yield return new Point3F((a.X + b.X) / 2, (a.Y + b.Y) / 2, 0);
				}
			}
		}

		[Fact]
		public void StartAppendsTheCommandToTheDrawMenuWithItsShortcut()
		{
			Assert.Same(Plugin.Ui.Menus.mnuDraw, Plugin.MenuAtStart);
			Assert.Equal(1, Plugin.IndexAtStart);
			Assert.Equal(Keys.Control | Keys.Shift | Keys.T, Plugin.Command.ShortcutKeys);
		}

		[Fact]
		public void OkLaysLinesInsideTheOutlineAndNoneInTheHole()
		{
			CADView view = Drawing(RegionWithHole());
			StringWriter printed = new StringWriter();
			TextWriter console = Console.Out;
			// Capture console output to check the per-layer report.
			Console.SetOut(printed);
			List<string> messages;
			try
			{
				messages = Plugin.Run(view, Plugin.Ok());
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Empty(messages);
			List<Polyline> lines = Lines(view);
			Assert.NotEmpty(lines);
			foreach (Point3F p in lines.SelectMany(Samples))
			{
				Assert.InRange(p.X, 0, 60);
				Assert.InRange(p.Y, 0, 40);
				Assert.False(p.X > 20 && p.X < 40 && p.Y > 10 && p.Y < 30, "inside the hole: " + p.X + "," + p.Y);
			}
			// With no jitter set, every point sits at the default depth of -1.
			Assert.All(lines.SelectMany(l => l.Points), item => Assert.Equal(-1, item.Point.Z));
			// Beside the hole the rows go on, on both sides.
			Assert.Contains(lines, l => l.Points[0].Point.Y == 20 && l.Points[0].Point.X < 20);
			Assert.Contains(lines, l => l.Points[0].Point.Y == 20 && l.Points[0].Point.X >= 40);
			Assert.Contains("Layer1: ", printed.ToString());
		}

		[Fact]
		public void MarginKeepsLinesAwayFromOutlineAndHoleAndCanBeShown()
		{
			CADView view = Drawing(RegionWithHole());

			Plugin.Run(view, Plugin.Ok("marginBox", "3", "checkShowMargins", true));

			List<Polyline> lines = Lines(view);
			Assert.NotEmpty(lines);
			foreach (Point3F p in lines.SelectMany(Samples))
			{
				// Distance to the nearest outline edge must be at least the margin of 3, allowing
				// 1e-6 for rounding.
				Assert.True(Math.Min(Math.Min(p.X, 60 - p.X), Math.Min(p.Y, 40 - p.Y)) >= 3 - 1e-6, "near the outline: " + p.X + "," + p.Y);
				// dx and dy are zero within the hole's span, so the root gives the distance to its
				// nearest edge or corner.
				double dx = Math.Max(Math.Max(20 - p.X, p.X - 40), 0), dy = Math.Max(Math.Max(10 - p.Y, p.Y - 30), 0);
				Assert.True(Math.Sqrt(dx * dx + dy * dy) >= 3 - 1e-6, "near the hole: " + p.X + "," + p.Y);
			}
			Layer margins = view.CADFile.Layers["Texturize margins"];
			// One margin curve for the outline and one for the hole.
			Assert.Equal(2, margins.Entities.Count);
		}

		[Fact]
		public void GougeIsASineNoDeeperThanAThirdOfItsLength()
		{
			CADView view = Drawing(new Region { OutlineCurve = Rectangle(0, 0, 60, 40) });

			// A Z range of -100 asks for far more depth than a third of a segment's length allows.
			Plugin.Run(view, Plugin.Ok("radioGouge", true, "gougeDetailTrackBar", 2, "jitterMinZBox", "-100", "jitterMaxZBox", "-100"));

			List<Polyline> lines = Lines(view);
			Assert.NotEmpty(lines);
			foreach (Polyline line in lines)
			{
				// Detail 2: five points between the ends, 30 degrees apart.
				Assert.Equal(7, line.Points.Count);
				Point3F a = line.Points[0].Point, b = line.Points[6].Point;
				// For a 5-long segment the deepest point is -5 / 3, about -1.667.
				double depth = -Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y)) / 3;
				// The points step 30 degrees from 0 to 180, so the ends sit at Z 0 and the middle
				// point (i = 3) is deepest.
				for (int i = 0; i < 7; i++)
					Assert.Equal(Math.Sin(i * Math.PI / 6) * depth, line.Points[i].Point.Z, 9);
			}
		}

		[Fact]
		public void FlatBoxesKeepLengthLevelAndOneDepth()
		{
			// X and Y jitter of 1 and a minimum Z of -2 make the unflattened run visibly uneven.
			object[] jitter = { "jitterMaxXBox", "1", "jitterMaxYBox", "1", "jitterMinZBox", "-2" };
			CADView flat = Drawing(new Region { OutlineCurve = Rectangle(0, 0, 60, 40) });
			CADView free = Drawing(new Region { OutlineCurve = Rectangle(0, 0, 60, 40) });

			Plugin.Run(flat, Plugin.Ok(jitter.Concat(new object[] { "checkFlatX", true, "checkFlatY", true, "checkFlatZ", true }).ToArray()));
			Plugin.Run(free, Plugin.Ok(jitter));

			List<Polyline> lines = Lines(flat);
			Assert.NotEmpty(lines);
			foreach (Polyline line in lines)
			{
				Point3F a = line.Points[0].Point, b = line.Points[1].Point;
				Assert.Equal(a.Y, b.Y, 9);
				Assert.Equal(a.Z, b.Z);
				// The last segment of a row is cut at X = 60, so the default length of 5 is
				// checked only before it.
				if (b.X < 60)
					Assert.Equal(5, b.X - a.X, 9);
			}
			Assert.Contains(Lines(free), l => l.Points[0].Point.Y != l.Points[1].Point.Y);
			Assert.Contains(Lines(free), l => l.Points[0].Point.Z != l.Points[1].Point.Z);
			Assert.Contains(Lines(free), l => l.Points[1].Point.X < 60 && Math.Abs(l.Points[1].Point.X - l.Points[0].Point.X - 5) > 1e-6);
		}

		[Fact]
		public void ZeroSegmentSizeLeftOfZeroLaysRowsAsWideAsTheSelection()
		{
			CADView view = Drawing(new Region { OutlineCurve = Rectangle(-30, 0, -10, 10) });

			Plugin.Run(view, Plugin.Ok("segmentSizeBox", "0"));

			List<Polyline> lines = Lines(view);
			// Rows step by the default stepover of 2 from 0 to 10 inclusive, six in all.
			Assert.Equal(new double[] { 0, 2, 4, 6, 8, 10 }, lines.Select(l => l.Points[0].Point.Y));
			// Size 0 gives each row one segment spanning the full width, -30 to -10.
			Assert.All(lines, l => Assert.Equal(new[] { -30d, -10d }, l.Points.Select(p => p.Point.X)));
		}

		[Fact]
		public void DoubleXDensityAddsARowHalfASegmentAndHalfAStepoverAway()
		{
			CADView view = Drawing(new Region { OutlineCurve = Rectangle(0, 0, 60, 40) });

			Plugin.Run(view, Plugin.Ok("checkDoubleXDensity", true));

			List<Point3F> starts = Lines(view).Select(l => l.Points[0].Point).ToList();
			Assert.Contains(starts, p => p.Y == 0 && p.X == 0);
			// The extra row is offset by 2.5 (half of 5) in X and 1 (half of 2) in Y.
			Assert.Contains(starts, p => p.Y == 1 && p.X == 2.5);
			// The first column's extra segment, half a segment to the left, is cut at the outline.
			Assert.Contains(Lines(view), l => l.Points[0].Point.Y == 1 && l.Points[0].Point.X == 0 && l.Points[1].Point.X == 2.5);
		}

		[Fact]
		public void NothingUsableSelectedShowsAMessageAndAddsNothing()
		{
			// An open polyline cannot be filled, so nothing usable is selected.
			Polyline open = Rectangle(0, 0, 10, 10);
			open.Closed = false;
			CADView view = Drawing(open);

			List<string> messages = Plugin.Run(view, Plugin.Ok());

			Assert.Equal(new[] { "Nothing to texturize" }, messages);
			Assert.Single(view.CADFile.ActiveLayer.Entities);
		}

		[Fact]
		public void AnErrorInTheCommandIsShownNotThrown()
		{
			// No drawing is open.
			List<string> messages = Plugin.Run(null, Plugin.Ok());

			Assert.Equal(new[] { "Texturize error" }, messages);

			// A blank stepover, whose rows would never advance.
			CADView view = Drawing(Rectangle(0, 0, 10, 10));
			Assert.Equal(new[] { "Texturize error" }, Plugin.Run(view, Plugin.Ok("stepoverBox", "")));
			// The failed run adds nothing to the drawing.
			Assert.Single(view.CADFile.ActiveLayer.Entities);
		}
	}
}
