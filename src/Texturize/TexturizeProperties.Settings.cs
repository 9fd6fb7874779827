/*
 * Moves the texturize form's settings between its controls, its properties and an XML
 * configuration file at ConfigFile, with every value held as an appSettings string. The Read
 * helpers fill controls from a loaded Configuration and fall back to defaults when a key is
 * missing or unparseable. ApplyControlValues turns control contents into properties. SaveConfig
 * writes properties and some control state back. Numbers are written and parsed with the invariant
 * culture, so the file reads the same under any regional setting.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CamBam.CAD;
using CamBam.Geom;
using System.Configuration;
using App.Drawing;

namespace Texturize
{
    public partial class TexturizeProperties : Form
    {
        public void SaveConfig()
        {
            Configuration cfg;
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                fileMap.ExeConfigFilename = ConfigFile;
                // ConfigurationUserLevel.None opens the file named by ConfigFile itself rather
                // than a per-user configuration.
                cfg = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                // The flag test is true only when the FlatX bit is set in Flatness, and it is
                // stored as "True" or "False".
                StoreSetting(cfg, "DoubleXDensity", ((Flatness & Flat.FlatX) == Flat.FlatX).ToString());
                StoreSetting(cfg, "JitterMinX", JitterMinX.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "JitterMaxX", JitterMaxX.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "ShowMargins", ((Flatness & Flat.FlatY) == Flat.FlatY).ToString());
                StoreSetting(cfg, "JitterMaxY", JitterMaxY.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "JitterMinY", JitterMinY.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "UseGouge", ((Flatness & Flat.FlatZ) == Flat.FlatZ).ToString());
                // Some key names are produced by DecodeString, so they cannot be found by
                // searching for literal text here.
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959696), JitterMaxZ.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959697), JitterMinZ.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959703), FillStepover.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "FillMargin", FillMargin.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959701), SegmentSize.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, "MenuPosition", menuPositionBox.Text);
                // The track bar position is stored as a plain integer string.
                StoreSetting(cfg, "Flatness", gougeDetailTrackBar.Value.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959722), checkShowMargins.Checked.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959721), checkDoubleXDensity.Checked.ToString(CultureInfo.InvariantCulture));
                StoreSetting(cfg, ResourceAssemblyLoader.DecodeString(822959723), radioGouge.Checked.ToString(CultureInfo.InvariantCulture));
                // Nothing is written until Save runs, so an exception in any earlier step leaves
                // the file untouched. The empty catch swallows every exception, so the caller
                // never learns that saving failed.
                cfg.Save();
            }
            catch (Exception)
            {
            }
        }

        private void ApplyControlValues()
        {
            double stepover; double margin;
            double maxX; double minX; double maxY; double minY; double maxZ; double minZ;
            double segment;
            // Each checked box adds its own bit, so checking X and Z gives FlatX | FlatZ and the Y
            // bit stays clear.
            Flatness = (checkFlatZ.Checked ? Flat.FlatZ : Flat.None) | (checkFlatY.Checked ? Flat.FlatY : Flat.None) | (checkFlatX.Checked ? Flat.FlatX : Flat.None);
            // Parsing here uses the invariant culture the boxes are filled in, and text that does
            // not parse leaves 0, so a blank or invalid box sets the value to zero.
            Double.TryParse(stepoverBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out stepover);
            FillStepover = stepover;
            Double.TryParse(marginBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out margin);
            FillMargin = margin;
            Double.TryParse(jitterMaxXBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxX);
            JitterMaxX = maxX;
            Double.TryParse(jitterMinXBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minX);
            JitterMinX = minX;
            Double.TryParse(jitterMaxYBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxY);
            JitterMaxY = maxY;
            Double.TryParse(jitterMinYBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minY);
            JitterMinY = minY;
            Double.TryParse(jitterMaxZBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out maxZ);
            JitterMaxZ = maxZ;
            Double.TryParse(jitterMinZBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out minZ);
            JitterMinZ = minZ;
            Double.TryParse(segmentSizeBox.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out segment);
            SegmentSize = segment;
            try
            {
                // If ResolveMenuPosition throws, the four assignments after it are skipped. The
                // numeric properties set above still keep their new values.
                MenuPosition = ResolveMenuPosition(menuPositionBox.Text);
                UseGouge = radioGouge.Checked;
                ShowMargins = checkShowMargins.Checked;
                DoubleXDensity = checkDoubleXDensity.Checked;
                GougeDetail = gougeDetailTrackBar.Value;
            }
            catch
            {}

        }

        private void ReadCheckBoxSetting(Configuration cfg, string name, CheckBox input)
        {
            string value;
            bool check;
            // A missing key becomes "false". TryParse leaves check false for text it rejects, so
            // only a saved "True" or "true" checks the box.
            value = (cfg.AppSettings.Settings[name]?.Value ?? "false");
            Boolean.TryParse(value, out check);
            input.Checked = check;

        }
        private void ReadRadioButtonSetting(Configuration cfg, string name, RadioButton input)
        {
            string value;
            bool check;
            // Works the same way as ReadCheckBoxSetting, but for a radio button.
            value = (cfg.AppSettings.Settings[name]?.Value ?? "false");
            Boolean.TryParse(value, out check);
            input.Checked = check;

        }

        private void ReadIntSetting(Configuration cfg, string name, out int input)
        {
            string value;
            int check;
            // A missing key gives null here, and TryParse then fails.
            value = cfg.AppSettings.Settings[name]?.Value;
            // Any missing or non-integer value yields 1. For example, "abc" gives 1 and "7" gives
            // 7.
            if (!Int32.TryParse(value, out check))
            { input = 1; }
            else { input = check; }
        }
        private void ReadDoubleSetting(Configuration cfg, string name, TextBox input)
        {
            string value;
            double result;
            value = cfg.AppSettings.Settings[name]?.Value;
            // A missing or unparseable value leaves the box text unchanged. Saved values are
            // invariant, and so is the parse.
            if (!Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return;
            }
            // Rewriting the parsed number normalizes the text. For example, a stored "1,000.50" is
            // accepted through AllowThousands and shown as "1000.5".
            input.Text = result.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void ReadMenuPositionSetting(Configuration cfg, string name, ComboBox input)
        {
            string value;
            MenuPositions result;
            // Draw is the fallback both for a missing key and for text that ResolveMenuPosition
            // rejects.
            result = MenuPositions.Draw;
            value = cfg.AppSettings.Settings[name]?.Value;
            if (value != null)
            {
                try
                {

                    result = ResolveMenuPosition(value);
                }
                catch (Exception)
                {
                    // Rejected text is reported in a message box, and the default is used so the
                    // form still loads.
                    MessageBox.Show("Ok I ducked that one up");
                    result = MenuPositions.Draw;
                }
            }
            // The combo box receives the enum member's name, which is the form that
            // ApplyControlValues later passes to ResolveMenuPosition.
            input.Text = result.ToString();
        }
    }
}
