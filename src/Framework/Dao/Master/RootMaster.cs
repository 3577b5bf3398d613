/*
 * Root master table listing each game master by name and version; records are keyed by id through
 * ModelBase. The constructor taking IList is the one MasterManager looks up by reflection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Client.Framework.Dao.Master
{

    public class RootMaster : MasterBase<RootMasterModel>
    {
        public RootMaster(IList list) : base(list)
        {
        }
    }

    public class RootMasterModel : ModelBase
    {
        public RootMasterModel()
        {
        }

        public string master_name { get; set; }
        public int version { get; set; }
    }
}
