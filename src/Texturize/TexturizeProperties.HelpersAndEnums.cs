/*
 * Static wrappers let the form reach entity bounds, control sizes, string characters, object
 * types, dialogs and cancel state through accessor classes, and two enums name bit flags and menu
 * positions. Most wrappers ignore their own key1 and key2 and pass fixed numbers onward instead.
 */
using System;
using System.Drawing;
using CamBam.CAD;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using CamBam.Geom;

namespace Texturize
{
    public partial class TexturizeProperties : System.Windows.Forms.Form
    { 
		/// <summary>
		/// Despite its name, this only forwards to ApiForwarders.GetEntityExtrema; min and max go
		/// by reference, so the caller reads the results from them.
		/// </summary>
		internal static void ApplyTexture(Entity entity, ref Point3F min, ref Point3F max, int key1, int key2)
		{
			ApiForwarders.GetEntityExtrema(entity, ref min, ref max, 548, 524);
		}

		internal static Size GetControlSize(Control control, int key1, int key2)
		{
			return ApiForwarders.GetControlSize(control, 550, 555);
		}

		internal static int GetSizeDimension(ref Size size, int key1, int key2)
		{
			// Only here do the caller's keys matter: when key2 XOR key1 equals 79 one fixed pair
			// is sent onward, otherwise the other pair.
			if ((key2 ^ key1) == 79)
			{
				return global::App.Drawing.ApiAccessors.GetSizeDimension(ref size, 113, 13);
			}
			return global::App.Drawing.ApiAccessors.GetSizeDimension(ref size, 939, 982);
		}

		internal static int FindCharIndex(string text, char value, int key1, int key2)
		{
			return global::App.Drawing.StringTable.FindCharIndex(text, value, 428, 455);
		}

		internal static Type GetObjectType(object value, int key1, int key2)
		{
			return ApiAccessors.GetObjectType(value, 124, 57);
		}

		internal static Assembly GetTypeAssembly(Type type, int key1, int key2)
		{
			return ApiAccessors.GetTypeAssembly(type, 482, 492);
		}

		internal static DialogResult ShowFormDialog(Form form, int key1, int key2)
		{
			return ObjectAccessors.ShowFormDialog(form, 186, 247);
		}

		internal static void SetCancelState(CancelEventArgs e, bool cancel, int key1, int key2)
		{
			global::App.Drawing.ApiAccessors.SetCancel(e, cancel, 898, 897);
		}

		internal static void SetButtonResult(Button button, DialogResult result, int key1, int key2)
		{
			global::App.Drawing.StringTable.SetDialogResult(button, result, 583, 585);
		}

		internal static char GetCharAt(string text, int index, int key1, int key2)
		{
			return global::App.Drawing.StringTable.GetCharAt(text, index, 112, 41);
		}

		/// <summary>
		/// Members are powers of two so they combine, for example FlatX | FlatZ gives 5.
		/// </summary>
		[Flags]
		public enum Flat : int
		{
			None = 0,
			FlatX = 1,
			FlatY = 2,
			FlatZ = 4,
		}

		/// <summary>
		/// Values run from 0 to 8 in alphabetical order of the names.
		/// </summary>
		public enum MenuPositions : int
		{
			Draw = 0,
			Edit = 1,
			File = 2,
			Help = 3,
			Machining = 4,
			Plugins = 5,
			Script = 6,
			Tools = 7,
			View = 8,
		}
	}
}
