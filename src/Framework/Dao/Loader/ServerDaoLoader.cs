/*
 * Master-data loader that downloads master JSON over HTTP and stores it as "<name>.json" in a
 * Master folder under persistentDataPath. LoadJson later reads that local file synchronously.
 * Initialize must be called before any other member, since it sets the folder path.
 */
using System.IO;
using System;
using Client.Framework;
using Client.Framework.Dao;
using Client.Framework.Core;
using MiniJSON;


namespace Client.Framework.Dao.Loader
{
	public class ServerDaoLoader : IDaoLoader
	{
		string path;
		[UnityEngine.SerializeField] private string RootMasterURL = "http://masterdata.example/dao/cat/get_rootmaster.php";

		[UnityEngine.SerializeField] private string MasterURL = "http://masterdata.example/dao/cat/get_master.php";

		public void Initialize()
		{
			path = Path.Combine (UnityEngine.Application.persistentDataPath, "Master");
		}

		public string GetFilePath(string fileName)
		{
			// Example: "RootMaster" maps to "<persistentDataPath>/Master/RootMaster.json".
			return Path.Combine(path, fileName + ".json");
		}

		private bool IsInsideFolder(string filePath)
		{
			string baseDir = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.Ordinal);
		}

		public bool ExistFile(string fileName)
		{
			return File.Exists (GetFilePath(fileName));
		}
		
		// RootMasterだけ入ってるのでちょっと扱い変えます
		public void SaveRootMaster(Action<bool> onCompleted)
		{
			_SaveMaster ("RootMaster", onCompleted, RootMasterURL);
		}

		public void SaveMaster(string file, Action<bool> onCompleted)
		{
			_SaveMaster (file, onCompleted, MasterURL);
		}

		private void _SaveMaster(string file, Action<bool> onCompleted, string urlpath)
		{
			string url = urlpath;
			
			// An empty name leaves the URL bare; otherwise the name is appended unencoded, e.g.
			// "?master=Enemy".
			if (string.IsNullOrEmpty(file) == false) {
				url = url + "?master=" + file;
			}
			
			Debug.Log("Load Master url => " + url);
			
			GameSingleton<Rest>.Instance.GET (url, (www) => {
				Debug.Log("Load Master Loaded => " + www.text);

				string jsonStr = www.text;
				bool result = false;
				// A write needs three things: no transport error, a non-empty body, and a target
				// inside the folder. Otherwise false is reported and any existing file is left
				// untouched.
				if (string.IsNullOrEmpty(www.error) && string.IsNullOrEmpty(jsonStr) == false && IsInsideFolder(GetFilePath(file))) {
					Debug.Log("Save Local Master file => " + GetFilePath(file));
					
					if (Directory.Exists(path) == false) {
						Directory.CreateDirectory(path);
					}

					using (StreamWriter sw = new StreamWriter (GetFilePath(file), false)) {
						sw.Write (jsonStr);
					}
					result = true;
				}

				onCompleted (result);
			});
		}
		
		public void LoadJson(string masterName, Action<string> onLoaded)
		{
			var filePath = GetFilePath(masterName);
			// A path outside the folder and a missing file are handled the same way: an empty
			// string is passed back, which callers treat as "no data".
			if (!IsInsideFolder(filePath))
			{
				Debug.LogWarning ("Master[" + filePath + "]がありません");
				onLoaded(string.Empty);
				return;
			}
			if (!ExistFile (masterName)) 
			{
				Debug.LogWarning ("Master[" + filePath + "]がありません"); 
				onLoaded(string.Empty);
				return;
			}

			string json = File.ReadAllText(filePath);
			onLoaded (json);
		}


	}


}
