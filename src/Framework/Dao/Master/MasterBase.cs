/*
 * Generic master table plus the record base class. MasterBase builds one T per dictionary in a
 * deserialized JSON list and indexes the records by each record's DictionaryKey. ModelBase fills
 * its public properties from a dictionary by reflection, can turn its properties back into a
 * dictionary, and clones itself through that round trip.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using System.Reflection;

namespace Client.Framework.Dao.Master
{

    public class MasterBase<T> where T : ModelBase, new()
    {

        protected string dictionaryKey;
        /// <summary>
        /// Records are stored as ModelBase; GetAllRecord casts them back to the requested type.
        /// </summary>
        protected Dictionary<string, ModelBase> modelDict = new Dictionary<string, ModelBase>();

        public MasterBase(IList list)
        {
            modelDict.Clear();

            foreach (object obj in list)
            {
                var dictionary = (IDictionary)obj;
                var model = new T();
                model.Initialize(dictionary);
                // Dictionary.Add throws on a duplicate key. Two records with the same id, or two
                // records without an "id" entry (both keyed "-1"), cannot share one table.
                modelDict.Add (model.DictionaryKey, model);
            }


        }

        public virtual string DictionaryKey
        {
            get
            {
                // The key is computed once, from the runtime type's full name.
                if (string.IsNullOrEmpty(dictionaryKey))
                {
                    dictionaryKey = GetType().FullName;
                }
                return dictionaryKey;
            }
        }

        public List<R> GetAllRecord<R>() where R : ModelBase
        {

            // Cast<R> throws InvalidCastException if a stored record is not an R. Order follows
            // the dictionary's enumeration.
            return modelDict.Values.Cast<R>().ToList();
        }

        public List<R> Where<R>(Action<bool> func) where R : ModelBase
        {

            return null;
        }

        public ModelBase GetRecord(string modelkey)
        {
            ModelBase model = null;

            // An unknown key returns null.
            if( modelDict.TryGetValue(modelkey, out model) == false)
            {
                model = null;
            }

            return model;
        }
    }

    public class ModelBase
    {
        protected string dictionaryKey;
        public virtual string DictionaryKey
        {
            get
            {
                if (string.IsNullOrEmpty(dictionaryKey))
                {
                    // Derived from id, so it should be read only after Initialize has set id;
                    // otherwise it stays cached as "-1".
                    dictionaryKey = id.ToString();
                }
                return dictionaryKey;
            }
        }

        int _id = -1;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        protected ModelBase()
        {

        }

        public ModelBase(IDictionary dictionary)
        {
            if (dictionary == null)
            {
                return;
            }

            Initialize (dictionary);

        }

        public virtual void Initialize(IDictionary dictionary)
        {
            Type t = GetType();

            foreach (DictionaryEntry entry in dictionary)
            {
                // Lookup is by exact key and finds public instance properties only. JSON keys with
                // no matching property are skipped. Convert.ChangeType turns, for example, a JSON
                // number into the int a property such as version expects.
                PropertyInfo prop = t.GetProperty(entry.Key as string);

                if( prop != null)
                {
                    prop.SetValue(this, Convert.ChangeType(entry.Value, prop.PropertyType), null);
                }

                Debug.Log("Init type:" + t.ToString() + " / entry:" + entry.Key.ToString() + " / pi:" + prop + " / value:" + entry.Value);
            }
        }

        // 外部JSON化されたMasterを返却用に画面遷移してもDaoの情報が残るように辞書化する
        public virtual IDictionary ToDict()
        {
            var dict = new Dictionary<string, object>();

            Type type = GetType();
            // Covers non-public properties too, but keeps only those with a public getter, any
            // setter and no index parameters. A get-only property such as DictionaryKey is
            // therefore left out.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (PropertyInfo pi in type.GetProperties(flags))
            {
                if (pi.GetGetMethod() == null || pi.GetSetMethod(true) == null || pi.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                
                dict.Add(pi.Name, pi.GetValue(this, null));
            }
            return dict;
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns></returns>
        public virtual ModelBase Clone()
        {
            // 辞書化したのをもとに複製する
            var type = GetType();
            var dict = ToDict();

            // Allows a non-public parameterless constructor. Initialize only resolves public
            // properties, so only those values carry over to the copy.
            var clone = (ModelBase)Activator.CreateInstance(type, true);
            clone.Initialize(dict);
            return clone;
        }
    }
}
