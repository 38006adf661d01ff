/*
 * Describes one conversion step: the module it belongs to, the setting block that names it, and
 * the source and target file types. The pair of types gives an integer key for lookup tables, and
 * the names come from the setting block, or are empty when none is attached.
 */
using System.Security.Cryptography;


namespace AlbeTix.AudioConv
{
	/// <summary>
	/// エンコーダ/デコーダの構成要素情報を格納するクラス
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvCoderConfig
	{
		public AudConvModuleConfig	ModuleConfig	{ get; set; }	// モジュール構成情報の参照
		public AudConvSettingConfig	SettingConfig	{ get; set; }	// 設定文字列情報

		public AudConvFileType		FromType		{ get; set; }
		public AudConvFileType		ToType			{ get; set; }
		public bool					IsEncoder		{ get; set; }


		public string ConfigName {
			get {
				if (SettingConfig == null)
				{
					return "";
				}

				return SettingConfig.ConfigName;
			}
		}
		public string ConfigDisplayName {
			get {
				if (SettingConfig == null)
				{
					return "";
				}

				return SettingConfig.DisplayName;
			}
		}


		//-------

		public int GetDictKey()
		{
			return MakeDictKey(FromType, ToType);
		}

		//-------

		public static int MakeDictKey(AudConvFileType fromType, AudConvFileType toType)
		{
			// Each side is hashed with its own prefix before the XOR. Without the prefixes, a step
			// whose source and target types are equal would XOR to 0, and swapped pairs would give
			// the same key.
			int hash = 0;

			hash	^= fromType.MakeHashCode("FROM");
			hash	^= toType.MakeHashCode("TO");

			return hash;
		}

		//-------

		public AudConvCoderConfig(AudConvModuleConfig module)
		{
			ModuleConfig = module;
		}


		public override string ToString()
		{
			return FromType.ToString()	+ '|' +
				ConfigName				+ '|' +
				ToType.ToString();
		}
	}
}
