/*
 * Describes a whole conversion route: the first input type, the last output type, the ordered
 * chain of coder steps between them, and the set of setting blocks those steps use. Its key is
 * built from the two end types in the same way as a single step's key.
 */
using System.Collections.Generic;
using System.Security.Cryptography;


namespace AlbeTix.AudioConv
{
	/// <summary>
	/// ルートの構成要素情報を格納するクラス
	/// </summary>
	//-------------------------------------------------------------------

	public class AudConvRouteConfig
	{
		public AudConvFileType FirstInType;
		public AudConvFileType LastOutType;
		public List<AudConvCoderConfig>	CoderChain			= new List<AudConvCoderConfig>();
		public HashSet<AudConvSettingConfig> SettingConfigs	= new HashSet<AudConvSettingConfig>();


		//-----------------

		public int GetDictKey()
		{
			return MakeDictKey(FirstInType, LastOutType);
		}

		//-----------------

		public static int MakeDictKey(AudConvFileType firstInType, AudConvFileType lastOutType)
		{
			int hash = 0;

			hash	^= firstInType.MakeHashCode("FROM");
			hash	^= lastOutType.MakeHashCode("TO");

			return hash;
		}


		public AudConvRouteConfig() {}

		/// <summary>
		/// このルートが持っている設定情報を全てリセットする
		/// </summary>
		//-----------------
		
		public void ResetConfig()
		{
			foreach (var item in SettingConfigs)
			{
				item.ResetSettings();
			}
		}


		public override string ToString()
		{
			string str = "";
			foreach (var item in CoderChain)
			{
				if (str.Length > 0)
				{
					str += "|";
				}

				str += item.ConfigName;
			}

			// Example: a chain of steps named A and B from wav to mp3 prints "wav|A|B|mp3".
			return FirstInType.ToString() + "|" + str + "|" + LastOutType.ToString();
		}
	};
}
