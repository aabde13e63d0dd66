/*
 * Shows each ACC_DEVICE row of the workspace as one list row ordered by IP_ADDRESS, reading the
 * table once when the control is built. Each row keeps its DEVICE_ID in Tag, which SelectedItemIds
 * reads back, and selection changes of the inner list are passed on as SelectionChanged. A
 * database error while reading leaves the list empty instead of failing the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using Fenvevo.Core.Workbench;
using Fenvevo.Device.Services.DeviceConnection;

namespace Fenvevo.Device.Workbench
{
    /// <summary>
    /// The workbench's device list: one row a device of the workspace (model, address, host name).
    /// </summary>
    public class DeviceListView : UserControl, IManagerView
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("remotefax.log");

        private readonly ListView listView = new ListView();

        public event EventHandler SelectionChanged;

        public DeviceListView()
        {
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.Columns.Add("Model", 220);
            listView.Columns.Add("Address", 140);
            listView.Columns.Add("Host name", 200);
            // Forwards with the view, not the inner ListView, as sender and with empty arguments;
            // the null check covers having no subscribers.
            listView.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, EventArgs.Empty);
                }
            };
            Controls.Add(listView);
            LoadDevices();
        }

        /// <summary>
        /// The DEVICE_IDs of the selected rows.
        /// </summary>
        public List<string> SelectedItemIds
        {
            get
            {
                List<string> ids = new List<string>();
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    ids.Add((string)item.Tag);
                }
                return ids;
            }
        }

        private void LoadDevices()
        {
            // BeginUpdate stops repainting while rows are added; EndUpdate also runs after a
            // caught DbException, so a failed read still repaints the cleared list.
            listView.BeginUpdate();
            listView.Items.Clear();
            try
            {
                foreach (DataRow row in AccDeviceTable.Select("SELECT DEVICE_ID, MODEL_NAME, IP_ADDRESS, HOST_NAME FROM ACC_DEVICE ORDER BY IP_ADDRESS").Rows)
                {
                    ListViewItem item = new ListViewItem(new string[] { row["MODEL_NAME"] as string, row["IP_ADDRESS"] as string, row["HOST_NAME"] as string });
                    // Tag keeps the column value as read, not through as string; SelectedItemIds
                    // casts it back to string.
                    item.Tag = row["DEVICE_ID"];
                    listView.Items.Add(item);
                }
            }
            catch (DbException ex)
            {
                // A start from the command line may leave no workspace loaded: the list stays empty.
                logger.Info("DeviceListView: no workspace database to list devices from: " + ex.Message);
            }
            listView.EndUpdate();
        }
    }
}
