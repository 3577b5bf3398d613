/*
 * Stores integer, float and string values through EncryptedPlayerPrefs, or through plain
 * PlayerPrefs when DEBUG is set. The first access to Instance assigns EncryptedPlayerPrefs.keys,
 * so values read or written through Instance always see those keys. Each setter flushes to disk
 * unless save is false and records the value in valueDict, while the getters read from storage,
 * not from that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Framework.Core;

namespace Client.Framework.Dao
{
	/// <summary>
	/// ユーザーデータ（PlayerPrefsのWrapper)
	/// </summary>
	public class UserData
	{
		private static UserData instance;
		private Dictionary<string,System.Object> valueDict = new Dictionary<string, System.Object>();

		private static bool DEBUG = false;

		/// <summary>
		/// The instance.
		/// </summary>
		public static UserData Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UserData ();

					EncryptedPlayerPrefs.keys = new string[]{"KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5"};
				}

				return instance;
			}
		}
			
		/// <summary>
		/// 全削除
		/// </summary>
		public void AllClear()
		{
			// Deletes every PlayerPrefs entry, not only the ones written here, and empties the
			// cached values.
			PlayerPrefs.DeleteAll ();
			valueDict.Clear ();
		}

		/// <summary>
		/// 保存
		/// </summary>
		public void Save()
		{
			PlayerPrefs.Save ();
		}

		public bool HasKey(string key)
		{
			if (DEBUG)
			{
				return PlayerPrefs.HasKey (key);
			}else
			{
				return EncryptedPlayerPrefs.HasKey (key);
			}
		}

		public void DeleteKey(string key)
		{
			if (DEBUG)
			{
				PlayerPrefs.DeleteKey (key);
			}else
			{
				EncryptedPlayerPrefs.DeleteKey (key);
			}
		}

		public void SetInt(string key,int value,bool save=true)
		{
			if (DEBUG)
			{
				PlayerPrefs.SetInt (key, value);
			}else
			{
				EncryptedPlayerPrefs.SetInt (key, value);
			}

			// With the default save=true, every setter call triggers a disk write.
			if (save)
			{
				PlayerPrefs.Save ();
			}

			valueDict [key] = value;
		}

		public int GetInt(string key,int def_value=0)
		{
			if (DEBUG)
			{
				return PlayerPrefs.GetInt (key,def_value);
			}else
			{
				return EncryptedPlayerPrefs.GetInt (key,def_value);
			}
		}

		public void SetFloat(string key,float value,bool save=true)
		{
			if (DEBUG)
			{
				PlayerPrefs.SetFloat (key, value);
			}else
			{
				EncryptedPlayerPrefs.SetFloat (key, value);
			}

			if (save)
			{
				PlayerPrefs.Save ();
			}

			valueDict [key] = value;
		}

		public float GetFloat(string key)
		{
			if (DEBUG)
			{
				// A missing key gives 0; GetString likewise gives an empty string, which
				// ProgressData reads as no stored timer.
				return PlayerPrefs.GetFloat (key,0);
			}else
			{
				return EncryptedPlayerPrefs.GetFloat (key,0);
			}
		}

		public void SetString(string key,string value,bool save=true)
		{
			if (DEBUG)
			{
				PlayerPrefs.SetString (key, value);
			}else
			{
				EncryptedPlayerPrefs.SetString (key, value);
			}

			if (save)
			{
				PlayerPrefs.Save ();
			}

			valueDict [key] = value;
		}

		public string GetString(string key)
		{
			if (DEBUG)
			{
				return PlayerPrefs.GetString (key,string.Empty);
			}else
			{
				return EncryptedPlayerPrefs.GetString (key,string.Empty);
			}
		}
	}
}
