// Stand-in for the CAD host program's drawing types (namespace CamBam.CAD): not the real host.
// Only the members that the plug-in uses, each doing its work for real; polygon offsets are
// handed on to the Clipper2 package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using CamBam.Geom;
using Clipper2Lib;

namespace CamBam.CAD
{
	public interface IToPolylines
	{
		Polyline[] ConvertToPolylines(bool applyTransform);
	}

	public abstract class Entity
	{
		public Matrix4x4F Transform = Matrix4x4F.Identity;

		/// <summary>
		/// Widens min and max so that they hold the entity.
		/// </summary>
		public abstract void GetExtrema(ref Point3F min, ref Point3F max);

		/// <summary>
		/// The centroid of the area the entity encloses.
		/// </summary>
		public abstract Point3F GetCentroid();

		/// <summary>
		/// Moves the entity's points by its Transform; the Transform itself is left as it is.
		/// </summary>
		public abstract bool ApplyTransformation();

		public virtual Entity Clone()
		{
			Entity copy = (Entity)MemberwiseClone();
			copy.Transform = new Matrix4x4F { m = (double[,])Transform.m.Clone() };
			return copy;
		}
	}

	public class PolylineItem
	{
		public Point3F Point;

		public PolylineItem(Point3F point)
		{
			Point = point;
		}
	}

	public class PolylineItemList : List<PolylineItem>
	{
	}

	public class Polyline : Entity, IToPolylines
	{
		public PolylineItemList Points = new PolylineItemList();
		public bool Closed;

		public void Add(Point3F point)
		{
			Points.Add(new PolylineItem(point));
		}

		public void Add(double x, double y, double z)
		{
			Add(new Point3F(x, y, z));
		}

		/// <summary>
		/// The straight segments between the points, the closing one too when Closed.
		/// </summary>
		public ArrayList SubPrimitives
		{
			get
			{
				ArrayList segments = new ArrayList();
				for (int i = 0; i < EdgeCount; i++)
				{
					Point3F a = Points[i].Point, b = Points[(i + 1) % Points.Count].Point;
					segments.Add(new Line2F(a.X, a.Y, b.X, b.Y));
				}
				return segments;
			}
		}

		private int EdgeCount
		{
			get { return Closed ? Points.Count : Math.Max(Points.Count - 1, 0); }
		}

		public Polyline[] ConvertToPolylines(bool applyTransform)
		{
			return new[] { this };
		}

		/// <summary>
		/// Each point where the line segment meets an edge, once: a vertex on the line counts once
		/// for the two edges that share it, and so do both ends of an edge that lies on the line.
		/// </summary>
		public Point2F[] LineIntersections(Line2F line, double tolerance)
		{
			List<Point2F> found = new List<Point2F>();
			double sx = line.p2.X - line.p1.X, sy = line.p2.Y - line.p1.Y;
			double lengthSquared = sx * sx + sy * sy;

			for (int i = 0; i < Points.Count; i++)
			{
				Point3F a = Points[i].Point;
				double qx = a.X - line.p1.X, qy = a.Y - line.p1.Y;
				double along = (qx * sx + qy * sy) / lengthSquared;
				if (Math.Abs(qx * sy - qy * sx) <= tolerance * Math.Sqrt(lengthSquared) && along >= 0d && along <= 1d)
					found.Add(new Point2F(a.X, a.Y));
			}

			for (int i = 0; i < EdgeCount; i++)
			{
				Point3F a = Points[i].Point, b = Points[(i + 1) % Points.Count].Point;
				double rx = b.X - a.X, ry = b.Y - a.Y;
				double d = rx * sy - ry * sx;
				double qx = line.p1.X - a.X, qy = line.p1.Y - a.Y;
				double t = (qx * sy - qy * sx) / d;
				double u = (qx * ry - qy * rx) / d;
				// Edge ends are the vertices found above; parallel edges give no finite t.
				if (t > 0d && t < 1d && u >= 0d && u <= 1d)
					found.Add(new Point2F(a.X + t * rx, a.Y + t * ry));
			}

			return found.ToArray();
		}

		/// <summary>
		/// Offsets the closed polyline by the offset's size: a negative offset shrinks it and a
		/// positive one grows it, whichever way its points run. Returns null when nothing is left.
		/// </summary>
		public Polyline[] CreateOffsetPolyline(double offset, double tolerance, bool flag1, bool flag2)
		{
			PathD path = new PathD(Points.Select(p => new PointD(p.Point.X, p.Point.Y)));
			PathsD offsets = Clipper.InflatePaths(new PathsD { path }, offset, JoinType.Miter, EndType.Polygon, 2d, 6);

			if (offsets.Count == 0)
				return null;

			double z = Points[0].Point.Z;
			return offsets.Select(o =>
			{
				Polyline p = new Polyline { Closed = true };
				foreach (PointD pt in o)
					p.Add(pt.x, pt.y, z);
				return p;
			}).ToArray();
		}

		public override void GetExtrema(ref Point3F min, ref Point3F max)
		{
			foreach (PolylineItem item in Points)
			{
				Point3F p = item.Point;
				min = new Point3F(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
				max = new Point3F(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
			}
		}

		/// <summary>
		/// Twice the signed area enclosed, positive when the points run anticlockwise.
		/// </summary>
		internal double DoubleArea(out double momentX, out double momentY)
		{
			double area = momentX = momentY = 0d;
			for (int i = 0; i < Points.Count; i++)
			{
				Point3F a = Points[i].Point, b = Points[(i + 1) % Points.Count].Point;
				double cross = a.X * b.Y - b.X * a.Y;
				area += cross;
				momentX += (a.X + b.X) * cross;
				momentY += (a.Y + b.Y) * cross;
			}
			return area;
		}

		public override Point3F GetCentroid()
		{
			double mx, my;
			double area = DoubleArea(out mx, out my);
			return new Point3F(mx / (3d * area), my / (3d * area), 0d);
		}

		public override bool ApplyTransformation()
		{
			foreach (PolylineItem item in Points)
				item.Point = Transform.Apply(item.Point);
			return true;
		}

		public override Entity Clone()
		{
			Polyline copy = (Polyline)base.Clone();
			copy.Points = new PolylineItemList();
			foreach (PolylineItem item in Points)
				copy.Add(item.Point);
			return copy;
		}
	}

	/// <summary>
	/// A filled area: an outline less its holes.
	/// </summary>
	public class Region
	{
		public Polyline OutlineCurve;
		public Polyline[] HoleCurves = new Polyline[0];

		public Polyline OuterCurve
		{
			get { return OutlineCurve; }
		}
	}

	/// <summary>
	/// A line of text whose lower left corner is at Position, Height high.
	/// </summary>
	public class MText : Entity, IToPolylines
	{
		public string Text;
		public Point3F Position;
		public double Height;

		/// <summary>
		/// The closed outlines of the glyphs, upright.
		/// </summary>
		public Polyline[] ConvertToPolylines(bool applyTransform)
		{
			const float size = 100f;
			List<Polyline> outlines = new List<Polyline>();
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddString(Text, FontFamily.GenericSansSerif, (int)FontStyle.Regular, size, PointF.Empty, StringFormat.GenericTypographic);
				path.Flatten();
				if (path.PointCount == 0)
					return outlines.ToArray();

				PointF[] points = path.PathPoints;
				byte[] types = path.PathTypes;
				double scale = Height / size;
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
						outlines.Add(new Polyline { Closed = true });
					outlines[outlines.Count - 1].Add(Position.X + points[i].X * scale, Position.Y + (size - points[i].Y) * scale, Position.Z);
				}
			}
			return outlines.ToArray();
		}

		public override void GetExtrema(ref Point3F min, ref Point3F max)
		{
			foreach (Polyline outline in ConvertToPolylines(false))
				outline.GetExtrema(ref min, ref max);
		}

		public override Point3F GetCentroid()
		{
			double area = 0d, mx = 0d, my = 0d;
			foreach (Polyline outline in ConvertToPolylines(false))
			{
				double x, y;
				area += outline.DoubleArea(out x, out y);
				mx += x;
				my += y;
			}
			return new Point3F(mx / (3d * area), my / (3d * area), Position.Z);
		}

		public override bool ApplyTransformation()
		{
			Position = Transform.Apply(Position);
			return true;
		}
	}

	public class Arc
	{
		public Point3F Point;
		public double Radius;
	}

	public class Layer
	{
		public string Name;
		public Color Color;
		public float LineWidth;
		public bool Visible;
		public List<object> Entities = new List<object>();

		public Layer(string name, Color color, float lineWidth, bool visible)
		{
			Name = name;
			Color = color;
			LineWidth = lineWidth;
			Visible = visible;
		}
	}

	public class LayerCollection : List<Layer>
	{
		public Layer this[string name]
		{
			get { return Find(l => l.Name == name); }
		}

		public bool ContainsKey(string name)
		{
			return Exists(l => l.Name == name);
		}
	}

	public class CADFile
	{
		public LayerCollection Layers = new LayerCollection();
		public Layer ActiveLayer;

		public CADFile()
		{
			ActiveLayer = new Layer("Layer1", Color.Green, 1f, true);
			Layers.Add(ActiveLayer);
		}

		public void Add(Entity entity, Layer layer)
		{
			layer.Entities.Add(entity);
		}

		public void Add(IEnumerable<Entity> entities, Layer layer)
		{
			layer.Entities.AddRange(entities);
		}
	}
}
