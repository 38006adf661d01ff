/*
 * Switches a control's DoubleBuffered property through reflection, because that property is
 * protected and can't be set from outside the control.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace AlbeTix.FormEx
{
	public static class BxControlExtender
	{
		/// <summary>
		/// Set double buffering.
		/// </summary>
		/// <param name="ctrl"></param>
		/// <param name="enabled"></param>
		public static void SetDoubleBuffering(this Control ctrl, bool enabled)
		{
			Object[] val = { enabled };
			ctrl.GetType().InvokeMember("DoubleBuffered",
										BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.NonPublic,
										null, ctrl, val);
		}
	}
}
