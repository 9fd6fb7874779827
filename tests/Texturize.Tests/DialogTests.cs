using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CamBam.CAD;
using Host;
using Xunit;

namespace Texturize.Tests
{
	public class DialogTests
	{
		[Fact]
		public void SettingsSavedWithOkComeBackInANewDialog()
		{
			// OK saves the settings, so a fresh dialog below must read them back from the config
			// file.
			Plugin.Run(new CADView(), Plugin.Ok(
				"stepoverBox", "7", "segmentSizeBox", "9", "jitterMaxZBox", "-0.5", "checkFlatY", true,
				"radioGouge", true, "gougeDetailTrackBar", 3, "checkShowMargins", true, "checkDoubleXDensity", true,
				"menuPositionBox", "Plugins"));

			TexturizeProperties next = new TexturizeProperties();
			Assert.Equal(7, next.FillStepover);
			Assert.Equal(9, next.SegmentSize);
			Assert.Equal(-0.5, next.JitterMaxZ);
			// Only the maximum Z was changed, so the minimum keeps its default of -1.
			Assert.Equal(-1, next.JitterMinZ);
			Assert.Equal(TexturizeProperties.Flat.FlatY, next.Flatness);
			Assert.True(next.UseGouge);
			Assert.Equal(3, next.GougeDetail);
			Assert.True(next.ShowMargins);
			Assert.True(next.DoubleXDensity);
			Assert.Equal(TexturizeProperties.MenuPositions.Plugins, next.MenuPosition);
		}

		[Fact]
		public void DecimalsAreKeptUnderACommaCulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// German culture writes 0.5 as "0,5", so both parsing and saving must not follow the
			// current culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				TexturizeProperties dialog = null;
				Plugin.Run(new CADView(), d =>
				{
					dialog = d;
					Plugin.Ok("stepoverBox", "0.5")(d);
				});

				Assert.Equal(0.5, dialog.FillStepover);
				Assert.Equal(0.5, new TexturizeProperties().FillStepover);
			}
			finally
			{
				// Restore the culture so later tests are not run under a comma separator.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void PickingToolsMovesTheCommandAtOnceAndAtTheNextStart()
		{
			Plugin.Run(new CADView(), Plugin.Ok("menuPositionBox", "Tools"));

			ToolStripItemCollection tools = Plugin.Ui.Menus.mnuTools.DropDownItems;
			// Moving to Tools puts the command last in that menu straight away.
			Assert.Same(Plugin.Command, tools[tools.Count - 1]);
			Assert.Equal(TexturizeProperties.MenuPositions.Tools, new TexturizeProperties().MenuPosition);
		}

		[Fact]
		public void CancelKeepsTheSettingsTheFileAndTheMenu()
		{
			Plugin.Run(new CADView(), Plugin.Ok());
			// Snapshot of the saved file to prove Cancel writes nothing.
			byte[] saved = File.ReadAllBytes(Plugin.ConfigFile);
			ToolStripItem menu = Plugin.Command.OwnerItem;
			CADView view = new CADView();
			Polyline square = new Polyline { Closed = true };
			square.Add(0, 0, 0);
			square.Add(10, 0, 0);
			square.Add(10, 10, 0);
			view.CADFile.ActiveLayer.Entities.Add(square);
			view.SelectedEntities = new object[] { square };
			TexturizeProperties dialog = null;

			Plugin.Run(view, d =>
			{
				dialog = d;
				// Cancel after changing values, so nothing typed here may take effect.
				Plugin.Answer("CancelButton", "stepoverBox", "9", "radioGouge", true, "menuPositionBox", "Help")(d);
			});

			// 2 and false are the defaults, so Cancel also puts the dialog's own properties back.
			Assert.Equal(2, dialog.FillStepover);
			Assert.False(dialog.UseGouge);
			Assert.Equal(saved, File.ReadAllBytes(Plugin.ConfigFile));
			Assert.Same(menu, Plugin.Command.OwnerItem);
			// Only the square is there, so Cancel adds no lines.
			Assert.Single(view.CADFile.ActiveLayer.Entities);
		}

		[Fact]
		public void GougeModeShowsItsDetailAndMovesTheLowerControlsDown()
		{
			int gougeHeight = 0, gougeOptionsTop = 0, straightHeight = 0, straightOptionsTop = 0, detailTop = 0;
			Plugin.Run(new CADView(), dialog =>
			{
				GroupBox mode = Plugin.Field<GroupBox>(dialog, "ModeGroup");
				GroupBox options = Plugin.Field<GroupBox>(dialog, "OptionsGroup");
				detailTop = Plugin.Field<Label>(dialog, "NameLabel").Top;
				Plugin.Field<RadioButton>(dialog, "radioGouge").Checked = true;
				gougeHeight = mode.Height;
				gougeOptionsTop = options.Top - mode.Bottom;
				Plugin.Field<RadioButton>(dialog, "radioStraight").Checked = true;
				straightHeight = mode.Height;
				straightOptionsTop = options.Top - mode.Bottom;
				Plugin.Field<Button>(dialog, "CancelButton").PerformClick();
			});

			// The mode group doubles from 48 to 96 in gouge mode, which takes in the detail label;
			// the options group follows it with the same gap of 5.
			Assert.Equal(96, gougeHeight);
			Assert.True(detailTop < gougeHeight);
			Assert.Equal(48, straightHeight);
			Assert.True(detailTop > straightHeight);
			Assert.Equal(5, gougeOptionsTop);
			Assert.Equal(5, straightOptionsTop);
		}

		[Fact]
		public void ANumberBoxSwallowsALetter()
		{
			string typed = null;
			Plugin.Run(new CADView(), dialog =>
			{
				TextBox box = Plugin.Field<TextBox>(dialog, "stepoverBox");
				// Clear first so the text holds only what is typed next.
				box.Text = "";
				Type(box, 'a');
				Type(box, '8');
				typed = box.Text;
				Plugin.Field<Button>(dialog, "CancelButton").PerformClick();
			});

			Assert.Equal("8", typed);
		}

		[Fact]
		public void HelpShowsNothingAndLeavesTheDialogOpen()
		{
			bool open = false;
			List<string> messages = Plugin.Run(new CADView(), dialog =>
			{
				// OnHelpRequested is protected, so it is called by reflection to stand for a help
				// request.
				typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(dialog, new object[] { new HelpEventArgs(Point.Empty) });
				open = dialog.Visible;
				Plugin.Field<Button>(dialog, "CancelButton").PerformClick();
			});

			Assert.True(open);
			Assert.Empty(messages);
		}

		/// <summary>
		/// Sends the box the character message that a key press sends it.
		/// </summary>
		private static void Type(TextBox box, char key)
		{
			const int WM_CHAR = 0x0102;
			// WM_CHAR carries the character in wParam, the way a real key press arrives.
			object[] message = { Message.Create(box.Handle, WM_CHAR, (IntPtr)key, IntPtr.Zero) };
			// WndProc is protected, so reflection is needed to deliver the message.
			typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, message);
		}
	}
}
