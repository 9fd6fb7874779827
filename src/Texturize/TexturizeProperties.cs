/*
 * Shows and stores the texturing options: jitter ranges per axis, fill stepover and margin,
 * segment size, flat-axis checkboxes, a gouge or straight mode, a detail slider and where the
 * plugin's menu appears. The constructor builds the controls, fills the menu-position list and
 * then calls LoadConfig, which opens the settings file at ConfigFile, reads each saved value into
 * its control and then calls ApplyControlValues. Callers read the results through the public
 * properties, whose setters are private.
 */
using System.Windows.Forms;
using System.Configuration;
using App.Drawing;

namespace Texturize {
	/// <summary>
	/// Properties form
	/// </summary>
	public partial class TexturizeProperties : Form {
		private System.ComponentModel.IContainer components;
		private Button OkButton;
		private ToolTip toolTip;
		private Label labelFillStepover;
		private TextBox stepoverBox;
		private Label labelFillMargin;
		private TextBox marginBox;
		private Label labelJitterX;
		private TextBox jitterMinXBox;
		private Label labelSegmentSize;
		private TextBox segmentSizeBox;
		private Label labelJitterMin;
		private TextBox jitterMaxXBox;
		private Label labelJitterY;
		private Label labelJitterMax;
		private TextBox jitterMinYBox;
		private TextBox jitterMaxYBox;
		private Label labelJitterZ;
		private Label labelFlat;
		private TextBox jitterMinZBox;
		private TextBox jitterMaxZBox;
		private GroupBox OptionsGroup;
		private CheckBox checkFlatZ;
		private CheckBox checkFlatY;
		private CheckBox checkFlatX;
		private new Button CancelButton;
		private ComboBox menuPositionBox;
		private Label labelMenuPosition;
		private Label TitleLabel;
		private TrackBar gougeDetailTrackBar;
		private Label HintLabel;
		private Label NameLabel;
		private Label ValueLabel;
		private GroupBox ModeGroup;
		private RadioButton radioGouge;
		private RadioButton radioStraight;
		private CheckBox checkShowMargins;
		private CheckBox checkDoubleXDensity;
		/// <summary>
		/// Backing fields for the public properties below. Only code inside this class can set
		/// them, because every setter is private.
		/// </summary>
		private double fillMarginValue;
		private double fillStepoverValue;
		private Flat flatnessValue;
		private int gougeDetailValue;
		private double jitterMaxXValue;
		private double jitterMaxYValue;
		private double jitterMaxZValue;
		private double jitterMinXValue;
		private double jitterMinYValue;
		private double jitterMinZValue;
		private MenuPositions menuPositionValue;
		private double segmentSizeValue;
		private bool useGougeValue;
		private bool showMarginsValue;
		private bool doubleXDensityValue;

		/// <summary>
		/// The names of the nine MenuPositions, in the order of menuPositionBox's items; a saved
		/// position is matched by its text, so the order only sets the list's.
		/// </summary>
		private readonly string[] presetNames = {
		                                  	"Draw", "Edit", "File",
		                                  	"Help", "Machining", "Plugins",
		                                  	"Script", "Tools", "View"
		                                  };

		/// <summary>
		/// The steps run in a fixed order: controls are created first, then the list is filled,
		/// then settings are loaded, because LoadConfig writes into those controls.
		/// </summary>
		public TexturizeProperties() {
			InitializeComponent();
			SetControlTextOrName(TitleLabel, FormatText(ResourceAssemblyLoader.DecodeString(822959707), ResourceAssemblyLoader.DecodeString(822959706), 777, 803), 921, 931);
			// The items must exist before LoadConfig runs, since the saved menu position is
			// matched against the list's text.
			foreach (var item in presetNames) {
				menuPositionBox.Items.Add(item);
			}
			LoadConfig();
		}

		/// <summary>
		/// Built fresh on each read from a folder and a file name, so the path is never cached
		/// between calls.
		/// </summary>
		public string ConfigFile {
			get { return ObjectAccessors.ConcatStrings(UiHelpers.GetFolder(137, 220), ResourceAssemblyLoader.DecodeString(822959705), 5, 80); }
		}

		public double FillMargin {
			get { return fillMarginValue; }
			private set { fillMarginValue = value; }
		}

		public double FillStepover {
			get { return fillStepoverValue; }
			private set { fillStepoverValue = value; }
		}

		public Flat Flatness {
			get { return flatnessValue; }
			private set { flatnessValue = value; }
		}

		public int GougeDetail {
			get { return gougeDetailValue; }
			private set { gougeDetailValue = value; }
		}

		public double JitterMaxX {
			get { return jitterMaxXValue; }
			private set { jitterMaxXValue = value; }
		}

		public double JitterMaxY {
			get { return jitterMaxYValue; }
			private set { jitterMaxYValue = value; }
		}

		public double JitterMaxZ {
			get { return jitterMaxZValue; }
			private set { jitterMaxZValue = value; }
		}

		public double JitterMinX {
			get { return jitterMinXValue; }
			private set { jitterMinXValue = value; }
		}

		public double JitterMinY {
			get { return jitterMinYValue; }
			private set { jitterMinYValue = value; }
		}

		public double JitterMinZ {
			get { return jitterMinZValue; }
			private set { jitterMinZValue = value; }
		}

		public MenuPositions MenuPosition {
			get { return menuPositionValue; }
			private set { menuPositionValue = value; }
		}

		public double SegmentSize {
			get { return segmentSizeValue; }
			private set { segmentSizeValue = value; }
		}

		public bool UseGouge {
			get { return useGougeValue; }
			private set { useGougeValue = value; }
		}

		public bool ShowMargins {
			get { return showMarginsValue; }
			private set { showMarginsValue = value; }
		}

		public bool DoubleXDensity {
			get { return doubleXDensityValue; }
			private set { doubleXDensityValue = value; }
		}

		public void LoadConfig() {
			// If any step throws, the empty catch swallows the error. Controls read before the
			// failure keep their loaded values, later ones keep their designer defaults, and
			// ApplyControlValues is skipped.
			try {
				var map = new ExeConfigurationFileMap();
				// The map must point at ConfigFile before OpenConfiguration uses it, or a
				// different configuration file would be opened.
				UiHelpers.SetConfigFile(map, ConfigFile, 901, 896);
				// ConfigurationUserLevel.None opens the file named in the map itself, not a
				// per-user roaming or local copy.
				Configuration config = UiHelpers.OpenConfiguration(map, ConfigurationUserLevel.None, 697, 670);

				// The flat X, Y and Z boxes are kept under the keys DoubleXDensity, ShowMargins and
				// UseGouge, and the gouge detail under Flatness: saved settings use those keys.
				ReadCheckBoxSetting(config, "DoubleXDensity", checkFlatX);
				// Each axis follows the same pattern: its flat checkbox, then its minimum and
				// maximum jitter boxes.
				ReadDoubleSetting(config, "JitterMinX", jitterMinXBox);
				ReadDoubleSetting(config, "JitterMaxX", jitterMaxXBox);

				ReadCheckBoxSetting(config, "ShowMargins", checkFlatY);
				ReadDoubleSetting(config, "JitterMinY", jitterMinYBox);
				ReadDoubleSetting(config, "JitterMaxY", jitterMaxYBox);

				ReadCheckBoxSetting(config, "UseGouge", checkFlatZ);
				ReadDoubleSetting(config, ResourceAssemblyLoader.DecodeString(822959697), jitterMinZBox);
				ReadDoubleSetting(config, ResourceAssemblyLoader.DecodeString(822959696), jitterMaxZBox);

				// Stepover, margin and segment size are read as doubles into their text boxes,
				// like the jitter values.
				ReadDoubleSetting(config, ResourceAssemblyLoader.DecodeString(822959703), stepoverBox);
				ReadDoubleSetting(config, "FillMargin", marginBox);
				ReadDoubleSetting(config, ResourceAssemblyLoader.DecodeString(822959701), segmentSizeBox);

				ReadMenuPositionSetting(config, "MenuPosition", menuPositionBox);
				// Only radioGouge is read. radioStraight is not touched here, so it takes the
				// other state only through the radio group's own behaviour.
				ReadRadioButtonSetting(config, ResourceAssemblyLoader.DecodeString(822959723), radioGouge);
				ReadCheckBoxSetting(config, ResourceAssemblyLoader.DecodeString(822959722), checkShowMargins);

				ReadCheckBoxSetting(config, ResourceAssemblyLoader.DecodeString(822959721), checkDoubleXDensity);
				int flatness;
				// The detail value travels through a local int rather than a text box because a
				// track bar takes an integer position.
				ReadIntSetting(config, "Flatness", out flatness);
				UiHelpers.SetTrackBarValue(gougeDetailTrackBar, flatness, 814, 833);

				// Runs only after every control has been filled, so it sees the complete loaded
				// set.
				ApplyControlValues();
			} catch {
			}
		}
	}
}
