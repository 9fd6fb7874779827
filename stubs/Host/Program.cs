// Stand-in for the CAD host program: not the real host. It opens a window with the host's
// menus, reads a drawing in a plain text format of its own, selects all of its shapes, loads the
// plug-ins beside it as the host does, and prints the drawing's polylines when a view is refreshed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CamBam.CAD;
using CamBam.Geom;
using CamBam.UI;

namespace Host
{
	public class CADView : ICADView
	{
		public object[] SelectedEntities { get; set; } = new object[0];
		public CADFile CADFile { get; } = new CADFile();

		/// <summary>
		/// Prints each layer's polylines to standard output, one a line, every point as x,y,z.
		/// </summary>
		public void RefreshView()
		{
			foreach (Layer layer in CADFile.Layers)
				foreach (Polyline polyline in layer.Entities.OfType<Polyline>())
					Console.WriteLine(layer.Name + ": " + string.Join(" ", polyline.Points.Select(p =>
						string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", p.Point.X, p.Point.Y, p.Point.Z))));
		}
	}

	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			CamBamUI ui = new CamBamUI();
			CADView view = new CADView();
			ui.ActiveView = view;
			if (args.Length > 0)
			{
				view.CADFile.ActiveLayer.Entities.AddRange(ReadDrawing(args[0]));
				view.SelectedEntities = view.CADFile.ActiveLayer.Entities.ToArray();
			}

			Form window = new Form { Text = "Host stand-in - " + (args.Length > 0 ? args[0] : "no drawing"), Width = 640, Height = 480 };
			MenuStrip menuBar = new MenuStrip();
			menuBar.Items.AddRange(ui.Menus.All);
			window.MainMenuStrip = menuBar;
			window.Controls.Add(menuBar);

			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
				LoadPlugin(ui, file);

			// A host outlives a failing command. Mono's menu item throws on its own mouse-up once the
			// command has moved it to another menu; the error goes to standard error, not the drawing's output.
			Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
			Application.Run(window);
		}

		/// <summary>
		/// Calls every public static InitPlugin(CamBamUI) of the assembly in the file.
		/// </summary>
		public static void LoadPlugin(CamBamUI ui, string file)
		{
			foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes())
			{
				MethodInfo init = type.GetMethod("InitPlugin", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(CamBamUI) }, null);
				if (init != null)
					init.Invoke(null, new object[] { ui });
			}
		}

		/// <summary>
		/// Reads one closed shape a line; blank lines and lines starting with # are skipped.
		/// polyline x,y x,y x,y ...
		/// region x,y x,y x,y ... | hole x,y ... | another hole ...
		/// text x,y height the text
		/// </summary>
		public static List<object> ReadDrawing(string path)
		{
			List<object> shapes = new List<object>();
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;

				string[] words = line.Split(new[] { ' ' }, 2);
				switch (words[0])
				{
					case "polyline":
						shapes.Add(ReadPolyline(words[1]));
						break;
					case "region":
						Polyline[] curves = words[1].Split('|').Select(ReadPolyline).ToArray();
						shapes.Add(new Region { OutlineCurve = curves[0], HoleCurves = curves.Skip(1).ToArray() });
						break;
					case "text":
						string[] parts = words[1].Split(new[] { ' ' }, 3);
						Polyline position = ReadPolyline(parts[0]);
						shapes.Add(new MText { Position = position.Points[0].Point, Height = double.Parse(parts[1], CultureInfo.InvariantCulture), Text = parts[2] });
						break;
					default:
						throw new FormatException("Unknown shape: " + line);
				}
			}
			return shapes;
		}

		private static Polyline ReadPolyline(string points)
		{
			Polyline polyline = new Polyline { Closed = true };
			foreach (string point in points.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				double[] xy = point.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				polyline.Add(xy[0], xy[1], 0d);
			}
			return polyline;
		}
	}
}
