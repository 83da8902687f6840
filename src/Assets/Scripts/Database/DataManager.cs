/*
 * Gives the table managers one shared loader. The constructor stores a type ID and an ID selector,
 * then loads at once: it reads the TextAsset at Resources/Data/ plus the row class name, parses it
 * with LitJson into dataList and indexes the rows by ID. ID lookups go through the index, while
 * subclasses filter dataList directly.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Tool.Database
{
    /// <summary>
    /// Base of the table managers: loads Resources/Data/<table>.json (a JSON array of rows) once, keyed by ID (first row of an ID)
    /// </summary>
    public class DataManager<TManager, TData> : Singleton<TManager>, IDatabase where TManager : new() where TData : class
    {
        protected List<TData> dataList = new List<TData>();
        /// <summary>
        /// Rows whose ID repeats stay only in dataList, where the subclasses' list queries still
        /// find them.
        /// </summary>
        private Dictionary<int, TData> dataDic = new Dictionary<int, TData>();
        private uint typeID;
        private Func<TData, int> getID;

        protected DataManager(uint typeID, Func<TData, int> getID)
        {
            this.typeID = typeID;
            this.getID = getID;
            Load();
        }

        public uint TypeID()
        {
            return typeID;
        }

        public string DataPath()
        {
            // The path comes from the row class name, so DataShip rows are read from
            // Data/DataShip.
            return "Data/" + typeof(TData).Name;
        }

        public void Load()
        {
            // Calling Load again replaces dataList and rebuilds the index from scratch.
            dataList = JsonMapper.ToObject<List<TData>>(Resources.Load<TextAsset>(DataPath()).text);
            dataDic.Clear();
            foreach (TData data in dataList)
            {
                dataDic.TryAdd(getID(data), data);
            }
        }

        public TData GetDataByID(int id)
        {
            // A missing ID returns null, because TData is a class.
            dataDic.TryGetValue(id, out TData data);
            return data;
        }

        public List<TData> GetDataList()
        {
            // Returns a copy of the list, so callers can sort or trim it, but the row objects
            // themselves are shared.
            return new List<TData>(dataList);
        }
    }
}
