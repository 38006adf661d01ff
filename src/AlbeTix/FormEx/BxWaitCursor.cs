/*
 * Sets the current cursor, the wait cursor by default, for the lifetime of the object. On Dispose
 * it restores the cursor that was current at construction, so it suits a using block around a long
 * operation. RefreshCursor re-applies the chosen cursor after something else has changed it.
 */
using System;
using System.Windows.Forms;


namespace AlbeTix.FormEx
{
	//#####################################################################

	/// <summary>
	/// 待機表示カーソルを表示するクラス。
	/// 一定時間処理が本クラスを抜けないとき使うと処理中表示となる。
	/// usingして使うと良い。
	/// </summary>
	//-------------------------------------------------------------------

	public class BxWaitCursor : IDisposable
	{
		public BxWaitCursor(Cursor newCursor = null) {
			m_oldCursor = Cursor.Current;
			SetCursor(newCursor);
		}

		//---------------------------------------------------------------

		public void SetCursor(Cursor newCursor = null) {
			if( newCursor == null ) {
				newCursor = Cursors.WaitCursor;
			}
			m_curCursor = newCursor;
			Cursor.Current = newCursor;
		}

		/// <summary>
		/// 処理中を示すカーソルを再設定する。
		/// .NET Frameworkがカーソルをリセットする場合に使う。
		/// </summary>
		//-----------------

		public void RefreshCursor() {
			Cursor.Current = m_curCursor;
		}

		//---------------------------------------------------------------

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if( disposed == false ) {
				if( disposing ) {
					// Restoring happens only on an explicit Dispose; the finalizer runs on its own
					// thread and leaves the cursor alone.
					Cursor.Current = m_oldCursor;
				}
			}

			disposed = true;
		}

		~BxWaitCursor() {
			Dispose(false);
		}

		//---------------------------------------------------------------

		private bool disposed = false;

		private Cursor	m_oldCursor;
		private Cursor	m_curCursor;
	}
}
