/*
 * Runs an external program without a window and collects its standard output and error lines into
 * two buffers through asynchronous read events. It waits for the program to exit with an optional
 * time-out and, in one overload, a cancellation token. The buffers belong to the instance and are
 * only created in the constructor, so output from several launches on one instance accumulates.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;

namespace AlbeTix.Misc
{
	public class BxCmdLauncher
	{
		//---------------------

		StringBuilder m_sbStdout;
		StringBuilder m_sbStderr;

		//---------------------

		public string StdoutText
		{
			get{ return m_sbStdout.ToString(); }
		}
		public string StderrText
		{
			get{ return m_sbStderr.ToString(); }
		}

		//---------------------

		public BxCmdLauncher()
		{
			m_sbStdout = new StringBuilder();
			m_sbStderr = new StringBuilder();
		}

		//---------------------

		// コマンドの出力を読みやすく再編成する
		public static string ReformOutputText(string orgText)
		{
			// Rewrites output in which a bare \r redrew a line. It keeps the complete lines of the
			// first \r segment and the last segment only. Example: "a\nprog 10%\rprog 50%\rprog
			// 100%\nend" splits into three segments; the first keeps "a\n", the last adds "prog
			// 100%\nend", and the result is "a\r\nprog 100%\r\nend".
			if( string.IsNullOrEmpty(orgText) )
			{
				return "";
			}

			var sb = new StringBuilder();

			// 改行は\nに統一する。
			var text = orgText.Replace("\r\n", "\n");

			// 最初と最後の改行・不要空白は除去しておく
			text = text.Trim( new[]{ '\r', '\n', '\t', ' ' } );

			var ss = text.Split( new[]{ '\r' }, StringSplitOptions.RemoveEmptyEntries );
			if( ss.Length == 0 )
			{
				return "";
			}else if( ss.Length == 1 )
			{
				// \r を含まない文字列である。
				return text.Replace("\r", "\n").Replace("\n", "\r\n");

			}else{
				// \r を含んだ文字列である。

				// 最後の行だけ対処する。
				var lastFirstIndexOfLF = ss[0].LastIndexOf('\n');
				// A newline at index 0, or no newline at all, keeps the whole first segment and
				// ends it with a newline.
				if( lastFirstIndexOfLF > 0 )
				{
					// The complete lines before it are kept; the fragment after them was overwritten.
					sb.Append( ss[0].Substring(0, lastFirstIndexOfLF+1) );
				}else{
					sb.Append( ss[0] );
					sb.Append( '\n' );
				}

				// The last \r segment holds the line as it was left, and any lines after it.
				sb.Append( ss[ss.Length-1] );

				return sb.ToString().Replace("\n", "\r\n");
			}
		}
		//---------------------

		#region Outputメッセージ受信イベント
		void OutputDataReceived_Event( object sender, DataReceivedEventArgs ev )
		{
			// Data is null when the stream closes, so the buffer gets one final empty line.
			m_sbStdout.AppendLine( ev.Data );
		}

		#endregion

		#region Errorメッセージ受信イベント
		void ErrorDataReceived_Event( object sender, DataReceivedEventArgs ev )
		{
			m_sbStderr.AppendLine( ev.Data );
		}
		#endregion

		//---------------------
		// コマンドライン起動（完了待ち）

		public int LaunchWait( string cmdPath, string cmdArg, string workPath, int timeout = -1 )
		{
			using( var process = new Process() )
			{
				process.StartInfo.FileName					= cmdPath;
				process.StartInfo.Arguments					= cmdArg;
				process.StartInfo.WorkingDirectory			= workPath;
				process.StartInfo.UseShellExecute			= false;
				process.StartInfo.CreateNoWindow			= true;
				process.StartInfo.ErrorDialog				= false;
				process.StartInfo.RedirectStandardOutput	= true;
				process.StartInfo.RedirectStandardError		= true;

				process.OutputDataReceived					+= OutputDataReceived_Event;
				process.ErrorDataReceived					+= ErrorDataReceived_Event;
				
				process.Start();
			
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();

				// timeout is in milliseconds, and -1 waits without limit. When it expires, the
				// process is killed, a failed kill is ignored, and the TimeoutException names the
				// program file.
				if( !process.WaitForExit( timeout ) )
				{
					try
					{
						process.Kill();
					}
					catch{}
					throw new TimeoutException( BxPath.GetFileName(cmdPath) + " time out." );
				}
				// Once exited, the wait without a limit also lets the last output lines arrive.
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		//---------------------
		// コマンドライン起動（完了待ち、キャンセル付き）

		public int LaunchWait( string cmdPath, string cmdArg, string workPath, System.Threading.CancellationToken cancelToken, int timeout = -1 )
		{
			using( var process = new Process() )
			{
				process.StartInfo.FileName					= cmdPath;
				process.StartInfo.Arguments					= cmdArg;
				process.StartInfo.WorkingDirectory			= workPath;
				process.StartInfo.UseShellExecute			= false;
				process.StartInfo.CreateNoWindow			= true;
				process.StartInfo.ErrorDialog				= false;
				process.StartInfo.RedirectStandardOutput	= true;
				process.StartInfo.RedirectStandardError		= true;

				process.OutputDataReceived					+= OutputDataReceived_Event;
				process.ErrorDataReceived					+= ErrorDataReceived_Event;
				
				process.Start();
			
				process.BeginOutputReadLine();
				process.BeginErrorReadLine();

				// process.WaitForExit()ではキャンセルできないので、タスクで待つ
				var process_task = Task.Run( () => { process.WaitForExit(); } );

				try
				{
					// Wait throws OperationCanceledException when the token is cancelled; the
					// catch below kills the process and then rethrows.
					if( !process_task.Wait(timeout, cancelToken) )
					{
						try
						{
							process.Kill();
						}
						catch{}
						throw new TimeoutException( BxPath.GetFileName(cmdPath) + " time out." );
					}
				}
				catch(OperationCanceledException)
				{
					try
					{
						process.Kill();
					}
					catch{}
					throw;
				}
				return process.ExitCode;
			}
		}

		//---------------------
	}
}
