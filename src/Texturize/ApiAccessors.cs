/*
 * Each method is a static pass-through that makes one .NET, WinForms or CamBam call (a property
 * read or write, an event subscription or a method call) for its caller. The call is gated by two
 * integer arguments: the method XORs key2 with key1 and acts only when the result equals a
 * constant fixed for that method. The enclosing while (true) loop returns from inside the matching
 * case, so a pair that misses every case never returns. A few methods accept two constants and
 * pick one of two related operations by which one the keys produce. The two classes hold no
 * fields, so the methods share no state and need no call order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CamBam.UI;
using System.Reflection;
using System.IO;
using CamBam.Geom;
using CamBam.CAD;
using System.Drawing;
using System.Collections;

namespace Texturize
{
    internal sealed class ApiAccessors
    {
        /// <summary>
        /// The incoming value of result is not read, because bool.TryParse assigns its out argument
        /// in every case, false when parsing fails. Any pair whose XOR is 127 selects the call, for
        /// example key1 = 0 and key2 = 127.
        /// </summary>
        internal static bool ParseBool(string text, ref bool result, int key1, int key2)
        {
            while (true)
            {
                // Neither key changes inside the loop, so the selector is the same on every pass
                // and a non-matching pair spins here forever. XOR is symmetric, so swapping key1
                // and key2 selects the same case.
                switch (key2 ^ key1)
                {
                    case 127:
                        return bool.TryParse(text, out result);
                }
            }
        }

        /// <summary>
        /// Assigning CheckBox.Checked raises CheckedChanged when the new value differs from the
        /// current one, so handlers attached to the box run from inside this call.
        /// </summary>
        internal static void SetChecked(CheckBox checkBox, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 37:
                        checkBox.Checked = value;
                        return;
                }
            }
        }

        /// <summary>
        /// The point goes to the end of the polyline's point sequence; the list returned by
        /// GetPolylinePoints below shows it.
        /// </summary>
        internal static void AddPolylinePoint(Polyline polyline, Point3F point, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 73:
                        polyline.Add(point);
                        return;
                }
            }
        }

        /// <summary>
        /// The returned list is what GetPolylineItem and GetItemEnumerator below take as their
        /// items argument.
        /// </summary>
        internal static PolylineItemList GetPolylinePoints(Polyline polyline, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 4:
                        return polyline.Points;
                }
            }
        }

        /// <summary>
        /// MemoryStream.ToArray copies the stream's whole contents whatever its current Position,
        /// so the caller need not rewind the stream first.
        /// </summary>
        internal static byte[] ToByteArray(MemoryStream stream, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 33:
                        return stream.ToArray();
                }
            }
        }

        internal static ICADView GetActiveView(CamBamUI ui, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 54:
                        return ui.ActiveView;
                }
            }
        }

        /// <summary>
        /// Location is a System.Drawing.Point value. It fits the ref parameter of
        /// ApiForwarders.GetPointComponent, which reads its X or Y.
        /// </summary>
        internal static System.Drawing.Point GetControlLocation(Control control, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 122:
                        return control.Location;
                }
            }
        }

        /// <summary>
        /// Shares the selector constant 127 with ParseBool; each method tests only its own
        /// constant, so equal constants in different methods do not interact.
        /// </summary>
        internal static PolylineItem GetPolylineItem(PolylineItemList items, int index, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 127:
                        return items[index];
                }
            }
        }

        /// <summary>
        /// The enumerator is non-generic, so each Current comes back typed as object and the caller
        /// must cast it to the item type.
        /// </summary>
        internal static IEnumerator GetItemEnumerator(PolylineItemList items, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 37:
                        return items.GetEnumerator();
                }
            }
        }

        internal static void SetShortcutKeys(ToolStripMenuItem menuItem, Keys keys, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 62:
                        menuItem.ShortcutKeys = keys;
                        return;
                }
            }
        }

        internal static void SetUseVisualStyleBackColor(ButtonBase button, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 4:
                        button.UseVisualStyleBackColor = value;
                        return;
                }
            }
        }

        /// <summary>
        /// The bool comes straight from Entity.ApplyTransformation; this wrapper adds no handling
        /// of its own.
        /// </summary>
        internal static bool ApplyEntityTransformation(Entity entity, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 62:
                        return entity.ApplyTransformation();
                }
            }
        }

        /// <summary>
        /// += adds a subscription each time. Calling this twice with the same handler makes the
        /// handler run twice per click.
        /// </summary>
        internal static void AddClickHandler(Control control, EventHandler handler, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 4:
                        control.Click += handler;
                        return;
                }
            }
        }

        /// <summary>
        /// Type.GetTypeFromHandle turns a RuntimeTypeHandle, such as the one behind a typeof
        /// expression, into its Type object.
        /// </summary>
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 56:
                        return Type.GetTypeFromHandle(handle);
                }
            }
        }

        internal static void SetFormattingEnabled(ListControl listControl, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 57:
                        listControl.FormattingEnabled = value;
                        return;
                }
            }
        }

        /// <summary>
        /// AppDomain.ResourceResolve is raised when the runtime cannot find a requested manifest
        /// resource. As with AddClickHandler, each call adds another subscription.
        /// </summary>
        internal static void AddResourceResolveHandler(AppDomain domain, ResolveEventHandler handler, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 123:
                        domain.ResourceResolve += handler;
                        return;
                }
            }
        }

        /// <summary>
        /// The selector picks the source. With key1 = 3 and key2 = 16, 3 ^ 16 = 19 reads
        /// Environment.CurrentDirectory. With key1 = 4 and key2 = 16, 4 ^ 16 = 20 calls
        /// Directory.GetCurrentDirectory. Both report the process working directory.
        /// </summary>
        internal static string GetCurrentDirectoryPath(int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 19:
                        return Environment.CurrentDirectory;
                    case 20:
                        return Directory.GetCurrentDirectory();
                }
            }
        }

        /// <summary>
        /// A null text makes the Length access throw NullReferenceException rather than return 0.
        /// </summary>
        internal static int GetStringLength(string text, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 93:
                        return text.Length;
                }
            }
        }

        /// <summary>
        /// GetType is an instance call, so a null value throws NullReferenceException.
        /// </summary>
        internal static Type GetObjectType(object value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 69:
                        return value.GetType();
                }
            }
        }

        internal static Assembly GetTypeAssembly(Type type, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 14:
                        return type.Assembly;
                }
            }
        }
    }


    /// <summary>
    /// Follows the same two-key gating as ApiAccessors with its own set of constants. It has its
    /// own GetStringLength, gated by 90 instead of 93.
    /// </summary>
    internal sealed class ApiForwarders
    {
        internal static void SetRadioChecked(RadioButton radioButton, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 15:
                        radioButton.Checked = value;
                        return;
                }
            }
        }

        internal static void AddLayer(LayerCollection layers, Layer layer, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 117:
                        layers.Add(layer);
                        return;
                }
            }
        }

        /// <summary>
        /// The offset, tolerance and both flags pass unchanged and in the same order to
        /// Polyline.CreateOffsetPolyline. The result is an array because one offset can yield
        /// several polylines.
        /// </summary>
        internal static Polyline[] CreateOffsetPolyline(Polyline polyline, double offset, double tolerance, bool flag1, bool flag2, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 79:
                        return polyline.CreateOffsetPolyline(offset, tolerance, flag1, flag2);
                }
            }
        }

        /// <summary>
        /// ArrayList's indexer returns object, so the caller casts the item. An index outside
        /// 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetListItem(ArrayList list, int index, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 5:
                        return list[index];
                }
            }
        }

        /// <summary>
        /// The point is passed by ref, but only its components are read. With key1 = 3 and key2 =
        /// 32, 3 ^ 32 = 35 returns X; with key1 = 4 and key2 = 32, 4 ^ 32 = 36 returns Y.
        /// </summary>
        internal static int GetPointComponent(ref System.Drawing.Point point, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 35:
                        return point.X;
                    case 36:
                        return point.Y;
                }
            }
        }

        internal static void SetControlSize(Control control, Size size, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 105:
                        control.Size = size;
                        return;
                }
            }
        }

        /// <summary>
        /// Layout logic stays suspended on this control until ResumeLayout is called on the same
        /// control.
        /// </summary>
        internal static void SuspendControlLayout(Control control, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 38:
                        control.SuspendLayout();
                        return;
                }
            }
        }

        /// <summary>
        /// MessageBox.Show blocks until the user dismisses the box, then returns the button
        /// pressed, OK for this two-argument form.
        /// </summary>
        internal static DialogResult ShowMessageBox(string text, string caption, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 117:
                        return MessageBox.Show(text, caption);
                }
            }
        }

        internal static string GetExceptionMessage(Exception exception, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 79:
                        return exception.Message;
                }
            }
        }

        /// <summary>
        /// Setting HelpEventArgs.Handled to true tells WinForms that the help request has been
        /// dealt with, so it is not passed on further.
        /// </summary>
        internal static void SetHandled(HelpEventArgs args, bool value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 94:
                        args.Handled = value;
                        return;
                }
            }
        }

        internal static Size GetControlSize(Control control, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 13:
                        return control.Size;
                }
            }
        }

        /// <summary>
        /// Returns the identity matrix from Matrix4x4F.Identity, which can be handed to
        /// SetEntityTransform below.
        /// </summary>
        internal static Matrix4x4F GetIdentityMatrix(int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 35:
                        return Matrix4x4F.Identity;
                }
            }
        }

        internal static Entity CloneEntity(Entity entity, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 38:
                        return entity.Clone();
                }
            }
        }

        internal static void SetEntityTransform(Entity entity, Matrix4x4F transform, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 105:
                        entity.Transform = transform;
                        return;
                }
            }
        }

        internal static void SetCursor(Control control, Cursor cursor, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 58:
                        control.Cursor = cursor;
                        return;
                }
            }
        }

        /// <summary>
        /// The selector picks which TrackBar property receives value. For example, 1 ^ 8 = 9 sets
        /// LargeChange and 0 ^ 8 = 8 sets Value. Value must lie within Minimum..Maximum, or
        /// WinForms throws ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetTrackBarValue(TrackBar trackBar, int value, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 9:
                        trackBar.LargeChange = value;
                        return;
                    case 8:
                        trackBar.Value = value;
                        return;
                }
            }
        }

        /// <summary>
        /// Despite the name, one constant writes Name and the other writes Text. With key1 = 1 and
        /// key2 = 34, 1 ^ 34 = 35 sets control.Name; with key1 = 0 and key2 = 34 the result is 34
        /// and sets control.Text.
        /// </summary>
        internal static void SetControlText(Control control, string text, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 35:
                        control.Name = text;
                        return;
                    case 34:
                        control.Text = text;
                        return;
                }
            }
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than count, and returns 0 at end of stream. A caller
        /// that needs all count bytes must call again until the total is reached.
        /// </summary>
        internal static int ReadStream(Stream stream, byte[] buffer, int offset, int count, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 44:
                        return stream.Read(buffer, offset, count);
                }
            }
        }

        internal static Polyline GetOuterCurve(CamBam.CAD.Region region, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 16:
                        return region.OuterCurve;
                }
            }
        }

        /// <summary>
        /// min and max are passed by ref and filled in by Entity.GetExtrema. The caller reads the
        /// bounds from its own variables after the call.
        /// </summary>
        internal static void GetEntityExtrema(Entity entity, ref Point3F min, ref Point3F max, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 40:
                        entity.GetExtrema(ref min, ref max);
                        return;
                }
            }
        }

        /// <summary>
        /// Same as ApiAccessors.GetStringLength except for the selector: the keys must XOR to 90,
        /// for example 0 and 90, not 93.
        /// </summary>
        internal static int GetStringLength(string text, int key1, int key2)
        {
            while (true)
            {
                switch (key2 ^ key1)
                {
                    case 90:
                        return text.Length;
                }
            }
        }
    }
}
