/*
 * A modal progress dialog fed by worker threads. InitProgress sets the total, UpdateProgress
 * counts finished items, FileProgress and TaskProgress show the current file and which thread
 * slots are busy, and EndProgress closes the dialog. Calls made off the UI thread are passed to it
 * with Invoke. Cancel stops further count updates and signals the cancellation token source on
 * MainForm. If EndProgress runs before the dialog is visible, the Shown handler does the closing;
 * otherwise Shown starts a one-second elapsed-time display.
 */
using AlbeTix.Misc;
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace YakitoriAudioConverter {
    public partial class ProgressForm : Form {
        System.Windows.Forms.Timer m_timer;
        Stopwatch m_stopwatch;
        /// <summary>
        /// Count of finished items. It is incremented under m_lockProgress because many workers
        /// call UpdateProgress, and it is read without the lock for display.
        /// </summary>
        volatile int m_progress;
        /// <summary>
        /// Set when EndProgress runs before the window is visible, so that Shown closes the dialog
        /// at once.
        /// </summary>
        bool m_closeOnShown = false;
        /// <summary>
        /// Once this is set, UpdateProgress returns early, so the Cancelling message stays on
        /// screen.
        /// </summary>
        bool m_canceling = false;
        object m_lockProgress = new object();
        /// <summary>
        /// Holds one character per worker slot: '*' for busy and ' ' for idle.
        /// </summary>
        StringBuilder m_threadUsages;


        public ProgressForm() {
            InitializeComponent();

            progressBar1.Minimum = 0;
            // The maximum stays 0 until InitProgress supplies the real total.
            progressBar1.Maximum = 0;

            labelMsg.Text = "";
            labelFilename.Text = "";
            labelTime.Text = "";

            Canceled = false;
            Aborted = false;

            // The length equals AppOptions.maxThreads, so TaskProgress slot indexes must be below
            // that value.
            m_threadUsages = new StringBuilder(new string(' ', AppOptions.maxThreads));
        }

        public bool Canceled { get; private set; }
        public bool Aborted { get; private set; }

        private void ProgressForm_Load(object sender, EventArgs e) {
            this.Font = Trns.GetFont("$ProgressForm.Font", "MS Sans Serif,8");
            this.Text = Trns.Get("$ProgressForm.Title,Progress", false);

            labelThreadUsages.Font = Trns.GetFont("$ProgressForm.FixedFont", "Courier New,8");
            labelThreadUsagesLabel.Text = Trns.Get("$ProgressForm.ThreadUsages,Thread usages:", false);
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            Canceled = true;
            m_canceling = true;

            // Gives the fraction done; e.g. 30 of 120 gives 0.25, shown as 25%. With a total of 0,
            // the double division yields NaN instead of throwing.
            var progress = (double)(progressBar1.Value - progressBar1.Minimum)
                / (progressBar1.Maximum - progressBar1.Minimum);
            labelMsg.Text = Trns.GetFormat("$ProgressForm.Cancelling,Cancelling...   {0}/{1} ({2:P0})",
                m_progress, progressBar1.Maximum, progress);

            // Signals the token the workers share; Canceled lets the caller tell a user cancel
            // apart from a normal end.
            MainForm.m_cancelTokenSource.Cancel();
        }

        public void InitProgress(int maxCount) {
            if (InvokeRequired) {
                // Each Invoke blocks until the UI thread has run it, so Minimum is set before
                // Maximum.
                Invoke(new MethodInvoker(() => { progressBar1.Minimum = 0; }));
                Invoke(new MethodInvoker(() => { progressBar1.Maximum = maxCount; }));
            } else {
                progressBar1.Minimum = 0;
                progressBar1.Maximum = maxCount;
            }
            // Refreshes the label without counting; e.g. a total of 120 shows 0/120 (0%).
            UpdateProgress(false);
        }

        public void UpdateProgress(bool countUp = true) {
            if (m_canceling) {
                return;
            }

            if (countUp) {
                lock (m_lockProgress) {
                    ++m_progress;
                }
            }

            // Uses m_progress rather than the bar's Value, because the bar is only updated after
            // this point.
            var progress = (double)(m_progress - progressBar1.Minimum)
                / (progressBar1.Maximum - progressBar1.Minimum);
            string msg = Trns.GetFormat("$ProgressForm.Processing,Processing...   {0}/{1} ({2:P0})",
                m_progress, progressBar1.Maximum, progress);

            if (InvokeRequired) {
                // The bar's Value must stay within Minimum to Maximum, so there must be no more
                // UpdateProgress calls than the total passed to InitProgress.
                Invoke(new MethodInvoker(() => { progressBar1.Value = m_progress; }));
                Invoke(new MethodInvoker(() => { labelMsg.Text = msg; }));
            } else {
                progressBar1.Value = m_progress;
                labelMsg.Text = msg;
            }
        }

        public void FileProgress(string filePath) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => { labelFilename.Text = filePath; }));
            } else {
                labelFilename.Text = filePath;
            }
        }

        /// <summary>
        /// slotIndex must be between 0 and maxThreads - 1, or the StringBuilder indexer throws.
        /// </summary>
        public void TaskProgress(int slotIndex, bool bStart) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => {
                    m_threadUsages[slotIndex] = bStart ? '*' : ' ';
                    labelThreadUsages.Text = m_threadUsages.ToString();
                }));
            } else {
                m_threadUsages[slotIndex] = bStart ? '*' : ' ';
                labelThreadUsages.Text = m_threadUsages.ToString();
            }
        }

        public void EndProgress(bool abort = false) {
            if (InvokeRequired) {
                // Re-enters itself on the UI thread, so Close and the flags are only changed
                // there.
                Invoke(new MethodInvoker(() => { EndProgress(abort); }));
                return;
            }

            // async awaitだとShowDialogが即時復帰してしまうため
            if (IsHandleCreated && Visible) {
                Close();
            } else {
                // The window is not up yet, so the Shown handler performs the close instead.
                m_closeOnShown = true;
            }

            // Records whether the end was an abort, kept separate from a user cancel.
            Aborted = abort;
        }

        private void ShowTimer() {
            // Shows whole seconds, and F0 rounds; e.g. 12.6 seconds shows as 13.
            labelTime.Text = Trns.GetFormat("$ProgressForm.Elapsed,{0:F0} sec. elapsed", m_stopwatch.Elapsed.TotalSeconds);
        }

        private void ProgressForm_Shown(object sender, EventArgs e) {
            if (m_closeOnShown) {
                Close();
            } else {

                // ThreadUsgaesの初期化がShownの時点では空になっているため、ここで改めて設定する
                labelThreadUsages.Text = m_threadUsages.ToString();

                // The timer ticks on the UI thread every second, and the designer's Dispose
                // releases it.
                m_timer = new System.Windows.Forms.Timer() {
                    Interval = 1000    // 1 sec.
                };
                m_timer.Tick += Timer_Event;
                m_timer.Enabled = true;

                // The stopwatch starts at Shown, so time before the dialog appears is not counted.
                m_stopwatch = new Stopwatch();
                m_stopwatch.Start();

                ShowTimer();
            }
        }

        private void Timer_Event(object sender, System.EventArgs e) {
            ShowTimer();
        }
    }
}
