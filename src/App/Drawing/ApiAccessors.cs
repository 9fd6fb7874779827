/*
 * Wraps single calls into WinForms, threading, configuration, string and CamBam geometry APIs in
 * static methods that each take an extra key and check pair. Before the call, each method compares
 * check XOR key with its own constant. The loop body is empty and neither value changes, so a
 * matching pair goes straight through and any other pair spins forever.
 */
namespace App.Drawing
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Configuration;
	using global::System.Drawing;
	using global::System.Threading;
	using global::System.Windows.Forms;
	using global::CamBam.CAD;
	using global::CamBam.Geom;

	/// <summary>
	/// Several methods share a constant (41, 88, 100, 114, 126), so one pair can unlock more than
	/// one of them.
	/// </summary>
	internal sealed class ApiAccessors
	{
		internal static bool TryParseNumber(string text, ref int value, int key, int check)
		{
			// Worked example: key 0 with check 41 gives 41 and passes at once, while key 1 with
			// check 41 gives 40 and never returns.
			while ((check ^ key) != 41)
			{
			}
			return int.TryParse(text, out value);
		}

		internal static DialogResult ShowMessage(string text, int key, int check)
		{
			while ((check ^ key) != 126)
			{
			}
			return MessageBox.Show(text);
		}

		internal static Layer GetLayer(LayerCollection layers, string name, int key, int check)
		{
			while ((check ^ key) != 88)
			{
			}
			return layers[name];
		}

		internal static Point2F[] GetLineIntersections(Polyline polyline, Line2F line, double tolerance, int key, int check)
		{
			while ((check ^ key) != 88)
			{
			}
			return polyline.LineIntersections(line, tolerance);
		}

		internal static int GetTrackBarValue(TrackBar trackBar, int key, int check)
		{
			while ((check ^ key) != 14)
			{
			}
			return trackBar.Value;
		}

		internal static int GetItemCount(PolylineItemList items, int key, int check)
		{
			while ((check ^ key) != 41)
			{
			}
			return items.Count;
		}

		internal static Point3F GetEntityCentroid(Entity entity, int key, int check)
		{
			while ((check ^ key) != 52)
			{
			}
			return entity.GetCentroid();
		}

		internal static int GetSizeDimension(ref Size size, int key, int check)
		{
			while (true)
			{
				// An XOR of 124 returns Height and 125 returns Width. The switch has no default,
				// so any other value loops forever.
				switch (check ^ key)
				{
					case 124:
						return size.Height;
					case 125:
						return size.Width;
				}
			}
		}

		internal static string ReplaceText(string text, string oldValue, string newValue, int key, int check)
		{
			while ((check ^ key) != 114)
			{
			}
			return text.Replace(oldValue, newValue);
		}

		internal static double NextRandomDouble(Random random, int key, int check)
		{
			while ((check ^ key) != 13)
			{
			}
			return random.NextDouble();
		}

		internal static bool IsIdentityMatrix(Matrix4x4F matrix, int key, int check)
		{
			while ((check ^ key) != 114)
			{
			}
			return matrix.IsIdentity();
		}

		internal static KeyValueConfigurationCollection GetAppSettings(AppSettingsSection section, int key, int check)
		{
			while ((check ^ key) != 100)
			{
			}
			return section.Settings;
		}

		internal static void AddKeyPressHandler(Control control, KeyPressEventHandler handler, int key, int check)
		{
			while ((check ^ key) != 100)
			{
			}
			control.KeyPress += handler;
		}

		internal static void ToggleMonitorLock(object lockObject, int key, int check)
		{
			while (true)
			{
				// An XOR of 53 enters the monitor and 54 exits it, so callers pair an entering
				// call with a later exiting call on the same object. Monitor.Exit throws
				// SynchronizationLockException if the current thread does not hold the lock.
				switch (check ^ key)
				{
					case 54:
						Monitor.Exit(lockObject);
						return;
					case 53:
						Monitor.Enter(lockObject);
						return;
				}
			}
		}

		internal static void SetShowShortcutKeys(ToolStripMenuItem menuItem, bool show, int key, int check)
		{
			while ((check ^ key) != 126)
			{
			}
			menuItem.ShowShortcutKeys = show;
		}

		internal static void RemoveToolStripItem(ToolStripItemCollection items, ToolStripItem item, int key, int check)
		{
			while ((check ^ key) != 67)
			{
			}
			items.Remove(item);
		}

		/// <summary>
		/// string.Format throws FormatException if the format string refers to any placeholder
		/// index above 0, since only one argument is supplied.
		/// </summary>
		internal static string FormatText(string format, object argument, int key, int check)
		{
			while ((check ^ key) != 115)
			{
			}
			return string.Format(format, argument);
		}

		internal static bool IsPolylineClosed(Polyline polyline, int key, int check)
		{
			while ((check ^ key) != 65)
			{
			}
			return polyline.Closed;
		}

		internal static bool HasLayer(LayerCollection layers, string name, int key, int check)
		{
			while ((check ^ key) != 121)
			{
			}
			return layers.ContainsKey(name);
		}

		internal static void SetCancel(CancelEventArgs args, bool cancel, int key, int check)
		{
			while ((check ^ key) != 3)
			{
			}
			args.Cancel = cancel;
		}

		internal static char GetCharAt(string text, int index, int key, int check)
		{
			while ((check ^ key) != 102)
			{
			}
			// An index outside 0 to Length-1 throws IndexOutOfRangeException from the string
			// indexer.
			return text[index];
		}
	}
}
