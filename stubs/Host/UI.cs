// Stand-in for the CAD host program's user interface types (namespace CamBam.UI): not the real
// host. Only the members that the plug-in uses.
using System.Windows.Forms;
using CamBam.CAD;

namespace CamBam.UI
{
	public interface ICADView
	{
		object[] SelectedEntities { get; }
		CADFile CADFile { get; }
		void RefreshView();
	}

	public class CamBamUI
	{
		public MainMenus Menus = new MainMenus();
		public ICADView ActiveView;
	}

	/// <summary>
	/// The main window's menus, one for each place the plug-in can put its command.
	/// </summary>
	public class MainMenus
	{
		public ToolStripMenuItem mnuFile = new ToolStripMenuItem("&File");
		public ToolStripMenuItem mnuEdit = new ToolStripMenuItem("&Edit");
		public ToolStripMenuItem mnuView = new ToolStripMenuItem("&View");
		public ToolStripMenuItem mnuDraw = new ToolStripMenuItem("&Draw");
		public ToolStripMenuItem mnuMachining = new ToolStripMenuItem("&Machining");
		public ToolStripMenuItem mnuScript = new ToolStripMenuItem("&Script");
		public ToolStripMenuItem mnuPlugins = new ToolStripMenuItem("&Plugins");
		public ToolStripMenuItem mnuTools = new ToolStripMenuItem("&Tools");
		public ToolStripMenuItem mnuHelp = new ToolStripMenuItem("&Help");

		public ToolStripMenuItem[] All
		{
			get { return new[] { mnuFile, mnuEdit, mnuView, mnuDraw, mnuMachining, mnuScript, mnuPlugins, mnuTools, mnuHelp }; }
		}
	}
}
