/*
 * Shows a fixed modal wait dialog with a marquee bar and a Cancel button, and runs the caller's
 * ProcessParamsDelegate on a background thread started from OnShown, so the work starts only once
 * the window is on screen. The worker reaches the window through IProgressSender: it may set
 * Result and call CloseProgress, which moves to the UI thread and ends the dialog with OK.
 * RunWorker's finally block marks the work finished and closes the window whether the delegate
 * returns or throws. Pressing Cancel ends the dialog with Cancel while the worker keeps running.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// Modal "please wait" window: once shown it runs ProcessParamsDelegate on a worker thread and
    /// closes when the worker calls CloseProgress or returns.
    /// </summary>
    public class LoadingWindow : Form, IProgressSender
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("remotefax.log");

        private readonly Label lblHeader;
        private readonly ProgressBar progressBar;
        private readonly Button buttonCancel;

        /// <summary>
        /// Volatile because the worker thread writes it and the UI thread reads it in
        /// OnFormClosing.
        /// </summary>
        private volatile bool threadFinished;

        public LoadingWindow()
        {
            lblHeader = new Label();
            progressBar = new ProgressBar();
            buttonCancel = new Button();
            SuspendLayout();

            lblHeader.Location = new Point(12, 12);
            lblHeader.Size = new Size(296, 20);

            progressBar.Location = new Point(12, 38);
            progressBar.Size = new Size(296, 18);
            progressBar.Style = ProgressBarStyle.Marquee;

            buttonCancel.Location = new Point(233, 66);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.Text = LocalizeManager.GetLocalized("btn_cancel");
            // Cancel, or Esc through CancelButton, ends the modal window with Cancel without
            // stopping the worker thread.
            buttonCancel.DialogResult = DialogResult.Cancel;

            ClientSize = new Size(320, 100);
            Controls.Add(lblHeader);
            Controls.Add(progressBar);
            Controls.Add(buttonCancel);
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }

        /// <summary>
        /// The work to run; it gets this window as its IProgressSender.
        /// </summary>
        public ProcessParamsHandler ProcessParamsDelegate { get; set; }

        public bool DisableCancelButton
        {
            get { return !buttonCancel.Enabled; }
            set { buttonCancel.Enabled = !value; }
        }

        public object Result { get; set; }

        public void SetWindowCaption(string caption)
        {
            Text = caption;
        }

        public void SetHeaderText(string text)
        {
            lblHeader.Text = text;
        }

        public void ThreadFinished()
        {
            threadFinished = true;
        }

        /// <summary>
        /// Ends the modal window; may be called from the worker thread.
        /// </summary>
        public void CloseProgress()
        {
            // A window that is already disposed, or was never shown and so has no handle, is
            // skipped, since BeginInvoke needs a handle.
            if (IsDisposed || !IsHandleCreated)
                return;
            // A call from the worker thread is posted back to the UI thread, and setting
            // DialogResult there ends ShowDialog with OK.
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(CloseProgress));
            else
                DialogResult = DialogResult.OK;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // A background thread, so a worker that is still running cannot keep the process alive
            // after the application exits.
            Thread worker = new Thread(RunWorker);
            worker.IsBackground = true;
            worker.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!threadFinished)
                logger.Info("LoadingWindow closed before its worker finished: " + Text);
            base.OnFormClosing(e);
        }

        private void RunWorker()
        {
            try
            {
                // The delegate always receives an empty array, never null, as its param.
                if (ProcessParamsDelegate != null)
                    ProcessParamsDelegate(this, new object[0]);
            }
            catch (Exception e)
            {
                logger.Error("LoadingWindow: the worker failed", e);
            }
            finally
            {
                // Runs even when the delegate throws, so a failed worker still closes the window
                // instead of leaving it waiting.
                threadFinished = true;
                CloseProgress();
            }
        }
    }
}
