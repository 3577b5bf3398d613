/*
 * Drives master-data loading for the game. Initialize picks a loader, and LoadRootMaster saves the
 * root master locally, deserializes it into Heap and keeps its records as masterList. SyncServer
 * re-downloads every master when any stored version differs, and LoadAll deserializes each listed
 * master into Heap. Get<T> reads a master back by class name. Calls must follow that order,
 * because each step depends on daoLoader and masterList being set by the one before. If the
 * configured loader fails and the mode is Auto, loading falls back to bundled resources.
 */
using UnityEngine;
using System.Collections;
using Client.Framework.Core;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System;
using MiniJSON;
using Client.Framework.Dao;
using Client.Framework.Dao.Master;
using Client.Framework.Dao.Loader;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// ローカルに保存してあるデータを見て、サーバから取得する
/// ロードして、リストにする、検索できる
/// </summary>
///
namespace Client.Framework.Dao
{
    public class MasterManager : GameSingleton<MasterManager>
    {

        #region Crypt

        /// <summary>
        /// AES with 128-bit block and key, CBC mode and PKCS7 padding. Key and IV are the UTF-8
        /// bytes of the two 16-character constants, and ciphertext travels as Base64.
        /// </summary>
        private class Crypt {
	
            private const string AesIV = @"YOUR_AES_IV_16CH";
            private const string AesKey = @"YOUR_AES_KEY_16C";
            
            public static string Encrypt(string text)
            {
                RijndaelManaged rijndael = new RijndaelManaged();
                
                rijndael.BlockSize = 128;
                rijndael.KeySize = 128;
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);
                rijndael.IV = System.Text.Encoding.UTF8.GetBytes(AesIV);
                
                ICryptoTransform encryptor = rijndael.CreateEncryptor();
                
                MemoryStream encryptStream = new MemoryStream();
                CryptoStream mcStream = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);
                byte[] text8 = System.Text.Encoding.UTF8.GetBytes(text);
                mcStream.Write(text8, 0, text8.Length);
                mcStream.FlushFinalBlock();
                byte[] encryptBytes = encryptStream.ToArray();
                
                return System.Convert.ToBase64String(encryptBytes);
            }
            
            public static string Decrypt(string cryptText)
            {
                RijndaelManaged rijndael = new RijndaelManaged();
                
                rijndael.BlockSize = 128;
                rijndael.KeySize = 128;
                rijndael.Padding = PaddingMode.PKCS7;
                rijndael.Mode = CipherMode.CBC;
                rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);
                rijndael.IV = System.Text.Encoding.UTF8.GetBytes(AesIV);
                
                ICryptoTransform decryptor = rijndael.CreateDecryptor();
                
                byte[] encryptBytes = System.Convert.FromBase64String(cryptText);
                byte[] decryptBytes = new byte[encryptBytes.Length];
                
                MemoryStream msDecrypt = new MemoryStream(encryptBytes);
                CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
                csDecrypt.Read(decryptBytes, 0, decryptBytes.Length);
                
                return System.Text.Encoding.UTF8.GetString(decryptBytes);
            }
        }
		                

        #endregion

        private IDaoLoader daoLoader;

        [SerializeField]
        private LoaderType serverMode = LoaderType.Local;

        [SerializeField]
        private string gameMasterNamespace = "Client.Game.Model.Master";

        [SerializeField]
        private string rootMasterName = "RootMaster";

        public enum LoaderType
        {
            Auto,
            Server,
            Local
        }

        public bool Loaded{ get; private set; }

        private List<RootMasterModel> masterList = new List<RootMasterModel>();

        public void Initialize()
        {
            CreateDaoLoader(serverMode);
        }

        void CreateDaoLoader(LoaderType type)
        {
            // Auto and Server both get the server loader; only Local reads bundled resources.
            if(type == LoaderType.Local)
            {
                daoLoader = new ResoucesDaoLoader();
            }
            else
            {
                daoLoader = new ServerDaoLoader();
            }

            daoLoader.Initialize ();
        }



        public void LoadRootMaster(Action<bool> onLoaded)
        {
            Debug.Log("Master.LoadRootMater...");
            // The root master must first be saved locally; only after success is it read back and
            // registered.
            daoLoader.SaveRootMaster(result =>
                {

                    if (result)
                    {
                        RegistHeap(onLoaded);

                    }else{

                        // Only Auto mode retries, replacing the loader with the resources loader.
                        // That loader then stays in use for later calls such as LoadAll.
                        if (serverMode != LoaderType.Auto)
                        {
                            onLoaded(false);
                            return;
                        }

                        Debug.Log("Retry LocalMaster...");
                        daoLoader = null;
                        CreateDaoLoader(LoaderType.Local);
                        daoLoader.SaveRootMaster(retry =>
                        {
                            if (retry == false)
                            {
                                onLoaded(false);
                                return;
                            }

                            RegistHeap(onLoaded);

                        });

                    }

                });
        }


        void RegistHeap(Action<bool> onLoaded){
            
            daoLoader.LoadJson(rootMasterName, rootJson => {
                // Resolves to "Client.Framework.Dao.Master", so "RootMaster" maps to the
                // RootMaster class.
                string ns = typeof(MasterManager).Namespace + ".Master";
                CreateHeap(rootMasterName, rootJson, ns);

                // Works because Heap stores the master under rootMasterName and Get looks it up by
                // the class name "RootMaster"; the two must match.
                var master = Get<RootMaster>();
                masterList =  master.GetAllRecord<RootMasterModel>();
                onLoaded(true);
            });
        }

        public void SyncServer(Action onSynced, bool forceUpdate = false)
        {
            StartCoroutine(_SyncServer(onSynced, forceUpdate));
        }

        IEnumerator _SyncServer(Action onSynced, bool forceUpdate)
        {
            // With forceUpdate the check below is skipped and every master is requested.
            bool requestAll = forceUpdate;

            int syncFinished = 0;
            foreach (var master in masterList)
            {
                if (forceUpdate == false)
                {
                    int version = UserData.Instance.GetInt (master.master_name + "Version");
                    // A stored value of 0 counts as never synced. One mismatch is enough to
                    // re-download every master, not just that one.
                    if (version == 0 || version != master.version)
                    {
                        requestAll = true;
                        break;
                    }
                }
            }

            if (requestAll)
            {
                foreach (var master in masterList)
                {
                    // The version is saved only on success, so a failed master is requested again
                    // on the next sync.
                    daoLoader.SaveMaster (master.master_name, result => {
                        if (result) {
                            Debug.Log("Load Master from Server:" + master.master_name);
                            UserData.Instance.SetInt (master.master_name + "Version", master.version, true);
                        }
                        ++syncFinished;
                    });
                }

                // Failures also increment the counter, so the wait ends once every callback has
                // fired. With an empty masterList it ends immediately.
                while(syncFinished < masterList.Count)
                {
                    yield return null;
                }
            }
				

            onSynced ();

        }

        public void LoadAll (Action onLoaded)
        {
            foreach (var master in masterList)
            {
                string masterName = master.master_name;

                // A master with no data is skipped rather than stored. Masters are looked up in
                // gameMasterNamespace, not the framework namespace.
                daoLoader.LoadJson (master.master_name, (json)=>{
                    if (string.IsNullOrEmpty(json) == false) {
                        CreateHeap (masterName, json, gameMasterNamespace);
                    }
                });
            }
            
            Loaded = true;
            onLoaded ();
        }

        void CreateHeap(string masterName, string json, string masterNamespace)
        {

            // Expects the JSON root to be an array of objects, one per record.
            var deserialized = (IList)Json.Deserialize (json);

            // クラスを生成して コンストラクタのなかでマスターリストを回す、MasterModelを生成していく
            var typeName = masterNamespace + "." + masterName;
            Debug.Log("full path: " + typeName);
            // With a namespace-qualified name and no assembly, Type.GetType searches only the
            // executing assembly and mscorlib, so the master class must live in one of those.
            Type masterType = Type.GetType (typeName, false);
            Debug.Assert(masterType != null, masterName + " Classが定義されてない、もしくはnamespaceが違います![" + typeName + "]");

            var ctor = masterType.GetConstructor (new Type[]{ typeof(IList) });
            Debug.Assert(ctor != null, masterName + " コンストラクタの生成に失敗しました");

            Debug.Log("Set");
            // The constructor builds every record, and the table is stored under the master name,
            // replacing any earlier one.
            Heap.Instance.Set(masterName, ctor.Invoke(new object[]{deserialized}));
        }



        public T Get<T>()
        {
            // The key is the simple class name, so each master class name must equal its
            // master_name.
            var name = typeof (T).Name;
            return (T)Heap.Instance.Get (name);
        }

    }

}
