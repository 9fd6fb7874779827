// Stand-in for the CAD host program's geometry types (namespace CamBam.Geom): not the real host.
// Only the members that the plug-in uses.
namespace CamBam.Geom
{
	public struct Point2F
	{
		public double X;
		public double Y;

		public Point2F(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Point3F
	{
		public double X;
		public double Y;
		public double Z;

		public Point3F(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}

	/// <summary>
	/// A line segment from (x1, y1) to (x2, y2).
	/// </summary>
	public class Line2F
	{
		public Point2F p1;
		public Point2F p2;

		public Line2F(double x1, double y1, double x2, double y2)
		{
			p1 = new Point2F(x1, y1);
			p2 = new Point2F(x2, y2);
		}
	}

	/// <summary>
	/// A 4 by 4 transformation matrix, applied to column vectors (x, y, z, 1).
	/// </summary>
	public class Matrix4x4F
	{
		public double[,] m = new double[4, 4];

		public static Matrix4x4F Identity
		{
			get
			{
				Matrix4x4F identity = new Matrix4x4F();
				for (int i = 0; i < 4; i++)
					identity.m[i, i] = 1d;
				return identity;
			}
		}

		public bool IsIdentity()
		{
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					if (m[i, j] != (i == j ? 1d : 0d))
						return false;
			return true;
		}

		public Point3F Apply(Point3F p)
		{
			return new Point3F(
				m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3],
				m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3],
				m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3]);
		}
	}
}
