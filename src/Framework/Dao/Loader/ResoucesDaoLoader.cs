/*
 * Master-data loader that reads JSON text from the bundled Resources folder through
 * ResourceManager. SaveRootMaster and SaveMaster both load a master's text asset and copy it into
 * a Master folder under persistentDataPath. LoadJson always reads from the bundled assets, not
 * from that saved copy. Initialize must run first because it sets savePath.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Client.Framework;
using Client.Framework.Dao;
using Client.Framework.Core;
using MiniJSON;
using Client.Framework.Resource;


namespace Client.Framework.Dao.Loader
{
	public class ResoucesDaoLoader : IDaoLoader
	{

		string savePath;
		private string LoadResourcesPath = "Texts/Master";
		public void Initialize()
		{
			savePath = Path.Combine (UnityEngine.Application.persistentDataPath, "Master");
		}

		public string GetFilePath(string fileName)
		{
			return Path.Combine(savePath, fileName);
		}

		private bool IsInsideFolder(string filePath)
		{
			// The trailing separator keeps a sibling such as "MasterX" from passing the prefix
			// test. A name like "../x" resolves outside the folder and is rejected.
			string baseDir = Path.GetFullPath(savePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.Ordinal);
		}

		
		public bool ExistFile(string fileName)
		{
			return File.Exists (GetFilePath(fileName));
		}
		
		public void SaveRootMaster(Action<bool> onCompleted)
		{
			string file = "RootMaster";
			LoadJson (file, (json) => {
				SaveJson(json,file,onCompleted);
			});
		}
		
		public void SaveMaster(string file, Action<bool> onCompleted)
		{
			LoadJson (file, (json) => {
				SaveJson(json,file,onCompleted);
			});	       
		}

		Dictionary<string, string> assetJsonDict = new Dictionary<string, string>();

		public void LoadJson(string masterName, Action<string> onLoaded)
		{
			// Resources-relative path, e.g. "Texts/Master/RootMaster". Loading finishes
			// asynchronously, and the asset is read in the ResourcesLoaded callback.
			string filePath = Path.Combine (LoadResourcesPath, masterName);

            GameSingleton<ResourceManager>.Instance.LoadTextAssets(new string[]{ filePath });
            GameSingleton<ResourceManager>.Instance.ResourcesLoaded(()=>
                {
                    Debug.Log("resouces Loaded:" + filePath);
                    var json = GameSingleton<ResourceManager>.Instance.Get<UnityEngine.TextAsset>(filePath);
                    if (json == null)
                    {
                        Debug.LogWarning("Master[" + masterName + ".json]がありません");
                        onLoaded(string.Empty);
                    }
                    else
                    {
                        Debug.Log("Asset json:"+ json.text);
                        onLoaded(json.text);
                    }
                });



		}


		void SaveJson(string str, string file, Action<bool> onCompleted)
		{
			bool result = false;
			// A missing asset arrives as an empty string, so nothing is written and false is
			// reported.
			if (string.IsNullOrEmpty(str) == false && IsInsideFolder(GetFilePath(file))) {
				string path = GetFilePath(file);
				Debug.Log("Save Local Master file => " + path);
				
				if (Directory.Exists(savePath) == false) {
					Directory.CreateDirectory(savePath);
				}
				
				// Overwrites any existing file rather than appending. The saved name has no
				// ".json" extension here.
				using (StreamWriter sw = new StreamWriter (path, false)) {
					sw.Write (str);
				}
				
				result = true;
			}


			onCompleted (result);
		}

	}


}
