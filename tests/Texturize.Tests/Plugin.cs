using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CamBam.CAD;
using CamBam.UI;
using Host;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Texturize.Tests
{
	/// <summary>
	/// The plug-in loaded once, as the host loads it, and a user who answers its dialog and
	/// message boxes.
	/// </summary>
	internal static class Plugin
	{
		internal static readonly CamBamUI Ui = new CamBamUI();
		internal static readonly string ConfigFile = new TexturizeProperties().ConfigFile;
		internal static readonly ToolStripMenuItem MenuAtStart;
		internal static readonly int IndexAtStart;

		/// <summary>
		/// Plain settings: rows 2 apart, segments 5 long, no margin, no jitter, depth -1.
		/// </summary>
		internal static readonly Dictionary<string, object> Plain = new Dictionary<string, object>
		{
			{ "stepoverBox", "2" }, { "segmentSizeBox", "5" }, { "marginBox", "0" },
			{ "jitterMinXBox", "0" }, { "jitterMaxXBox", "0" }, { "jitterMinYBox", "0" }, { "jitterMaxYBox", "0" },
			{ "jitterMinZBox", "-1" }, { "jitterMaxZBox", "-1" },
			{ "checkFlatX", false }, { "checkFlatY", false }, { "checkFlatZ", false },
			{ "checkShowMargins", false }, { "checkDoubleXDensity", false }, { "radioStraight", true },
		};

		static Plugin()
		{
			File.Delete(ConfigFile);
			foreach (ToolStripMenuItem menu in Ui.Menus.All)
				menu.DropDownItems.Add("Host's own item");
			Program.LoadPlugin(Ui, typeof(TexturizeProperties).Assembly.Location);
			MenuAtStart = Ui.Menus.All.Single(m => m.DropDownItems.Contains(Command));
			IndexAtStart = MenuAtStart.DropDownItems.IndexOf(Command);
		}

		internal static ToolStripMenuItem Command
		{
			get { return Ui.Menus.All.SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == "Texturize"); }
		}

		internal static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Sets the dialog's controls by their field names: text for boxes, checked for check boxes
		/// and radio buttons, the value for the track bar.
		/// </summary>
		internal static void Set(TexturizeProperties dialog, IDictionary<string, object> values)
		{
			foreach (KeyValuePair<string, object> value in values)
			{
				object control = Field<object>(dialog, value.Key);
				if (control is TextBox)
					((TextBox)control).Text = (string)value.Value;
				else if (control is ComboBox)
					((ComboBox)control).SelectedItem = value.Value;
				else if (control is CheckBox)
					((CheckBox)control).Checked = (bool)value.Value;
				else if (control is RadioButton)
					((RadioButton)control).Checked = (bool)value.Value;
				else
					((TrackBar)control).Value = (int)value.Value;
			}
		}

		/// <summary>
		/// Clicks the command with the drawing as the active view; the user answers the dialog with
		/// the answer and closes each message box. Returns the captions of the message boxes; what
		/// the answer throws closes the dialog and is thrown again. A command still running after a
		/// minute ends the test run, so a hang fails it.
		/// </summary>
		internal static List<string> Run(CADView view, Action<TexturizeProperties> answer)
		{
			using (new System.Threading.Timer(Hung, null, 60000, Timeout.Infinite))
				return Answered(view, answer);
		}

		private static void Hung(object state)
		{
			Console.Error.WriteLine("The command still runs after a minute: it hangs.");
			Environment.Exit(1);
		}

		private static List<string> Answered(CADView view, Action<TexturizeProperties> answer)
		{
			Ui.ActiveView = view;
			List<string> captions = new List<string>();
			HashSet<Form> seen = new HashSet<Form>();
			Exception failure = null;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && seen.Add(f)).ToList())
					{
						if (form is TexturizeProperties)
						{
							try
							{
								answer((TexturizeProperties)form);
							}
							catch (Exception ex)
							{
								failure = ex;
								form.Close();
							}
						}
						else
						{
							captions.Add(form.Text);
							form.Close();
						}
					}
				};
				timer.Start();
				Command.PerformClick();
			}
			if (failure != null)
				throw failure;
			return captions;
		}

		/// <summary>
		/// Answers the dialog with the plain settings changed by the changes, then OK.
		/// </summary>
		internal static Action<TexturizeProperties> Ok(params object[] changes)
		{
			return Answer("OkButton", changes);
		}

		/// <summary>
		/// Answers the dialog with the plain settings changed by the changes, then the button.
		/// </summary>
		internal static Action<TexturizeProperties> Answer(string button, params object[] changes)
		{
			return dialog =>
			{
				Set(dialog, Plain);
				Dictionary<string, object> changed = new Dictionary<string, object>();
				for (int i = 0; i < changes.Length; i += 2)
					changed[(string)changes[i]] = changes[i + 1];
				Set(dialog, changed);
				Field<Button>(dialog, button).PerformClick();
			};
		}
	}
}
