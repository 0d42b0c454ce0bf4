/*
 * Collects stores into a list when the component wakes and registers that list with StoreManager
 * once; subclasses override OnAddStores to add more stores before registration.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelvoVel.Store
{
    public class StoreCollections : MonoBehaviour
    {
        [SerializeField]
        private CharacterStore characterStore;
        private bool init;

        protected List<IStore> storeList = new List<IStore>();

        public virtual void Awake()
        {
            // The flag keeps registration to once per instance, even if Awake is called again.
            if (!init)
            {
                init = true;

                OnAddStores();

                StoreManager.AddStores(storeList);
            }
        }

        public virtual void OnAddStores()
        {
            storeList.Add(characterStore);
        }

        public List<IStore> GetStores()
        {
            return storeList;
        }
    }
}
