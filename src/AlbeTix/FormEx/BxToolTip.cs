/*
 * Shows a WinForms tooltip on a control after a fixed delay. Each Show overload goes through
 * ShowInternal, which ignores a repeat request with the current key. Otherwise it hides any
 * current tip, records text, control, position and key, and restarts a one-shot timer. The timer
 * tick then shows the tip with the stored title. Hide cancels both the pending and the shown tip,
 * and Dispose releases the owned ToolTip and Timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


//#####################################################################

namespace AlbeTix.FormEx
{
	//#####################################################################

	/// <summary>
	/// <para>ツールチップを表示するクラス。</para>
	/// <para>指定のコントロール上の位置に、一定時間経ってからツールチップを表示する。</para>
	/// </summary>
	//-------------------------------------------------------------------

	public class BxToolTip : IDisposable
	{
		//---------------------------------------------------------------

		public BxToolTip(IContainer cont = null)
		{
			if( cont != null ) {
				m_toolTip = new ToolTip(cont);
			}
			else {
				m_toolTip = new ToolTip();
			}

			m_timer = new Timer();
			m_timer.Tick += new EventHandler(timer_Tick);
			m_timer.Enabled = false;

			m_tipTitle = m_tipText = "";
		}

		//---------------------------------------------------------------

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if( disposed == false ) {
				// Managed components are released only on an explicit Dispose; the finalizer path
				// touches nothing, since those objects may already be finalized.
				if( disposing ) {
					m_toolTip.Dispose();
					m_toolTip = null;

					m_timer.Dispose();
					m_timer = null;
				}
			}

			disposed = true;
		}

		~BxToolTip() {
			Dispose(false);
		}

		//---------------------------------------------------------------

		private bool disposed = false;

		private ToolTip	m_toolTip;
		private Timer	m_timer;

		/// <summary>
		/// Delay in milliseconds between a Show call and the tip appearing.
		/// </summary>
		private const int m_initialDelay = 500;

		private Control		m_tipControl;
		private bool		m_tipAutoPos;
		private Point		m_tipPos;
		private Point		m_tipOffset;
		private string		m_tipTitle;
		private string		m_tipText;
		private object		m_tipKey;

		//---------------------------------------------------------------

		private void StartTimer() {
			// Disabling first restarts the countdown, so each accepted request waits the full
			// delay from now.
			m_timer.Enabled = false;
			m_timer.Interval = m_initialDelay;
			m_timer.Enabled = true;
		}
		private void StopTimer() {
			m_timer.Enabled = false;
		}

		//---------------------------------------------------------------

		private void Clear() {
			StopTimer();

			if( m_tipControl != null ) {
				m_toolTip.Hide(m_tipControl);
			}

			// The title is not reset here; only SetTitle changes it, so it carries over to later
			// tips.
			m_tipControl = null;
			m_tipPos = new Point();
			m_tipOffset = new Point();
			m_tipText = "";
			m_tipKey = null;
			m_tipAutoPos = false;
		}

		//---------------------------------------------------------------

		public void Hide() {
			Clear();
		}

		//---------------------------------------------------------------

		public void SetTitle(string title) {
			m_tipTitle = title;
		}

		//---------------------------------------------------------------

		private bool ShowInternal(string text, Control control, object key, bool autoPos, Point pos, Point offset) {
			// Keys compare by reference. A request for the key already pending or shown returns
			// false without restarting the delay, and a null key never counts as a repeat.
			if( m_tipKey != null && m_tipKey == key ) {
				return false;
			}

			Clear();

			m_tipText = text ?? "";
			m_tipControl = control;
			m_tipAutoPos = autoPos;
			m_tipPos = pos;
			m_tipOffset = offset;
			m_tipKey = key;

			if( m_tipAutoPos ) {
				// The cursor position is taken at call time, converted to client coordinates, and
				// then offset. Example: cursor at client (40,10) with offset (0,20) places the tip
				// at (40,30).
				m_tipPos = m_tipControl.PointToClient(Cursor.Position);
			}

			m_tipPos.Offset(m_tipOffset);

			StartTimer();

			return true;
		}

		/// <summary>
		/// マウスの位置にツールチップを表示する。
		/// </summary>
		/// <param name="text">表示するテキスト。</param>
		/// <param name="control">ツールチップを表示するコントロール。</param>
		/// <param name="key">ツールチップを表示する位置のキー。</param>
		/// <returns>呼び出しが成功した場合はtrue。</returns>
		//-----------------

		public bool Show(string text, Control control, object key) {
			return ShowInternal(text, control, key, true, new Point(0, 0), new Point(0, 0));
		}

		/// <summary>
		/// 指定した位置にツールチップを表示する。
		/// </summary>
		/// <param name="text">表示するテキスト。</param>
		/// <param name="control">ツールチップを表示するコントロール。</param>
		/// <param name="key">ツールチップを表示する位置のキー。</param>
		/// <param name="pos">ツールチップを表示する位置。</param>
		/// <returns>呼び出しが成功した場合はtrue。</returns>
		//-----------------

		public bool Show(string text, Control control, object key, Point pos) {
			return ShowInternal(text, control, key, false, pos, new Point(0, 0));
		}

		/// <summary>
		/// マウスの位置から指定の距離にツールチップを表示する。
		/// </summary>
		/// <param name="text">表示するテキスト。</param>
		/// <param name="control">ツールチップを表示するコントロール。</param>
		/// <param name="key">ツールチップを表示する位置のキー。</param>
		/// <param name="offset">マウスの位置から離す距離。</param>
		/// <returns>呼び出しが成功した場合はtrue。</returns>
		//-----------------

		public bool ShowOffset(string text, Control control, object key, Point offset) {
			return ShowInternal(text, control, key, true, new Point(0, 0), offset);
		}

		/// <summary>
		/// 指定の位置から指定の距離にツールチップを表示する。
		/// </summary>
		/// <param name="text">表示するテキスト。</param>
		/// <param name="control">ツールチップを表示するコントロール。</param>
		/// <param name="key">ツールチップを表示する位置のキー。</param>
		/// <param name="pos">ツールチップを表示する位置。</param>
		/// <param name="offset">離す距離。</param>
		/// <returns>呼び出しが成功した場合はtrue。</returns>
		//-----------------

		public bool ShowOffset(string text, Control control, object key, Point pos, Point offset) {
			return ShowInternal(text, control, key, false, pos, offset);
		}

		//---------------------------------------------------------------

		private void timer_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped first, so each accepted request shows the tip once.
			m_timer.Enabled = false;

			if( m_tipControl != null ) {
				// An empty title leaves the ToolTip's previous title in place.
				if( m_tipTitle.Length > 0 ) {
					m_toolTip.ToolTipTitle = m_tipTitle;
				}
				m_toolTip.Show(m_tipText, m_tipControl, m_tipPos);
			}
		}

		//---------------------------------------------------------------
	}
}
