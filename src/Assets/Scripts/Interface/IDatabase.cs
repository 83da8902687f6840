/*
 * Database contract: a uint type ID, a data path string, and Load.
 */
using UnityEngine;

namespace Tool.Database
{
    public interface IDatabase
    {
        uint TypeID();
      string DataPath();
      void Load();
    }
}
