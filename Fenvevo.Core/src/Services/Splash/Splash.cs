/*
 * Shows a borderless splash form on its own background thread, which runs its own message loop.
 * ShowSplash stores the texts in static fields, starts that thread and blocks on a monitor until
 * ShowForm has created the instance. Status text is handed over through a static field, which a 50
 * ms timer copies into a label. CloseForm only reverses the opacity step, so the timer fades the
 * form out and disposes it on its own thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;



using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Splash.Properties;


namespace Fenvevo.Core.Services.Splash
{
    /// <summary>
    /// http://msdn.microsoft.com/en-gb/magazine/cc188724.aspx
    /// </summary>
    public class Splash : Form
    {
        #region Members

		/// <summary>
		/// Guards the handoff of splashInstance between the thread calling ShowSplash and the
		/// splash thread.
		/// </summary>
		static readonly object locker = new object();
		/// <summary>
		/// While this is non-null, ShowSplash returns at once without starting another thread.
		/// </summary>
		static Splash splashInstance=null;
		static Thread splashThread=null;
        /// <summary>
        /// These texts are read by the constructor on the splash thread, so ShowSplash assigns them
        /// before starting that thread.
        /// </summary>
        static string splashCopyright;
        static string splashVersion;
        static string splashAllRightsReserved;
        static string splashStatus;
        /// <summary>
        /// Opacity step per tick. A positive value fades in: 0 to 0.33, 0.66, then 0.99 in three
        /// ticks, after which stepping stops because 0.99 is not below 0.98. CloseForm replaces it
        /// with -0.1, which fades out in about ten ticks.
        /// </summary>
        private double opacityInc = 0.33;
        private double opacityDec = 0.1;

        private const int TIMER_INTERVAL = 50;


        #endregion // Members

        #region Properties and Attributes
        /// <summary>
        /// This is null until ShowForm has created the form.
        /// </summary>
        public static Splash Instance { get { return splashInstance; } }
        #endregion //Properties and Attributes

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Splash()
        {
            InitializeComponent();
            string sLang = System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            // Arabic or Hebrew cultures select the right-to-left images and label positions below.
            bool rtlmode = (sLang.Equals("ar")||sLang.Equals("he"));
            
            if (Configuration.Configuration.Oem)
            {
                ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager
                    (typeof(Splash));
                this.Icon = (System.Drawing.Icon)resources.GetObject("oem");

                if (rtlmode)
                    this.pnlPicture.BackgroundImage = Fenvevo.Core.Services.Splash.Properties.Resources.splashoemrtl;
                else
                    this.pnlPicture.BackgroundImage = Fenvevo.Core.Services.Splash.Properties.Resources.splashoem;

            }
            else
            {
                if (rtlmode)
                    this.pnlPicture.BackgroundImage = Fenvevo.Core.Services.Splash.Properties.Resources.splashrtl;
            }
            // The client size follows the chosen background image, so this must come after the
            // image is selected.
            this.ClientSize = pnlPicture.BackgroundImage.Size; 
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.lblCopyright.Text = splashCopyright;
            this.lblVersion1.Text = splashVersion;
            this.lblAllRightsReserved.Text = splashAllRightsReserved;

            if(rtlmode)
            {
                this.lblVersion1.Location = new System.Drawing.Point(17, 167);

                this.lblCopyright.RightToLeft = RightToLeft.No;
                this.lblCopyright.Location = new System.Drawing.Point(17, 257);

                this.lblStatus.RightToLeft = RightToLeft.No;
                this.lblStatus.Location = new System.Drawing.Point(17, 238);

                // If the product label is wider than the panel width minus 285 px, its font
                // shrinks by 7 points and the version label moves down to y = 197. For example, a
                // 500 px panel gives a threshold of 215 px.
                if(labelRemoteFAX.Width > pnlPicture.Width - 285)
                {
                    this.lblVersion1.Location = new System.Drawing.Point(17, 197);
                    this.labelRemoteFAX.Font = new System.Drawing.Font("Noto Sans", labelRemoteFAX.Font.Size - 7);
                }
                this.labelRemoteFAX.Location = new System.Drawing.Point(6, 107);
            }
            else if (labelRemoteFAX.Width > pnlPicture.Width - 285)
            {
                this.lblVersion1.Location = new System.Drawing.Point(17, 197);
                this.labelRemoteFAX.Font = new System.Drawing.Font("Noto Sans", labelRemoteFAX.Font.Size - 7);
            }

            lblStatus.Text = string.Empty;
            lblVersion1.Show();
            lblCopyright.Show();
            lblStatus.Show();
            labelRemoteFAX.Show();
            // timer
            this.Opacity = 0;
            this.timer.Interval = TIMER_INTERVAL;
            this.timer.Start();
        }
        #endregion //Constructors

        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager
                (typeof(Splash));
            this.lblStatus = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.lblVersion1 = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblAllRightsReserved = new System.Windows.Forms.Label();
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.labelRemoteFAX = new System.Windows.Forms.Label();
            this.pnlPicture.SuspendLayout();
            this.SuspendLayout();

            // lblStatus
            //
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.ForeColor = System.Drawing.Color.Black;
            this.lblStatus.Name = "lblStatus";
            this.timer.Tick += new EventHandler (TimerTick);
            //
            // lblVersion1
            //
            resources.ApplyResources(this.lblVersion1, "lblVersion1");
            this.lblVersion1.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion1.ForeColor = System.Drawing.Color.Black;
            this.lblVersion1.Name = "lblVersion1";
            //
            // lblCopyright
            //
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.ForeColor = System.Drawing.Color.Black;
            this.lblCopyright.Name = "lblCopyright";
            //
            // lblAllRightsReserved
            //
            resources.ApplyResources(this.lblAllRightsReserved, "lblAllRightsReserved");
            this.lblAllRightsReserved.BackColor = System.Drawing.Color.Transparent;
            this.lblAllRightsReserved.ForeColor = System.Drawing.Color.Black;
            this.lblAllRightsReserved.Name = "lblAllRightsReserved";
            //
            // pnlPicture
            //
            this.pnlPicture.BackgroundImage = Fenvevo.Core.Services.Splash.Properties.Resources.splash;
            this.pnlPicture.Controls.Add(this.labelRemoteFAX);
            this.pnlPicture.Controls.Add(this.lblVersion1);
            this.pnlPicture.Controls.Add(this.lblStatus);
            this.pnlPicture.Controls.Add(this.lblAllRightsReserved);
            this.pnlPicture.Controls.Add(this.lblCopyright);
            resources.ApplyResources(this.pnlPicture, "pnlPicture");
            this.pnlPicture.Name = "pnlPicture";
            //
            // labelRemoteFAX
            //
            resources.ApplyResources(this.labelRemoteFAX, "labelRemoteFAX");
            this.labelRemoteFAX.BackColor = System.Drawing.Color.Transparent;
            this.labelRemoteFAX.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.labelRemoteFAX.Name = "labelRemoteFAX";
            //
            // Splash
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlPicture);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlPicture.ResumeLayout(false);
            this.pnlPicture.PerformLayout();
            this.ResumeLayout(false);


        }
        /// <summary>
        /// Because the thread is a background thread, it does not keep the process alive.
        /// </summary>
        public static void ShowSplash(string version, string copyright, string allrightsreserved)
        {
            if (splashInstance != null)
            {
                return;
            }
            splashCopyright = copyright;
            splashVersion = version;
            splashAllRightsReserved = allrightsreserved;
            splashThread = new Thread(new ThreadStart(ShowForm));
            splashThread.IsBackground = true;
            splashThread.Start();

            // Make sure it's visible before returning.
            Monitor.Enter(locker);
            // The check is made under the lock, so a PulseAll that already happened is not waited
            // for. Wait releases the lock until ShowForm pulses.
            if (splashInstance == null)
            {
                Monitor.Wait(locker);
            }
            Monitor.Exit(locker);
        }

        private static void ShowForm()
        {
            Monitor.Enter(locker);
            // The instance is created inside the lock, so the waiting caller sees it set when it
            // wakes.
            splashInstance = new Splash();
            Monitor.PulseAll(locker);
            Monitor.Exit(locker);
            // Application.Run gives the form a message loop on this thread, and the call returns
            // when the form goes away.
            Application.Run(splashInstance);
        }

        public static void CloseForm()
        {
            // This only flips the step's sign. The fade-out and Dispose happen in TimerTick on the
            // splash thread, so the form is not touched from the caller's thread.
            if (splashInstance != null && !splashInstance.IsDisposed)
            {
                // Hide the form and let the thread terminate itself.
                splashInstance.opacityInc = -splashInstance.opacityDec;
            }
        }
        public static void SetStatus(string newStatus)
        {
            // Only the field is stored. The label shows it on the next tick, up to 50 ms later,
            // without any cross-thread Invoke.
            splashStatus = newStatus;
        }
        private void TimerTick(Object sender, EventArgs e)
        {
            lblStatus.Text = splashStatus;
            if (opacityInc > 0)
            {
                // Increasing Fade-in
                if (this.Opacity < 0.98)
                {
                    this.Opacity += opacityInc;
                }
            }
            else
            {
                //Decreasing Fade-out
                if (this.Opacity > 0)
                {
                    // Form.Opacity clamps negative values to 0, so the next tick sees 0 and
                    // disposes the form.
                    this.Opacity += opacityInc;
                }
                else
                {
                    // Close window
                    this.Dispose();
                }
            }
         }

         protected override void Dispose(bool disposing)
         {
             // Disposing the container disposes the timer, which stops further ticks.
             if (disposing && (components != null))
                 components.Dispose();
             base.Dispose(disposing);
         }
		private System.Windows.Forms.Label lblStatus;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.Label lblVersion1;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblAllRightsReserved;
		private System.Windows.Forms.Panel pnlPicture;
		private System.Windows.Forms.Label labelRemoteFAX;
    }
}
