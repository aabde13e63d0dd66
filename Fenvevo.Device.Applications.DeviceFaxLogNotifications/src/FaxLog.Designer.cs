namespace Fenvevo.Device.Applications.DeviceFaxLogNotifications
{
    partial class FaxLog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaxLog));
            this.notifyFax = new System.Windows.Forms.NotifyIcon(this.components);
            this.device1 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerDevice1 = new System.ComponentModel.BackgroundWorker();
            this.device2 = new System.Windows.Forms.Timer(this.components);
            this.device3 = new System.Windows.Forms.Timer(this.components);
            this.device4 = new System.Windows.Forms.Timer(this.components);
            this.device5 = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorkerDevice2 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerDevice3 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerDevice4 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerDevice5 = new System.ComponentModel.BackgroundWorker();
            this.scheduler = new System.Windows.Forms.Timer(this.components);
            this.schedulerWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // notifyFax
            // 
            resources.ApplyResources(this.notifyFax, "notifyFax");
            // 
            // device1
            // 
            this.device1.Interval = 60000;
            this.device1.Tick += new System.EventHandler(this.device1_Tick);
            // 
            // backgroundWorkerDevice1
            // 
            this.backgroundWorkerDevice1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDevice1_DoWork);
            // 
            // device2
            // 
            this.device2.Interval = 60000;
            this.device2.Tick += new System.EventHandler(this.device2_Tick);
            // 
            // device3
            // 
            this.device3.Interval = 60000;
            this.device3.Tick += new System.EventHandler(this.device3_Tick);
            // 
            // device4
            // 
            this.device4.Interval = 60000;
            this.device4.Tick += new System.EventHandler(this.device4_Tick);
            // 
            // device5
            // 
            this.device5.Interval = 60000;
            this.device5.Tick += new System.EventHandler(this.device5_Tick);
            // 
            // backgroundWorkerDevice2
            // 
            this.backgroundWorkerDevice2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDevice2_DoWork);
            // 
            // backgroundWorkerDevice3
            // 
            this.backgroundWorkerDevice3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDevice3_DoWork);
            // 
            // backgroundWorkerDevice4
            // 
            this.backgroundWorkerDevice4.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDevice4_DoWork);
            // 
            // backgroundWorkerDevice5
            // 
            this.backgroundWorkerDevice5.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDevice5_DoWork);
            // 
            // FaxLog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaxLog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.VisibleChanged += new System.EventHandler(this.FaxLog_VisibleChanged);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.NotifyIcon notifyFax;
        private System.Windows.Forms.Timer device1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDevice1;
        private System.Windows.Forms.Timer device2;
        private System.Windows.Forms.Timer device3;
        private System.Windows.Forms.Timer device4;
        private System.Windows.Forms.Timer device5;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDevice2;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDevice3;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDevice4;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDevice5;
        private System.Windows.Forms.Timer scheduler;
        private System.ComponentModel.BackgroundWorker schedulerWorker;
    }
}
