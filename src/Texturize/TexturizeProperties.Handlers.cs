/*
 * Event handlers and helpers for the texturize options dialog. They re-stack the dialog's groups
 * and buttons according to the selected mode, map a menu name to a MenuPositions value and filter
 * typed characters. On OK they copy control values and save the configuration. They also show help
 * by writing an embedded resource out to a file and opening it, and they release the form's
 * components. LayoutControls has to run again whenever the mode radio buttons change so that
 * positions stay consistent.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Diagnostics;
using App.Drawing;
namespace Texturize
{
    public partial class TexturizeProperties : System.Windows.Forms.Form
    {
        private void LayoutControls(object sender, EventArgs e)
        {
            // Every size and position below depends on this one flag, so the layout has exactly
            // two states.
            bool showDetails = radioGouge.Checked;
            UiHelpers.SetControlAutoSize(NameLabel, showDetails, 57, 114);
            UiHelpers.SetControlAutoSize(HintLabel, showDetails, 504, 435);
            UiHelpers.SetControlAutoSize(ValueLabel, showDetails, 946, 1017);
            UiHelpers.SetControlAutoSize(gougeDetailTrackBar, showDetails, 973, 902);

            // ModeGroup must be resized first, because OptionsGroup's new Y is read from it. For
            // example, with ModeGroup at Y=10 and detail shown (height 96), OptionsGroup moves to
            // 10+96+5=111.
            this.ModeGroup.Size = new System.Drawing.Size(this.ModeGroup.Size.Width, showDetails ? 96 : 48);
            this.OptionsGroup.Location = new System.Drawing.Point(
                this.OptionsGroup.Location.X,
                this.ModeGroup.Location.Y + this.ModeGroup.Size.Height + 5);
            // TitleLabel, OkButton and CancelButton all get the same Y, 5 pixels below
            // OptionsGroup, so they sit on one row.
            this.TitleLabel.Location = new System.Drawing.Point(
                this.TitleLabel.Location.X,
                this.OptionsGroup.Location.Y + this.OptionsGroup.Size.Height + 5);
            this.OkButton.Location = new System.Drawing.Point(
                this.OkButton.Location.X,
                this.OptionsGroup.Location.Y + this.OptionsGroup.Size.Height + 5);
            this.CancelButton.Location = new System.Drawing.Point(
                this.CancelButton.Location.X,
                this.OptionsGroup.Location.Y + this.OptionsGroup.Size.Height + 5);
        }

        private MenuPositions ResolveMenuPosition(string s)
        {
            // Matching is case-sensitive on the trimmed text, and any unrecognised name falls back
            // to Draw rather than failing.
            switch (UiHelpers.Trim(s, 370, 292))
            {
                case "Draw": return MenuPositions.Draw;
                case "Edit": return MenuPositions.Edit;
                case "File": return MenuPositions.File;
                case "Help": return MenuPositions.Help;
                case "Machining": return MenuPositions.Machining;
                case "Plugins": return MenuPositions.Plugins;
                case "Script": return MenuPositions.Script;
                case "Tools": return MenuPositions.Tools;
                case "View": return MenuPositions.View;
                default: return MenuPositions.Draw;
            }
        }

        private void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the event handled drops any character not found in the decoded string, so
            // the control never receives it.
            if (ResourceAssemblyLoader.DecodeString(822959717).IndexOf(e.KeyChar) < 0)
            {
                e.Handled = true;
            }
        }

        private void HandleOkClick(object sender, EventArgs e)
        {
            // Control values are applied before saving, so the saved configuration reflects what
            // the user entered.
            this.ApplyControlValues();
            SaveConfig();
        }

        private void StoreSetting(System.Configuration.Configuration config, string key, string value)
        {
            // Removing an existing entry before adding it again leaves the key holding only the
            // new value.
            if (config.AppSettings.Settings[key] != null)
            {
                config.AppSettings.Settings.Remove(key);
            }
            config.AppSettings.Settings.Add(key, value);
        }

        private void ShowHelp()
        {
            try
            {
                // If the resource is missing, the stream is null and help is silently skipped.
                using (Stream stream = this.GetType().Assembly.GetManifestResourceStream(ResourceAssemblyLoader.DecodeString(822959716)))
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string text = reader.ReadToEnd();
                            // The text is rewritten before it is saved, so the opened file holds
                            // the substituted content.
                            text = text.Replace(ResourceAssemblyLoader.DecodeString(822959739), ResourceAssemblyLoader.DecodeString(822959706));
                            string path = UiHelpers.CombinePath(UiHelpers.GetFolder(462, 408), ResourceAssemblyLoader.DecodeString(822959738), 931, 923);
                            UiHelpers.WriteTextFile(path, text, 692, 695);
                            // The file is written completely before it is started, so the program
                            // that opens it sees the finished text.
                            Process.Start(path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading, writing or starting the file is reported in a message
                // box instead of propagating out of the event handler.
                MessageBox.Show(ex.Message, ResourceAssemblyLoader.DecodeString(822959737));
            }
        }

        private void HandleHelpButtonClicked(object sender, CancelEventArgs e)
        {
            this.ShowHelp();
            // Cancelling the click keeps the form out of its help cursor mode, since help was
            // shown already.
            e.Cancel = true;
        }

        private void HandleHelpRequest(object sender, HelpEventArgs hlpevent)
        {
            this.ShowHelp();
            // Marking the request handled stops it from being passed on for further default help
            // processing.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization. The base class is always called afterwards.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
