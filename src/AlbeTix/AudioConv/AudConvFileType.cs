/*
 * Represents a convertible file type as a set of extensions plus an optional display name.
 * Extensions are trimmed, lower-cased and validated on construction, and the set compares
 * case-insensitively. When the name is empty, DispName falls back to the joined extensions.
 * Equality, ordering and hashing all go through DispName and the extension set, and MakeHashCode
 * with a prefix gives the per-side hashes that the coder and route key builders combine.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using AlbeTix.Misc;


namespace AlbeTix.AudioConv
{
	//#####################################################################

	/// <summary>
	/// 変換するファイル種別。拡張子の集合と表示名の組
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvFileType : IComparable, IEquatable<AudConvFileType>
	{
		//---------------------------------------------------------------

		protected AudConvFileType() {
			_DispName = "";
			Exts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		//---------------------------------------------------------------

		public AudConvFileType(AudConvFileType src) {
			_DispName = src._DispName;
			// A new set is built, so later changes to either object's Exts do not reach the other.
			Exts = new HashSet<string>(src.Exts, StringComparer.OrdinalIgnoreCase);
		}

		//---------------------------------------------------------------

		public AudConvFileType(string dispName, string singleExt) :
			this(dispName, new string[] { singleExt })
		{ }

		//---------------------------------------------------------------

		public AudConvFileType(string dispName, string[] exts) : this() {
			_DispName = dispName;
			foreach( var _ext in exts ) {
				// Example: " MP3 " becomes "mp3" before validation. Any extension the validator
				// rejects aborts the whole constructor with ArgumentException.
				string	ext = _ext.Trim().ToLower();
				if( !BxPath.IsValidExtension(ext) ) {
					throw new ArgumentException("extension:" + ext);
				}
				Exts.Add(ext);
			}
		}

		//---------------------------------------------------------------

		public AudConvFileType(string singleExt) :
			this("", singleExt)
		{ }

		//---------------------------------------------------------------

		public AudConvFileType(string[] exts) :
			this("", exts)
		{ }

		//---------------------------------------------------------------

		/// <summary>
		/// 保持している拡張子リストに指定の拡張子があるか
		/// </summary>
		//-----------------

		public bool ContainsAny(string ext) {
			// The set's case-insensitive comparer lets "MP3" match "mp3".
			return Exts.Contains(ext);
		}
		public bool ContainsAny(HashSet<string> checkExts) {
			// True when at least one extension is shared; an empty argument set gives false.
			return checkExts.Overlaps(Exts);
		}
		public bool ContainsAny(AudConvFileType fileType) {
			return ContainsAny(fileType.Exts);
		}
		public bool ContainsAny(string[] checkExts) {
			return ContainsAny(new HashSet<string>(checkExts, StringComparer.OrdinalIgnoreCase));
		}

		public bool ContainsAll(HashSet<string> checkExts) {
			// True when every checked extension is held; an empty argument set is a subset of
			// anything, so it gives true.
			return checkExts.IsSubsetOf(Exts);
		}
		public bool ContainsAll(AudConvFileType fileType) {
			return ContainsAll(fileType.Exts);
		}
		public bool ContainsAll(string[] checkExts) {
			return ContainsAll(new HashSet<string>(checkExts, StringComparer.OrdinalIgnoreCase));
		}

		public string GetSingleExt() {
			if( !IsSingleExt ) {
				throw new InvalidOperationException("not a single extension");
			}
			return Exts.First();
		}


		private string _DispName;							// ユーザインターフェイスで見せる形式の表示名
		public bool IsDispNameSet
		{
			get
			{
				return _DispName.Length > 0;
			}
		}
		
		public string DispName								// 表示名（文字列で表す形式名）
		{
			get
			{
				if (_DispName.Length > 0)
				{
					return _DispName;
				}

				// Example: with no name and extensions mp3 and mp2, the result is "mp3/mp2", in
				// the set's enumeration order.
				return ToExtsString("/");	// 拡張子表記を作る
			}
		}


		public HashSet<string> Exts							// 拡張子のリスト 中身が重複しているか調べ、同じだったら内容も同じと判断する
		{
			get;
			private set;
		}

		public bool IsSingleExt								// 拡張子が1つの時はtrue
		{
			get
			{
				return Exts.Count == 1;
			}
		}


		public override string ToString()
		{
			return DispName;
		}

		public string ToExtsString(string separator = "/", string prefix = "")
		{
			string str = "";
			foreach( var e in Exts ) {
				if( str.Length > 0 ) {
					str += separator;
				}
				str += (prefix + e);
			}

			return str;
		}

		public int CompareTo(object obj)
		{
			// Null sorts before any instance. Ordering uses the display name only, so two types
			// with the same name but different extensions compare as 0.
			if( obj == null || obj == DBNull.Value ) {
				return 1;
			}

			if( GetType() != obj.GetType() ) {
				throw new ArgumentException("different type(" + GetType().Name + "!=" + obj.GetType().Name + ")", "obj");
			}

			return DispName.CompareTo(((AudConvFileType)obj).DispName);
		}

		public override bool Equals(object obj)
		{
			if( obj == null || obj == DBNull.Value ) {
				return false;
			}

			// A different runtime type is not equal.
			if( GetType() != obj.GetType() ) {
				return false;
			}

			return Equals((AudConvFileType)obj);
		}

		public bool Equals(AudConvFileType obj) {
			if( obj == null ) {
				return false;
			}

			// The shown name, which may be the derived extension string, and the extension set
			// must both match.
			return DispName == obj.DispName && Exts.SetEquals(obj.Exts);
		}

		/// <summary>
		/// Builds a canonical string and hashes it. For example, prefix FROM, name Audio and
		/// extensions {wav, mp3} give "FROM@Audio|/mp3/wav". Equal objects give equal strings,
		/// which keeps GetHashCode consistent with Equals.
		/// </summary>
		public static int MakeHashCode(AudConvFileType obj, string prefix = null) {
			string str = "";
			if (prefix != null)
			{
				str += (prefix + "@");
			}

			str += obj.DispName + "|";
			// Sorted, so the same set gives the same hash whatever order it was filled in.
			foreach (var e in obj.Exts.OrderBy(x => x, StringComparer.Ordinal))
			{
				str += "/" + e;
			}

			return str.GetHashCode();
		}
		public int MakeHashCode(string prefix = null)
		{
			return MakeHashCode(this, prefix);
		}

		public override int GetHashCode()
		{
			return MakeHashCode();
		}
	}
}
