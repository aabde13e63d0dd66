using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Splash;
using Fenvevo.Core.Workbench.Gui;
using log4net;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// The main window: a menu strip from /Fenvevo/Workbench/MainMenu, a tool strip from
    /// /Fenvevo/Workbench/Toolbar and the manager view from /Fenvevo/Workbench/ManagerView filling
    /// the rest (an empty area when no add-in registers one). When the view's selection changes,
    /// every menu and toolbar item updates its state from its conditions.
    /// </summary>
    public class WorkbenchForm : Form
    {
        public const string MAINMENU_PATH = "/Fenvevo/Workbench/MainMenu";
        public const string TOOLBAR_PATH = "/Fenvevo/Workbench/Toolbar";
        public const string MANAGERVIEW_PATH = "/Fenvevo/Workbench/ManagerView";

        private static ILog logger = LogManager.GetLogger("remotefax.log");
        private static WorkbenchForm instance;

        private MenuStrip menuStrip;
        private ToolStrip toolStrip;
        private IManagerView activeManagerView;
        private List<IStatusUpdate> statusItems = new List<IStatusUpdate>();

        public WorkbenchForm()
        {
            instance = this;
            this.Text = ResourceService.GetString("remote_fax");
            this.ClientSize = new Size(900, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.menuStrip = new MenuStrip();
            this.menuStrip.Name = "menuStrip";
            this.toolStrip = new ToolStrip();
            this.toolStrip.Name = "toolStrip";

            // The view is added first: docking goes from the last added control, so the strips
            // take the top and the view fills what is left.
            CreateManagerView();
            CreateMainMenu();
            CreateToolbar();
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
        }

        /// <summary>
        /// The workbench window (the last one created), or null before one exists.
        /// </summary>
        public static WorkbenchForm Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The manager view an add-in registered, or null.
        /// </summary>
        public IManagerView ActiveManagerView
        {
            get { return activeManagerView; }
        }

        /// <summary>
        /// Updates the visible/enabled state of every menu and toolbar item.
        /// </summary>
        private void UpdateStatus()
        {
            foreach (IStatusUpdate item in statusItems)
            {
                item.UpdateStatus();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Splash.CloseForm();
            Activate();
        }

        private void CreateManagerView()
        {
            foreach (Control view in AddInTree.BuildItems<Control>(MANAGERVIEW_PATH, this, false))
            {
                if (view == null)
                {
                    continue;
                }
                view.Dock = DockStyle.Fill;
                this.Controls.Add(view);
                activeManagerView = view as IManagerView;
                if (activeManagerView != null)
                {
                    activeManagerView.SelectionChanged += OnSelectionChanged;
                }
                break;
            }
        }

        private void CreateMainMenu()
        {
            foreach (Codon codon in AddInTree.GetCodons(MAINMENU_PATH))
            {
                MenuCommandItem menu = new MenuCommandItem(codon, this);
                statusItems.Add(menu);
                foreach (Codon child in AddInTree.GetCodons(MAINMENU_PATH + "/" + codon.Id))
                {
                    MenuCommandItem item = new MenuCommandItem(child, this);
                    statusItems.Add(item);
                    menu.DropDownItems.Add(item);
                }
                this.menuStrip.Items.Add(menu);
            }
        }

        private void CreateToolbar()
        {
            foreach (Codon codon in AddInTree.GetCodons(TOOLBAR_PATH))
            {
                try
                {
                    ToolStripItem item;
                    if (codon.Properties["type"] == "NumericTextBox")
                    {
                        item = new ToolBarNumericTextBox(codon, this);
                    }
                    else
                    {
                        item = new ToolbarStripButton(codon, this);
                    }
                    statusItems.Add((IStatusUpdate)item);
                    this.toolStrip.Items.Add(item);
                }
                catch (Exception ex)
                {
                    logger.Error("WorkbenchForm: cannot create toolbar item " + codon.Id, ex);
                }
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateStatus();
        }
    }
}
